/*
 * Checks that a headless report-delivery run, driven by a settings file the test writes, saves one
 * report per part into a temporary folder and mails them through a local SMTP server only when
 * notification is on. The constructor empties the PostgreSQL tables, imports every XML file from
 * the data folder and then starts the SMTP server. Dispose stops the server and deletes the
 * folder. RunHeadless writes the settings, resets the cached GlobalSettings, builds the reports
 * and sends the e-mails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DBHandler;
using Net.DalbeTor.SOLLETIX.Datapage;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using Net.DalbeTor.SOLLETIX.Datapage.Tools;
using Xunit;

// The test empties the database that DataImporterTests fills: both run in one collection, one after the other.
[Collection("GlobalSettings.xml")]
public class ReportDeliveryTests : IDisposable
{
    private const string Database = "Host=127.0.0.1;Port=5432;Database=datapage;Username=datapage;Password=datapage";
    /// <summary>
    /// Climbs three levels from the build output directory to reach the test project's Data folder.
    /// </summary>
    private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../Data/DataImporter");
    /// <summary>
    /// The "N" format gives the Guid as 32 hex digits without hyphens. xUnit creates a new instance
    /// for each test, so each test gets its own folder.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "ReportDeliveryTests" + Guid.NewGuid().ToString("N"));
    private readonly SmtpServer _smtp;

    // The database holds exactly the two parts of 002's test files, imported by the XML importer; the test's own SMTP
    // server drops each message into _folder/mail/new.
    public ReportDeliveryTests()
    {
        DataPageDataContext db = new DataPageDataContext(Database) { DatabaseOption = new DPDatabaseOption() { DatabaseType = DPDatabaseType.PostgreSQL } };
        Assert.True(db.DatabaseIsAvailable());
        db.Connection.Open();
        using (var command = db.Connection.CreateCommand())
        {
            // One statement empties all five tables. Without it, parts left from earlier runs
            // would produce extra reports and break the two-report assertions.
            command.CommandText = "TRUNCATE Parts, Variables, Transactions, TransactionValues, TraceFields";
            command.ExecuteNonQuery();
        }
        db.Connection.Close();
        ImportDataFromXML importer = new ImportDataFromXML();
        importer.SetDB(db);
        foreach (string file in Directory.GetFiles(Data, "*.XML"))
            importer.ImportAtOnce(file);

        Directory.CreateDirectory(_folder);
        // Started after the folder exists, because the server writes into its mail subfolder.
        _smtp = new SmtpServer(_folder);
    }

    public void Dispose()
    {
        _smtp.Dispose();
        Directory.Delete(_folder, true);
    }

    // ReportDelivery /g as App.Application_Startup runs it, without its WPF cursor: the settings of a new start
    // (database, report folder, notification and e-mail settings in GlobalSettingsForReportDelivery.xml), the reports,
    // the notification choice, the e-mails.
    private GlobalSettings RunHeadless(bool notify)
    {
        // {0} is the connection string, {1} the temporary folder with Reports appended, {2} the
        // flag written as True or False, and {3} the port the SMTP server picked.
        File.WriteAllText(Path.Combine(DPApplication.CurrentDirectory, "GlobalSettingsForReportDelivery.xml"), string.Format(
            "<GlobalSettings><AlwaysUseTheSameDatabaseWithDatapagePlus Value=\"False\" /><DatabaseOption DatabaseType=\"PostgreSQL\" ConnectionPara=\"{0}\" />" +
            "<ReportGenerationSettings><DirectoryForSavingReports Value=\"{1}/Reports\" /></ReportGenerationSettings><IsNotifiedByEmail Value=\"{2}\" />" +
            "<EmailSettings><SmtpServer Value=\"127.0.0.1\" /><SmtpPort Value=\"{3}\" /><EmailFrom Value=\"reports@example.com\" />" +
            "<EmailTo Value=\"quality@example.com;lead@example.com\" /><EmailSubject Value=\"Daily reports\" /></EmailSettings></GlobalSettings>",
            Database, _folder, notify, _smtp.Port));
        // Nulls the private static _current, so the next read of Current starts as a new process
        // would instead of reusing the previous test's settings.
        typeof(GlobalSettings).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

        var emails = WebReporterReportAndEmailHelper.CreateAndSaveReport(GlobalSettings.Current.DB,
            GlobalSettings.Current.ReportGenerationSettings, GlobalSettings.Current.EmailSettings);
        if (GlobalSettings.Current.IsNotifiedByEmail)
        {
            // The configured settings themselves become one more e-mail, but only when
            // notification is on.
            emails.Add(GlobalSettings.Current.EmailSettings);
        }
        else
        {
            // The second test asserts that this list is empty afterwards.
            GlobalSettings.Current.EmailSettings.Attachments.Clear();
        }
        foreach (var email in emails)
        {
            WebReporterReportAndEmailHelper.SendEmail(email);
        }
        return GlobalSettings.Current;
    }

    private string[] Reports()
    {
        // Ordinal ordering puts BRACKET before FLANGE, so reports[0] is the BRACKET report.
        return Directory.GetFiles(Path.Combine(_folder, "Reports")).OrderBy(f => f, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public void HeadlessRunSavesAReportPerPartAndMailsThemAll()
    {
        RunHeadless(true);

        string[] reports = Reports();
        // Each file name is cut after its first '(', so "BRACKET(…" compares as "BRACKET(" and the
        // rest of the name is ignored.
        Assert.Equal(new[] { "BRACKET(", "FLANGE(" }, reports.Select(r => Path.GetFileName(r).Substring(0, Path.GetFileName(r).IndexOf('(') + 1)));
        // Lines starting with "Created: " are skipped; the remaining lines must match in order.
        Assert.Equal(new[] { "Part: BRACKET", "Variable\tAxis\tNominal\tPlus Tol\tMinus Tol\tMeasured", "LOC1\tX\t10\t0.05\t-0.05\t10.004",
            "LOC1\tY\t20\t0.05\t-0.05\t19.998", "DIST1\tM\t50\t0.1\t-0.1\t50.01" }, File.ReadAllLines(reports[0]).Where(l => !l.StartsWith("Created: ")));
        Assert.Equal("D1\tD\t25\t0.02\t-0.01\t25.013", File.ReadAllLines(reports[1]).Last());

        // Exactly one message file may arrive.
        string mail = Assert.Single(_smtp.Mails());
        Assert.Contains("Subject: Daily reports", mail);
        Assert.Contains("lead@example.com", mail);
        Assert.All(reports, r => Assert.Contains(Path.GetFileName(r), mail));
    }

    [Fact]
    public void HeadlessRunWithoutNotificationSendsNothing()
    {
        GlobalSettings settings = RunHeadless(false);

        Assert.Equal(2, Reports().Length);
        Assert.Empty(settings.EmailSettings.Attachments);
        // Delivery through the separate server process is not awaited, so this pause gives a
        // wrongly sent message time to land before asserting that none did.
        Thread.Sleep(500);
        Assert.Empty(_smtp.Mails());
    }
}
