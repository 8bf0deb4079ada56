/*
 * Drives the DataPageStats export through reflection, since its classes are internal. A
 * PCDMISStatisticsTransport is created, its PCDMIS automation object is given a scripted
 * application or command list through private fields, and the walk over part-program commands is
 * run step by step as the transfer runs it. The written XML is compared element by element with
 * the expected commands. A separate test checks how the stats folder setting is loaded, saved and
 * created.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DataPageStats;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using Xunit;

// GlobalSettings.xml beside HelperLib.dll is one file for 002 and 003: tests that write it share this collection.
[Collection("GlobalSettings.xml")]
public class DataPageStatsTests
{
    /// <summary>
    /// Both static and instance members, public or not, so private fields and internal methods are
    /// found.
    /// </summary>
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// The assembly holding the internal types that are looked up by name.
    /// </summary>
    private static readonly Assembly Stats = typeof(GlobalSettings).Assembly;
    private static readonly string PartProgram = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../Data/DataPageStats/PartProgram.txt");

    // 003's classes are internal: they are reached by name.
    private static object Call(object target, string name, params object[] args)
    {
        // A Type target means a static call with no instance; any other target is called on
        // itself.
        Type type = target as Type ?? target.GetType();
        return type.InvokeMember(name, BindingFlags.InvokeMethod | Members, null, target is Type ? null : target, args);
    }

    private static object Field(object target, string name, object value = null)
    {
        FieldInfo field = target.GetType().GetField(name, Members);
        // Null means read only, so a field cannot be set to null through this helper.
        if (value != null)
            field.SetValue(target, value);
        return field.GetValue(target);
    }

    // Under Mono Type.GetTypeFromProgID cannot activate anything, so ConnectToApplication cannot run: the
    // CMM stand-in's application object (stubs/CMM) is handed to PCDMISAutomation in its place.
    private static object Automation(object transport, string partProgram)
    {
        object automation = Field(transport, "PCDMIS");
        // m_App is the field ConnectToApplication would fill; the application is built on the
        // part-program file, or on null for no active program.
        Field(automation, "m_App", new PCDLRNStub.Application(partProgram));
        return automation;
    }

    private static string Line(XElement element)
    {
        // Flattens an element into its name followed by name=value for each attribute, in document
        // order.
        return element.Name + string.Concat(element.Attributes().Select(a => " " + a.Name + "=" + a.Value));
    }

    [Fact]
    public void ExportWritesEveryCommandOfTheActivePartProgramWithItsLoopPasses()
    {
        string folder = Path.Combine(Path.GetTempPath(), "DataPageStatsTests" + Guid.NewGuid().ToString("N"));
        // Set through the private field, bypassing the property, so the export writes into a new
        // folder for this test.
        Field(GlobalSettings.Current, "_directoryForStatsFiles", folder);
        object transport = Activator.CreateInstance(Stats.GetType("DataPageStats.PCDMISStatisticsTransport"), true);
        object automation = Automation(transport, PartProgram);

        // PCDMISStatisticsTransport.TransferStatistics from the part-program connection on.
        Assert.True((bool)Call(automation, "ConnectToActivePartProgram"));
        // GetXMLFileName is static, hence the Type target.
        string filename = (string)Call(Stats.GetType("DataPageStats.XMLDataBaseFile"), "GetXMLFileName");
        // Written under a .tmp name and renamed at the end, so only a finished file carries the
        // final name found below.
        Call(transport, "InitFile", filename + ".tmp");
        object file = Field(transport, "DatabaseFile");
        Call(automation, "WritePartData", file);
        // MoveToNextCommand returns false at the end of the program; each command it stops on is
        // written.
        while ((bool)Call(automation, "MoveToNextCommand"))
            Call(automation, "WriteCommandDataToFile", file);
        Call(file, "EndFile");
        File.Move(filename + ".tmp", filename);

        // Single: the folder holds only the renamed file.
        XElement root = XDocument.Load(Directory.GetFiles(folder).Single()).Root;
        Assert.Equal("ExecutionTransaction", root.Name);
        Assert.NotNull(root.Attribute("DateTime"));
        // DIST1[1] and DIST1[2] are the two loop passes of one dimension, each written as its own
        // command.
        Assert.Equal(new[]
        {
            "PartData PartName=BRACKET RevisionNumber=B SerialNumber=0042",
            "AlignmentCmd AlignmentID=A1",
            "DimensionCmd OutputMode=BOTH DimensionID=PERP1 Type=1103 FeatureID=PLN1 Axis=T Nominal=0 Measured=0.02 PlusTol=0.05",
            "DimensionCmd OutputMode=STATS DimensionID=PERP1 Type=1103 FeatureID=PLN1 Axis=M Nominal=0 Measured=0.03 PlusTol=0.1 MinusTol=0",
            "DimensionCmd OutputMode=STATS DimensionID=DIST1[1] Type=1107 FeatureID=CIR1 FeatureID2=CIR2 Axis=M Nominal=50 Measured=50.01",
            "DimensionCmd OutputMode=STATS DimensionID=DIST1[2] Type=1107 FeatureID=CIR1 FeatureID2=CIR2 Axis=M Nominal=50 Measured=49.98",
            "DimensionCmd OutputMode=STATS DimensionID=FLAT1 Type=1102 FeatureID=PLN1 Axis=M Measured=0.004",
            "DimensionCmd OutputMode=STATS DimensionID=FLAT1 Type=1102 FeatureID=PLN1 Axis=T Measured=0.006",
            "DimensionCmd OutputMode=REPORT DimensionID=LOC1 Type=1002 FeatureID=CIR1 Axis=X Measured=10.01",
            "DimensionCmd OutputMode=REPORT DimensionID=LOC1 Type=1003 FeatureID=CIR1 Axis=Y Measured=19.98",
            "CommentCmd CommentType=INPUT CommentID=C1 Comment=Operator? Input=JS",
            "TraceFieldCmd Name=Shift Value=Night",
            "DimensionCmd OutputMode=BOTH DimensionID=FCF1 Type=184 GDT_SYMBOL=POSITION FeatureID=CIR1 Axis=U Measured=0.04",
            "DimensionCmd OutputMode=BOTH DimensionID=FCF1 Type=184 GDT_SYMBOL=POSITION FeatureID=CIR1 Axis=X Measured=0.02",
            "DimensionCmdDataShift OutputMode=BOTH SegName=A ShiftX=0.01",
            "FeatureCmd ID=CIR2 Type=612",
        }, root.Elements().Select(Line));
        XElement matrix = root.Element("AlignmentCmd").Element("MachineToPartMatrix");
        Assert.Equal("PrimaryAxis I=1 J=0 K=0|SecondaryAxis I=0 J=1 K=0|TertiaryAxis I=0 J=0 K=1|Offset X=10 Y=20 Z=30",
            string.Join("|", matrix.Elements().Select(Line)));
        Assert.Equal("TheoCentroid X=40 Y=20 Z=0|TheoVector I=0 J=0 K=1|MeasCentroid X=40.02 Y=19.99 Z=0",
            string.Join("|", root.Element("FeatureCmd").Elements().Select(Line)));
        // Reached only when every assertion passed, so a failing run leaves its folder behind.
        Directory.Delete(folder, true);
    }

    [Fact]
    public void ExportStopsWithoutAnActivePartProgram()
    {
        object transport = Activator.CreateInstance(Stats.GetType("DataPageStats.PCDMISStatisticsTransport"), true);
        // With no part program the application has no active program, and connecting reports
        // false.
        Assert.False((bool)Call(Automation(transport, null), "ConnectToActivePartProgram"));
    }

    // Answers of the CMM application that its stand-in never gives: no first command, no command for a loop pass.
    public class CommandsGiving
    {
        private readonly object _first;
        public CommandsGiving(object first) { _first = first; }
        /// <summary>
        /// Every index returns the same object.
        /// </summary>
        public object Item(int n) { return _first; }
        public void InsertionPointAfter(object command) { }
    }

    public class LoopWithoutPasses
    {
        /// <summary>
        /// Claims two passes, yet Item yields null for each.
        /// </summary>
        public int Count { get { return 2; } }
        public object Item(int n) { return null; }
        public bool Next() { return false; }
    }

    [Fact]
    public void WalkEndsWhereTheApplicationGivesNoCommand()
    {
        object transport = Activator.CreateInstance(Stats.GetType("DataPageStats.PCDMISStatisticsTransport"), true);
        object automation = Field(transport, "PCDMIS");
        Field(automation, "m_Commands", new CommandsGiving(null));
        // The first command is null, so the walk ends at once.
        Assert.False((bool)Call(automation, "MoveToNextCommand"));

        // A new transport gives a fresh automation object rather than one whose walk has already
        // ended.
        automation = Field(Activator.CreateInstance(transport.GetType(), true), "PCDMIS");
        Field(automation, "m_Commands", new CommandsGiving(new LoopWithoutPasses()));
        // The loop object itself is the first command, so the first move succeeds; its passes give
        // no command, so the next move ends the walk.
        Assert.True((bool)Call(automation, "MoveToNextCommand"));
        Assert.False((bool)Call(automation, "MoveToNextCommand"));
    }

    [Fact]
    public void SettingsLoadSaveAndCreateTheStatsFolderThatTheImporterWatches()
    {
        string file = GlobalSettings.Current.GlobalSettingsFileName;
        // The real settings file is kept and restored in finally.
        byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
        string folder = Path.Combine(Path.GetTempPath(), "DataPageStatsTests" + Guid.NewGuid().ToString("N"), "Stats");
        try
        {
            // A file holding only the importer's entries: 003 falls back to 002's default folder.
            new XDocument(new XElement("GlobalSettings", new XElement("AutoCheckInterval", new XAttribute("Value", "7")))).Save(file);
            Assert.Equal(DPApplication.CurrentDirectory + @"\ForStatsFiles", NewSettings().DirectoryForStatsFiles);

            // Each NewSettings instance loads the file afresh, so a value a later instance sees
            // must have been saved.
            NewSettings().DirectoryForStatsFiles = folder;
            // Setting the path does not create the folder; reading it through a new instance does.
            Assert.False(Directory.Exists(folder));
            Assert.Equal(folder, NewSettings().DirectoryForStatsFiles);
            Assert.True(Directory.Exists(folder));
            // Saving kept the entry this class does not own.
            Assert.Equal("7", XDocument.Load(file).Root.Element("AutoCheckInterval").Attribute("Value").Value);
        }
        finally
        {
            if (saved != null)
                File.WriteAllBytes(file, saved);
            else
                File.Delete(file);
            if (Directory.Exists(folder))
                Directory.Delete(Path.GetDirectoryName(folder), true);
        }
    }

    private static GlobalSettings NewSettings()
    {
        // Uses the non-public constructor, so each call loads its own instance instead of the
        // cached Current.
        return (GlobalSettings)Activator.CreateInstance(typeof(GlobalSettings), true);
    }
}
