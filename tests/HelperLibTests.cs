/*
 * Exercises HelperLib's helpers one area per test: error recording and logging, XML element lookup
 * with defaulted attributes, spreadsheet column names and folder creation, the object serializer,
 * registry access, expression splitting, RTF scanning, a list that raises change events and Excel
 * file paths. The tests share process-wide state, so their collection is not run in parallel, and
 * recorded errors are cleared around the tests that check HasError. The Group class at the end is
 * the serializable object the serializer test writes and reads back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using Xunit;

// ExceptionHandler and the registry are process-wide: these tests run alone.
[CollectionDefinition("HelperLib", DisableParallelization = true)]
public class HelperLibCollection
{
}

[Collection("HelperLib")]
public class HelperLibTests
{
    private static string NewTempDir()
    {
        // Each call gets its own folder under a shared HelperLibTests folder in temp; the folders
        // are left in place.
        string dir = Path.Combine(Path.GetTempPath(), "HelperLibTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Nothing but ShowErrorMessageBox clears the record, and no test shows a box: start clean.
    private static void ClearRecordedErrors()
    {
        // Reflection on the private static list, which is emptied in place.
        var errors = (List<string>)typeof(ExceptionHandler).GetField("_errors", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        errors.Clear();
    }

    [Fact]
    public void ExceptionHandlerRecordsWithoutThrowingLogsAndShowsNothingWhenEmpty()
    {
        ClearRecordedErrors();
        // With nothing recorded both overloads return without showing a box, so the test does not
        // block.
        ExceptionHandler.ShowErrorMessageBox();
        ExceptionHandler.ShowErrorMessageBox("caption");
        string mark = Guid.NewGuid().ToString();
        // Writes only to the log; HasError stays false.
        ExceptionHandler.LogErrInfo("log only " + mark);
        Assert.False(ExceptionHandler.HasError);
        // Records the exception instead of throwing and writes its type and message to
        // DatapageErrorLog.txt in temp.
        new InvalidOperationException("failed " + mark).ThrowException();
        Assert.True(ExceptionHandler.HasError);
        string log = File.ReadAllText(Path.Combine(Path.GetTempPath(), "DatapageErrorLog.txt"));
        Assert.Contains("log only " + mark, log);
        Assert.Contains("InvalidOperationException: failed " + mark, log);
        ClearRecordedErrors();
        // The string overload records an error too.
        ExceptionHandler.ThrowException("text " + mark);
        Assert.True(ExceptionHandler.HasError);
        ClearRecordedErrors();
    }

    [Fact]
    public void XMLFileFindsOrCreatesElementsAndReadsAttributesWithDefaults()
    {
        var doc = new XDocument();
        // On an empty document RetrieveElement creates the root; the next call finds the same
        // element.
        XElement root = doc.RetrieveElement("GlobalSettings");
        Assert.Same(root, doc.Root);
        Assert.Same(root, XMLFile.RetrieveElement(doc, "GlobalSettings"));
        XMLFile.RetrieveElement(root, "AutoCheck").SetAttributeValue("Value", "True");
        root.RetrieveElement("Interval").SetAttributeValue("Value", "7");
        // The existing Interval element is found again, so both attributes land on one element.
        root.RetrieveElement("Interval").SetAttributeValue("Unit", "x");
        Assert.Single(root.Elements("Interval"));

        // Parsed again from text, so the reads below work on a document as it would be loaded.
        doc = XDocument.Parse(doc.ToString());
        root = doc.Root;
        Assert.True(XMLFile.ReadAttributeValueAsBool(root, "AutoCheck", "Value", false));
        Assert.Equal(7, XMLFile.ReadAttributeValueAsInt(root, "Interval", "Value", 24));
        // Unit holds "x", which is not a number, so the default 24 is returned.
        Assert.Equal(24, root.ReadAttributeValueAsInt("Interval", "Unit", 24));
        // A missing element gives the default.
        Assert.True(root.ReadAttributeValueAsBool("Missing", "Value", true));
        Assert.Equal("7", root.ReadAttributeValue("Interval", "Value", null));
        Assert.Null(root.ReadAttributeValue("Interval", "Other", null));
        Assert.Equal("d", XMLFile.ReadAttributeValue(root, "Missing", "Value", "d"));
    }

    [Fact]
    public void DPApplicationConvertsColumnNamesBothWaysAndCreatesFolders()
    {
        // Covers single letters (0, 25), the first two-letter names (26, 27), the points where a
        // letter rolls over (51, 52, 701, 702) and 16383.
        foreach (int col in new[] { 0, 25, 26, 27, 51, 52, 701, 702, 16383 })
        {
            Assert.Equal(col, DPApplication.ConvertColumnNameToInt(DPApplication.ConvertIntToColumnName(col)));
        }
        // Columns count from 0 as "A", so 26 is "AA"; names are read without regard to case, so
        // "ab" gives 27.
        Assert.Equal("AA", DPApplication.ConvertIntToColumnName(26));
        Assert.Equal(27, DPApplication.ConvertColumnNameToInt("ab"));

        // Names are matched without regard to case; an unknown name gives Default and null gives
        // LeftTop.
        Assert.Equal(ShowCadViewMode.XMinus, DPApplication.StringToCadViewMode("x-"));
        Assert.Equal(ShowCadViewMode.ZPlus, DPApplication.StringToCadViewMode("zplus"));
        Assert.Equal(ShowCadViewMode.Default, DPApplication.StringToCadViewMode("?"));
        Assert.Equal(RectPointPos.BottomMiddle, DPApplication.StringToRectPointPos("bottommiddle"));
        Assert.Equal(RectPointPos.LeftTop, DPApplication.StringToRectPointPos(null));

        string nested = Path.Combine(NewTempDir(), "a", "b");
        // Creates every missing level and returns the path.
        Assert.Equal(nested, DPApplication.ForceCreateDirectory(nested));
        Assert.True(Directory.Exists(nested));
        // Null gives an empty string.
        Assert.Equal(string.Empty, DPApplication.ForceCreateDirectory(null));
        string relative = "HelperLibTests" + Guid.NewGuid().ToString("N");
        // A relative path is resolved against DPApplication.CurrentDirectory, not the process's
        // working folder.
        string created = DPApplication.ForceCreateDirectory(relative);
        Assert.Equal(Path.GetFullPath(Path.Combine(DPApplication.CurrentDirectory, relative)), Path.GetFullPath(created));
        Assert.True(Directory.Exists(created));
        Directory.Delete(created);
    }

    // The SPC parameter sets cannot be built under Mono (RegistryValue names WPF types), so a
    // small object in their pattern stands in: defaulted values, a sub node and object references.
    [Fact]
    public void SerializerRoundTripsObjectsThroughFileStreamAndClone()
    {
        // shared is referenced twice from top, so it must be stored once and both references
        // restored.
        var shared = new HelperLibTestObjects.Group { Size = 7, Ratio = 1.5, Name = "shared" };
        var top = new HelperLibTestObjects.Group { Size = 3, IsOn = true, First = shared, Second = shared };

        string file = Path.Combine(NewTempDir(), "top.xml");
        var saver = new DPSerializer();
        Assert.True(saver.Save(file, new object[] { top }));
        XElement saved = XElement.Load(file);
        Assert.Equal("SavedReport", saved.Name.LocalName);
        // Values equal to their defaults are not written; the shared object is stored once.
        Assert.Null(saved.Descendants().Attributes("Ratio").Where(a => a.Parent.Attribute("Size").Value == "3").FirstOrDefault());
        // Objects reached by reference go under GlobalObjects, once each.
        Assert.Single(saved.Element("GlobalObjects").Elements());

        var stream = new MemoryStream();
        Assert.True(saver.SaveToStream(stream));
        // The stream is rewound before it is read back.
        stream.Position = 0;
        // Read back three ways: from the file, from the stream and by cloning in memory.
        var loaded = new List<HelperLibTestObjects.Group>
        {
            (HelperLibTestObjects.Group)DPSerializer.LoadSingleObject(file),
            (HelperLibTestObjects.Group)DPSerializer.LoadSingleObject(stream),
            (HelperLibTestObjects.Group)DPSerializer.CloneObject(top),
        };
        foreach (HelperLibTestObjects.Group one in loaded)
        {
            Assert.Equal(3, one.Size);
            Assert.True(one.IsOn);
            Assert.Equal(0.25, one.Ratio);
            Assert.Equal(new[] { "a", "b" }, one.Tags);
            Assert.Equal(7, one.First.Size);
            Assert.Equal(1.5, one.First.Ratio);
            Assert.Equal("shared", one.Second.Name);
            // ObjectID is restored, so the reference keeps the shared object's identity.
            Assert.Equal(shared.ObjectID, one.Second.ObjectID);
        }
        var other = new DPSerializer();
        Assert.True(other.Load(file));
        // Load reads the version and the file type from the root.
        Assert.Equal(DPSerializer.g_CurrentVersion, other.Version);
        Assert.Equal(DPFileType.SavedReport, other.FileType);

        // A file older than version 3 is not mirrored.
        saved.SetAttributeValue("Version", 2);
        saved.Save(file);
        var old = new DPSerializer();
        Assert.True(old.Load(file));
        ClearRecordedErrors();
        // Mirroring is refused and no LabelMirrorMode is written.
        Assert.False(old.Mirror((LabelMirrorModes)1, (CADMirrorModes)1));
        Assert.Null(old.RootNode.LoadData_String("LabelMirrorMode"));
        ClearRecordedErrors();
    }

    [Fact]
    public void DPRegReadsWritesAndDeletesValuesAndMissingKeysGiveNull()
    {
        // Removes the whole main key, without failing when it is absent, so each run starts from
        // an empty tree.
        Registry.CurrentUser.DeleteSubKeyTree(DPReg.MainKeyInReg, false);
        ClearRecordedErrors();
        Assert.Null(DPReg.GetRegValue("Anything"));
        Assert.Null(DPReg.GetRegValue(@"Tests\Sub", "Value"));
        // A missing key gives back the default as passed.
        Assert.Equal(4, DPReg.GetParamValue(@"Tests\Sub", "Value", 4));
        Assert.False(ExceptionHandler.HasError);

        DPReg.SetRegValue("Top", "t");
        DPReg.SetRegValue(@"Tests\Sub", "Value", "12");
        DPReg.SetRegValue(@"Tests\Sub", "List", "a,b");
        Assert.Equal("t", DPReg.GetRegValue("Top"));
        Assert.Equal("12", DPReg.GetParamValue(@"Tests\Sub", "Value", 4));
        // "a,b" is split at the comma.
        Assert.Equal(new object[] { "a", "b" }, DPReg.GetParamValues(@"Tests\Sub", "List", null));
        DPReg.DeleteRegValue(@"Tests\Sub", "Value");
        // Deleting a value that is already gone records no error.
        DPReg.DeleteRegValue(@"Tests\Sub", "Value");
        Assert.Null(DPReg.GetRegValue(@"Tests\Sub", "Value"));
        Assert.False(ExceptionHandler.HasError);

        // A key whose path matches goes with its tree; elsewhere only matching values go.
        DPReg.SetRegValue(@"Tests\Old", "One", "1");
        DPReg.SetRegValue(@"Tests\Old", "Two", "2");
        DPReg.SetRegValue(@"Tests\Old\Child", "Three", "3");
        DPReg.SetRegValue(@"Tests\Keep", "Text", "an old text");
        DPReg.SetRegValue(@"Tests\Keep", "Other", "x");
        // The Old key matches "old" without regard to case and goes with its Child; under Keep
        // only the value whose data holds "old" goes; the result here is 1.
        Assert.Equal(1, DPReg.RemoveEntries("old", "#none1", "#none2", DPReg.MainKeyInReg + @"\Tests", Registry.CurrentUser));
        Assert.Null(Registry.CurrentUser.OpenSubKey(DPReg.MainKeyInReg + @"\Tests\Old"));
        Assert.Null(DPReg.GetRegValue(@"Tests\Keep", "Text"));
        Assert.Equal("x", DPReg.GetRegValue(@"Tests\Keep", "Other"));
        Registry.CurrentUser.DeleteSubKeyTree(DPReg.MainKeyInReg, false);
    }

    [Fact]
    public void DPExpressionEnumSplitsExpressionsAndListsEachAxisOnce()
    {
        string expression = null;
        // The reference after the colon is returned and the expression keeps the part before it.
        Assert.Equal("Ref1", DPExpressionEnum.AcquireRef("=GetColor(M):Ref1", ref expression));
        Assert.Equal("=GetColor(M)", expression);
        // Parameters and reference are dropped, leaving empty parentheses; a name without
        // parentheses is returned unchanged.
        Assert.Equal("=GetStatisticValue()", DPExpressionEnum.AcquirefunctionNameFromExpression("=GetStatisticValue(Cpk,X):Ref1"));
        Assert.Equal("=PartName", DPExpressionEnum.AcquirefunctionNameFromExpression("=PartName"));
        string parameters = null;
        // Returns the name with empty parentheses and hands back the text inside them.
        Assert.Equal("=GetColor()", DPExpressionEnum.AcquireFunctionName("=GetColor(M,Ref1)", ref parameters));
        Assert.Equal("M,Ref1", parameters);
        string p1 = null, p2 = null, p3 = null;
        DPExpressionEnum.ParaSplit("a,b,c", ref p1, ref p2, ref p3);
        Assert.Equal(new[] { "a", "b", "c" }, new[] { p1, p2, p3 });
        // The first parameter goes to p1 and everything after the first comma to p2.
        DPExpressionEnum.FunParaSplit("=GetStatisticValue()", "Cpk,X,Y", ref p1, ref p2);
        Assert.Equal(new[] { "Cpk", "X,Y" }, new[] { p1, p2 });

        List<string> axes = DPExpressionEnum.ExpressionAxis;
        // No axis is listed twice.
        Assert.Equal(axes.Count, axes.Distinct().Count());
        Assert.Contains(DPExpressionEnum.AxisA, axes);
        Assert.Contains(DPExpressionEnum.AxisT, axes);
        Assert.Equal(DPExpressionEnum.ParameterColor, DPExpressionEnum.mappingExpressCategory[DPExpressionEnum.Trans]);
    }

    [Fact]
    public void StringListsAndRtfScanning()
    {
        Assert.Equal("1,2,3", StringListOperation.ConvertListToString(new List<int> { 1, 2, 3 }));
        // Items that are not numbers are skipped.
        Assert.Equal(new List<int> { 1, 3 }, StringListOperation.ConvertStringToIntList("1,x,3"));
        Assert.Empty(StringListOperation.ConvertStringToList(""));
        Assert.True(StringListOperation.CompareTwoListEqual(new List<string> { "a" }, StringListOperation.ConvertStringToList("a")));

        Func<string, StreamReader> reader = text => new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(text)));
        // Matching "ab" in "aab" needs the match to restart after the first "a".
        Assert.True(reader("aab").SeekRTFWord("ab"));
        Assert.False(reader("abab").SeekRTFWord("abb"));
        // After "aba" fails on the second "b", the overlapping "ab" still leads to "abac".
        Assert.True(reader("ababac").SeekRTFWord("abac"));
        string buff = null;
        // The ref overload hands back the text read, the word included.
        Assert.True(reader("xx\\par").SeekRTFWord("\\par", ref buff));
        Assert.Equal("xx\\par", buff);
        StreamReader sr = reader("{\\rtf1 {\\b bold}\r\nx}");
        // A brace is a word on its own, a control word takes its letters and digits, and a space
        // is returned as a word.
        Assert.Equal("{", sr.ReadRTFWord());
        Assert.Equal("\\rtf1", sr.ReadRTFWord());
        Assert.Equal(" ", sr.ReadRTFWord());
        // Skips to the start marker and returns up to and including the end marker; the extra
        // brace before it is passed over.
        Assert.Equal("{\\b bold}", reader("text {{\\b bold} tail").ReadRTFElement("{\\b", "}"));
        // Without an end marker the result is null.
        Assert.Null(reader("{\\b bold").ReadRTFElement("{\\b", "}"));
        // "]]]>" ends at its last three characters, keeping the extra bracket inside.
        Assert.Equal("<![CDATA[x]]]>", reader("<![CDATA[x]]]> tail").ReadRTFElement("<![CDATA[", "]]>"));
    }

    [Fact]
    public void ListExWrapsItemsAndRaisesCollectionChanged()
    {
        var a = "a";
        var b = "b";
        // The given list is wrapped; later changes go through ListEx and raise events.
        var list = new ListEx<string>(new List<string> { a });
        var actions = new List<NotifyCollectionChangedAction>();
        list.CollectionChanged += (s, e) => actions.Add(e.Action);
        list.Add(b);
        list.Insert(0, "c");
        Assert.Equal(new[] { "c", "a", "b" }, list.ToArray());
        Assert.Equal(2, list.IndexOf(b));
        Assert.True(list.Remove(a));
        list[0] = "d";
        Assert.Equal(new[] { "d", "b" }, list.ToArray());
        list.RemoveAt(1);
        Assert.Single(list);
        Assert.Contains(NotifyCollectionChangedAction.Add, actions);
        Assert.Contains(NotifyCollectionChangedAction.Remove, actions);

        actions.Clear();
        list.Add(a);
        Assert.True(list.Remove(a));
        list.Add(b);
        list.Clear();
        Assert.Empty(list);
        // Clear raises one Reset rather than a Remove per item.
        Assert.Equal("Add,Remove,Add,Reset", string.Join(",", actions));
        // A null list is accepted and items can still be added.
        var fromNull = new ListEx<string>(null);
        fromNull.Add(a);
        Assert.Equal(new[] { "a" }, fromNull.ToArray());
    }

    [Fact]
    public void ExcelArgsFilePathPutsTheTimeStampInsideTheSavingDirectory()
    {
        string dir = NewTempDir();
        var args = new ExcelArgs { SavingFileName = "", SavingDirectory = dir };
        // With an empty file name, FilePath is a timestamped name inside SavingDirectory.
        Assert.Equal(dir, Path.GetDirectoryName(args.FilePath));
        args.SavingFileName = "named";
        // A given name is returned as it stands, without the directory.
        Assert.Equal("named", args.FilePath);
    }
}

namespace HelperLibTestObjects
{
    /// <summary>
    /// Saves its values with their defaults, the tags in a sub node and both Group fields as object
    /// references; Load reads them back in the same shape.
    /// </summary>
    public class Group : ISerializableObject
    {
        public int Size;
        public bool IsOn;
        public double Ratio = 0.25;
        public string Name;
        public string[] Tags = { "a", "b" };
        public Group First;
        public Group Second;

        public string ObjectID { get; set; }

        public void Save(DPSerializerNode serializerNode)
        {
            // The third argument is the default; the serializer test shows a value equal to it is
            // not written.
            serializerNode.SaveData_Int("Size", Size, 0);
            serializerNode.SaveData_Boolean("IsOn", IsOn, false);
            serializerNode.SaveData_Double("Ratio", Ratio, 0.25);
            serializerNode.SaveData_String("Name", Name);
            using (DPSerializerNode node = serializerNode.CreateSubSerializeNode("Tags"))
            {
                // The array is stored as one string joined with ";" and split on the same
                // character in Load.
                node.SaveData_String("Tags", string.Join(";", Tags));
            }
            serializerNode.SaveObjectReference("First", First);
            serializerNode.SaveObjectReference("Second", Second);
        }

        public void Load(DPSerializerNode serializerNode)
        {
            Size = serializerNode.LoadData_Int("Size");
            IsOn = serializerNode.LoadData_Boolean("IsOn", false);
            Ratio = serializerNode.LoadData_Double("Ratio", 0.25);
            Name = serializerNode.LoadData_String("Name");
            Tags = serializerNode.SubSerializerNodes.Find(p => p.NodeName == "Tags").LoadData_String("Tags").Split(';');
            // Both references are read only when First was saved; LoadObjectReference fills the
            // new objects from the stored one.
            if (serializerNode.LoadData_String("First") != null)
            {
                First = new Group();
                serializerNode.LoadObjectReference("First", First);
                Second = new Group();
                serializerNode.LoadObjectReference("Second", Second);
            }
        }
    }
}
