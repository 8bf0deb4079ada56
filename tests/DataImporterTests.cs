/*
 * Runs the DataImporter end to end against a live PostgreSQL database. Each test writes
 * GlobalSettings.xml pointing at its own temporary folders, resets the static FilesProcessor and
 * GlobalSettings instances by reflection, copies sample files into the stats folder and runs one
 * check. Results are read back from the database rows, from what DataImportFinished reported, from
 * the recorded errors and from the files left in the stats, handled, MDI and report folders. The
 * settings file is shared with the DataPageStats tests through one collection, so tests that write
 * it never run at the same time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DataImporter;
using DBHandler;
using Microsoft.Win32;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using Npgsql;
using Xunit;

// GlobalSettings.xml beside HelperLib.dll is one file for 002 and 003: tests that write it share this collection.
[Collection("GlobalSettings.xml")]
public class DataImporterTests
{
    // The database that .ci/pg-setup.sh creates.
    private const string Database = "Host=127.0.0.1;Port=5432;Database=datapage;Username=datapage;Password=datapage";
    /// <summary>
    /// Sample exports in the test data folder; they are copied under the same names, so the folder
    /// listings below compare against these constants.
    /// </summary>
    private const string Bracket = "PCDMISStats12-13-2026 16-13-59.XML";
    private const string Flange = "PCDMISStats12-13-2026 16-15-02.XML";
    /// <summary>
    /// Goes up three levels from the test binaries to the project's Data folder.
    /// </summary>
    private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../Data/DataImporter");
    private static readonly string SettingsFile = Path.Combine(DPApplication.CurrentDirectory, "GlobalSettings.xml");
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder and never sees
    /// another test's files.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "DataImporterTests" + Guid.NewGuid().ToString("N"));

    // Writes GlobalSettings.xml (own folders, the PostgreSQL database, no auto check, plus the given elements) and
    // starts the settings anew as the program does; errors recorded before are cleared.
    private GlobalSettings Start(string elements = "")
    {
        // {0} is the test folder, {1} the connection string and {2} the extra elements, which are
        // placed last inside the root so a test can switch features or importers on.
        File.WriteAllText(SettingsFile, string.Format("<GlobalSettings><DirectoryForStatsFiles Value=\"{0}/Stats\" />" +
            "<DirectoryForHandledFiles Value=\"{0}/Handled\" /><DirectoryForExportMDIFiles Value=\"{0}/MDI\" /><AutoCheck Value=\"False\" />" +
            "<AlwaysUseTheSameDatabaseWithDatapagePlus Value=\"False\" /><DatabaseOption DatabaseType=\"PostgreSQL\" ConnectionPara=\"{1}\" />" +
            "{2}</GlobalSettings>", _folder, Database, elements));
        // Errors are cleared after the restart, so anything recorded while loading is dropped as
        // well and each test's HasError checks see only its own run.
        GlobalSettings settings = Restart();
        Errors().Clear();
        return settings;
    }

    private static List<string> Errors()
    {
        // Returns the handler's own list, so clearing it changes the handler's state directly.
        return (List<string>)typeof(ExceptionHandler).GetField("_errors", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    // As a new start of the program: new settings and new importers.
    private static GlobalSettings Restart()
    {
        // With both cached instances nulled, the next Current calls build new settings and a new
        // FilesProcessor with new importers reading them.
        typeof(FilesProcessor).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(GlobalSettings).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return GlobalSettings.Current;
    }

    // One check as the auto-check timer runs it; returns what DataImportFinished reported. The check's last step,
    // EndProcessXMLFiles, names WPF's MessageBox, which Mono cannot load: the call fails there, after the import and
    // before it clears IsBusy, which is cleared here instead.
    private static List<Transaction> Check()
    {
        // Stays null when DataImportFinished never fires, which is how a failed check is told
        // apart from one that found nothing.
        List<Transaction> imported = null;
        FilesProcessor.DataImportFinishedEvent finished = transactions => imported = transactions;
        FilesProcessor.Current.DataImportFinished += finished;
        // Asserting the exception makes the test fail if the check ends anywhere other than at the
        // MessageBox step.
        Assert.Throws<FileNotFoundException>(() => FilesProcessor.Current.ProcessXMLFilesInCurrentDirectory(false));
        // The handler writes into this call's local, so it is removed before later checks run on
        // the same FilesProcessor.
        FilesProcessor.Current.DataImportFinished -= finished;
        GlobalSettings.Current.IsBusy = false;
        return imported;
    }

    private static XElement Saved(string element)
    {
        // Loads the file from disk each time, so assertions see what was actually saved rather
        // than the settings in memory.
        return XDocument.Load(SettingsFile).Root.Element(element);
    }

    private static ImportDataBasic Csv()
    {
        // Single fails the test if there is no CSV importer or more than one.
        return FilesProcessor.Current.ImportDataImps.OfType<ImportDataFromCSV>().Single();
    }

    private void Put(string folder, params string[] files)
    {
        // CreateDirectory does nothing when the folder exists, and File.Copy overwrites, so Put
        // can be called repeatedly on the same folder.
        Directory.CreateDirectory(Path.Combine(_folder, folder));
        foreach (string file in files)
            File.Copy(Path.Combine(Data, file), Path.Combine(_folder, folder, file), true);
    }

    private string[] Files(string folder)
    {
        // Ordinal ordering keeps the listing independent of culture, for example "Bad.csv",
        // "Bad.dmo", "Bad.txt", and upper case before lower case.
        return Directory.GetFiles(Path.Combine(_folder, folder)).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray();
    }

    // The stored rows of one transaction, one line each, read back from the database.
    private static string[] Stored(int transactionId)
    {
        using (NpgsqlConnection connection = new NpgsqlConnection(Database))
        {
            connection.Open();
            // UNION ALL appends the trace fields after the measured values; their NULL columns pad
            // them to the nine columns of the first query.
            NpgsqlCommand command = new NpgsqlCommand("SELECT p.Part_Name, p.Part_Revision, t.Serial_Number, v.Variable_Name, v.Variable_Axis, v.Nominal, v.Plus_Tol, v.Minus_Tol, tv.Measured " +
                "FROM TransactionValues tv JOIN Transactions t ON t.Transaction_ID = tv.Transaction_ID JOIN Variables v ON v.Variable_ID = tv.Variable_ID " +
                "JOIN Parts p ON p.Part_ID = t.Part_ID WHERE t.Transaction_ID = @id UNION ALL " +
                "SELECT TraceField_Name, TraceField_Value, NULL, NULL, NULL, NULL, NULL, NULL, NULL FROM TraceFields WHERE Transaction_ID = @id", connection);
            command.Parameters.AddWithValue("id", transactionId);
            List<string> rows = new List<string>();
            using (NpgsqlDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    rows.Add(string.Join(" ", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture)).Where(v => v != "")));
            return rows.ToArray();
        }
    }

    [Fact]
    public void CheckImportsBothPartsIntoTheDatabaseAndMovesTheirFiles()
    {
        Start();
        Put("Stats", Bracket, Flange);
        // A file that is not a stats export must stay in the stats folder untouched.
        File.WriteAllText(Path.Combine(_folder, "Stats", "notes.txt"), "not a stats file");
        // A file of the same name already in the handled folder forces the moved file to take a
        // counter.
        Put("Handled", Bracket);

        // Sorted by part name so the assertions do not depend on the order of import.
        List<Transaction> imported = Check().OrderBy(t => t.Part.Part_Name).ToList();

        Assert.False(ExceptionHandler.HasError);
        Assert.Equal(new[] { "BRACKET", "FLANGE" }, imported.Select(t => t.Part.Part_Name));
        Assert.Equal(new[] { "BRACKET B 0042 LOC1 X 10 0.05 -0.05 10.004", "BRACKET B 0042 LOC1 Y 20 0.05 -0.05 19.998",
            "BRACKET B 0042 DIST1 M 50 0.1 -0.1 50.01", "Operator Smith" }, Stored(imported[0].Transaction_ID));
        Assert.Equal(new[] { "FLANGE A 1007 D1 D 25 0.02 -0.01 25.013", "Batch B-17" }, Stored(imported[1].Transaction_ID));
        // The handled folder already held the BRACKET file: the moved one takes a counter.
        Assert.Equal(new[] { "PCDMISStats12-13-2026 16-13-59.XML", "PCDMISStats12-13-2026 16-13-59_1.XML", Flange }, Files("Handled"));
        // Only the text file remains; both XML exports were moved out.
        Assert.Equal(new[] { "notes.txt" }, Files("Stats"));

        // A second check finds nothing to import and reports an empty list, not null.
        Assert.Empty(Check());
        Assert.Equal(new[] { "notes.txt" }, Files("Stats"));
    }

    // The five other importers switched on, as in GlobalSettings.xml.
    private GlobalSettings StartWithAllImporters(string elements = "")
    {
        // Appends one ImportDataFrom element with IsEnabled True for each of the five kinds, after
        // any elements passed in.
        return Start(elements + string.Concat(new[] { "LegacyDP", "CSV", "DMO", "RTF", "MitutoyoTextFile" }.Select(k => string.Format("<ImportDataFrom{0}><IsEnabled Value=\"True\" /></ImportDataFrom{0}>", k))));
    }

    [Fact]
    public void CheckImportsAFileOfEachKindWithItsImporterSwitchedOn()
    {
        StartWithAllImporters();
        // One file for each enabled importer.
        string[] files = { "Values.csv", "Values.dat", "Values.dmo", "Values.rtf", "Values.txt" };
        Put("Stats", files);

        // Ordinal order of serial numbers fixes the order of the expected rows, which are listed
        // serial by serial.
        List<Transaction> imported = Check().OrderBy(t => t.Serial_Number, StringComparer.Ordinal).ToList();

        Assert.False(ExceptionHandler.HasError);
        Assert.Equal(new[] {
            // CSV: columns in another order, an empty cell, two serial numbers.
            "PLATE A 0043 P1 X 10 0.05 -0.05 10.012", "PLATE A 0043 P1 Y 20 0.05 -0.05", "PLATE A 0044 P1 X 10 0.05 -0.05 9.991",
            // Plain text (.txt, .dat): a trace field, missing numbers; RTF: the same from the text of its paragraphs.
            "LID C 0045 H1 X 5 0.02 -0.02 5.013", "LID C 0045 H1 Y 8 7.996", "Operator Jones",
            "LID C 0046 H2 X 15 0.02 -0.02 15.007", "LID C 0046 H2 Y 8 0.02 -0.02 8.001",
            "COVER 0047 W1 M 3 0.1 -0.1 3.04", "COVER 0047 W2 M 4 0.1 -0.1 3.98", "Batch B-18",
            // DMIS: part name from FILNAM, tolerances from the T of the label, axis word or tolerance type.
            "SHAFT A 1008 D1 DIAM 0.02 -0.01 25.011", "SHAFT A 1008 POS1 X 0.1 -0.1 0.03", "SHAFT A 1008 FLAT1 FLAT 0.004" },
            imported.SelectMany(t => Stored(t.Transaction_ID)));
        // Every file was moved to the handled folder; the names already are in ordinal order.
        Assert.Equal(files, Files("Handled"));
    }

    [Fact]
    public void FileWithALineThatCannotBeReadIsRecordedAndStoresNothing()
    {
        StartWithAllImporters();
        Directory.CreateDirectory(Path.Combine(_folder, "Stats"));
        // Each file has a readable line followed by one the importer rejects.
        File.WriteAllText(Path.Combine(_folder, "Stats", "Bad.csv"), "PartName,DimensionID,Measured\nPLATE,P1,1.5\nPLATE,P2\n");
        File.WriteAllText(Path.Combine(_folder, "Stats", "Bad.txt"), "PartName = LID\nH1 X 5 0.02 -0.02 5.013\nH1 Y 8 0.02\n");
        File.WriteAllText(Path.Combine(_folder, "Stats", "Bad.dmo"), "FILNAM/'SHAFT'\nTA(D1)=TOL/DIAM,INTOL\n");

        // A rejected line stops its whole file: nothing is stored, so the check reports an empty
        // list.
        Assert.Empty(Check());

        // Takes the seven characters starting at "Bad." from each recorded error, showing that
        // each of the three files was recorded once; the rest of the message is not checked.
        Assert.Equal(new[] { "Bad.csv", "Bad.dmo", "Bad.txt" }, Errors().Select(e => e.Substring(e.IndexOf("Bad."), 7)).OrderBy(e => e, StringComparer.Ordinal));
        // Files that could not be read are still moved to the handled folder and are not picked up
        // again.
        Assert.Equal(new[] { "Bad.csv", "Bad.dmo", "Bad.txt" }, Files("Handled"));
    }

    [Fact]
    public void ImportedFilesAreDeletedOrRenamedWithACounterAsSet()
    {
        GlobalSettings settings = Start();
        // Changed on the live settings without a restart; the next check uses it.
        settings.FileDispositionType = FileDispositionTypes.Delete;
        Put("Stats", Flange);
        Assert.Single(Check());
        Assert.Empty(Files("Stats"));

        settings.FileDispositionType = FileDispositionTypes.RenameToExtension;
        Put("Stats", Flange);
        // An existing file with the renamed name makes the rename take a counter.
        File.WriteAllText(Path.Combine(_folder, "Stats", Flange + ".$$$"), "");
        Assert.Single(Check());
        // The counter goes before the .$$$ extension.
        Assert.Equal(new[] { Flange + ".$$$", "PCDMISStats12-13-2026 16-15-02.XML_1.$$$" }, Files("Stats"));
    }

    [Fact]
    public void UnreachableDatabaseImportsNothingAndLeavesTheFiles()
    {
        GlobalSettings settings = Start();
        // Nothing listens on port 1, so opening the connection fails.
        settings.DatabaseOption.ConnectionParam = "Host=127.0.0.1;Port=1;Database=datapage;Username=datapage;Password=datapage";
        Put("Stats", Bracket, Flange);

        // Null, not empty: DataImportFinished never fired.
        Assert.Null(Check());

        Assert.True(ExceptionHandler.HasError);
        // Both files stay in the stats folder for a later check.
        Assert.Equal(new[] { Bracket, Flange }, Files("Stats"));
    }

    // A check of the FLANGE file with Datapage Plus present (DPDeskTop.exe beside the program).
    private void CheckFlangeWithDatapagePlus()
    {
        // An empty file of that name is all that is written; it is deleted in finally even when
        // the check fails in an unexpected way.
        string desktop = Path.Combine(DPApplication.CurrentDirectory, "DPDeskTop.exe");
        File.WriteAllBytes(desktop, new byte[0]);
        try
        {
            Put("Stats", Flange);
            Check();
        }
        finally
        {
            // Removed so that later tests do not run as if Datapage Plus were present.
            File.Delete(desktop);
        }
    }

    [Fact]
    public void MdiFileIsExportedWhenDatapagePlusIsPresent()
    {
        // The MDI file goes to the MDI folder named in Start.
        Start("<ExportMDIFiles Value=\"True\" />");
        CheckFlangeWithDatapagePlus();

        // Single requires exactly one exported file; its name starts with the part name and an
        // opening parenthesis.
        string mdi = Files("MDI").Single();
        Assert.StartsWith("FLANGE(", mdi);
        XElement root = XDocument.Load(Path.Combine(_folder, "MDI", mdi)).Root;
        // The attributes of the first Variable in document order: name, axis, nominal, plus and
        // minus tolerance.
        Assert.Equal("D1 D 25 0.02 -0.01", string.Join(" ", root.Element("Variable").Attributes().Select(a => a.Value)));
        // Serial number of the first Transaction and measured value of its first Value.
        Assert.Equal("1007 25.013", root.Element("Transaction").Attribute("SerialNumber").Value + " " + root.Element("Transaction").Element("Value").Attribute("Measured").Value);
    }

    [Fact]
    public void CheckThatStoresTransactionsMakesTheReportsAndMailsThem()
    {
        Directory.CreateDirectory(_folder);
        // The mail server receives in the test folder; its Port goes into EmailSettings so the
        // importer's mail reaches it, and Mails returns what arrived.
        using (SmtpServer smtp = new SmtpServer(_folder))
        {
            // Turns on report generation and mailing when data is dealt with at check time, saving
            // reports under the test folder.
            Start(string.Format("<IsGenerateReportAndSendEmail Value=\"True\" /><GenerateReportAndSendEmail><IsDealWithDataWhenCheck Value=\"True\" />" +
                "<IsGenerateReportEnabled Value=\"True\" /><ReportGenerationSettings><DirectoryForSavingReports Value=\"{0}/Reports\" /></ReportGenerationSettings>" +
                "<IsEmailNotificationEnabled Value=\"True\" /><EmailSettings><SmtpPort Value=\"{1}\" /><EmailFrom Value=\"importer@example.com\" />" +
                "<EmailTo Value=\"quality@example.com\" /></EmailSettings></GenerateReportAndSendEmail>", _folder, smtp.Port));
            CheckFlangeWithDatapagePlus();

            Assert.False(ExceptionHandler.HasError);
            // The report file starts with the part name; the mail has to contain that file name,
            // tying the mail to the report.
            string report = Files("Reports").Single(r => r.StartsWith("FLANGE("));
            string mail = Assert.Single(smtp.Mails());
            Assert.Contains("Subject: Email from DataImporter", mail);
            Assert.Contains(report, mail);
        }
    }

    [Fact]
    public void DataIsFirstDealtWithAtTheNextStartTime()
    {
        DateTime now = new DateTime(2026, 12, 13, 9, 0, 0);
        // At 09:00, 17:30 is still ahead and gives today at 17:30; 07:30 has passed and gives the
        // next day at 07:30.
        Assert.Equal(now.Date.AddHours(17.5), GlobalSettings.GetNextStartTime("17:30", now));
        Assert.Equal(now.Date.AddDays(1).AddHours(7.5), GlobalSettings.GetNextStartTime("07:30", now));
    }

    [Fact]
    public void SettingsAreWrittenWhenMissingAndEveryChangeSurvivesARestart()
    {
        // With no file, loading writes the defaults, among them the XML importer switched on.
        File.Delete(SettingsFile);
        Restart();
        Assert.Equal("True", Saved("ImportDataFromXML").Element("IsEnabled").Attribute("Value").Value);
        // Changing an importer property writes the file at once.
        Csv().IsEnabled = true;
        Assert.Equal("True", Saved("ImportDataFromCSV").Element("IsEnabled").Attribute("Value").Value);

        // Loading must not write defaults over what it has not read yet, and every change is saved, not only the first.
        Start("<IsGenerateReportAndSendEmail Value=\"True\" /><GenerateReportAndSendEmail><IsDealWithDataWhenCheck Value=\"False\" />" +
            "<Interval Value=\"12\" /></GenerateReportAndSendEmail><ImportDataFromCSV><IsEnabled Value=\"True\" /></ImportDataFromCSV>");
        // A second load reads the file again, showing the first load kept the interval and the CSV
        // switch.
        GlobalSettings settings = Restart();
        Assert.Equal(12, settings.Interval);
        Assert.True(Csv().IsEnabled);
        // Each change of the connection string is saved at once.
        settings.DatabaseOption.ConnectionParam = Database + ";Timeout=5";
        Assert.Equal(Database + ";Timeout=5", Saved("DatabaseOption").Attribute("ConnectionPara").Value);
        // Both toggles must be saved, so the restart below still reads True.
        Csv().IsEnabled = false;
        Csv().IsEnabled = true;

        Restart();
        Assert.True(Csv().IsEnabled);

        // An interval that the timer cannot take is recorded, not thrown from the setter.
        settings = Start();
        // The unit is set first, so the interval is taken as 600 hours.
        settings.AutoCheckIntervalUnit = IntervalUnits.Hours;
        settings.AutoCheckInterval = 600;
        Assert.True(ExceptionHandler.HasError);
    }

    [Fact]
    public void StartWithWindowsIsTheRunKeyOfTheCurrentUser()
    {
        GlobalSettings settings = Start();
        settings.StartWithWindowsStartUp = true;
        // The Run key's DataImporter value holds the settings assembly's path.
        Assert.Equal(typeof(GlobalSettings).Assembly.Location, Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("DataImporter"));
        Assert.True(settings.StartWithWindowsStartUp);
        settings.StartWithWindowsStartUp = false;
        Assert.False(settings.StartWithWindowsStartUp);
    }
}
