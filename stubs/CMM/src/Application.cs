// Stand-in for the CMM application's automation server (ProgID "PCDLRN.Application"), which cannot be
// had here. It serves only the late-bound surface that DataPageStats calls (shared/CMM-AUTOMATION.md)
// and computes every answer from a part-program description file in this plain format:
//   # a comment line
//   PartName = BRACKET               before the first command: PartName, RevisionNumber, SerialNumber
//   command 1103                     starts a command of that Type (a CommandTypes value)
//   ID = PERP1                       a command property: ID, Count (loop passes), Feature (non-zero: feature)
//   DimensionCommand.Feat1 = CIR1    a sub-object property (Dimension/Alignment/Comment/TraceFieldCommand)
//   AlignmentCommand.CadToPartMatrix.PrimaryAxis = 1 0 0    an axis (I J K) or an Offset (X Y Z)
//   text 328 0 = 10.02               GetText(dataType, index); GetDataTypeCount counts a data type's entries
//   pass 2                           the lines after it give pass 2 of the command's loop its own values
// The application reads the file named by the environment variable PCDLRN_PART_PROGRAM (or given to its
// constructor); no such file means no active part program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

[assembly: ComVisible(true)]

namespace PCDLRNStub
{
    [ProgId("PCDLRN.Application")]
    public class Application
    {
        private readonly string _partProgramFile;

        public Application() : this(Environment.GetEnvironmentVariable("PCDLRN_PART_PROGRAM"))
        {
        }

        public Application(string partProgramFile)
        {
            _partProgramFile = partProgramFile;
        }

        public PartProgram ActivePartProgram
        {
            get { return File.Exists(_partProgramFile) ? new PartProgram(_partProgramFile) : null; }
        }
    }

    public class PartProgram
    {
        private static readonly char[] Blanks = new char[] { ' ', '\t' };
        private readonly Dictionary<string, string> _part = new Dictionary<string, string>();
        // Per command: its values by loop pass (pass 1 holds the command's own values).
        private readonly List<Dictionary<int, Dictionary<string, string>>> _commands = new List<Dictionary<int, Dictionary<string, string>>>();

        internal PartProgram(string fileName)
        {
            Dictionary<string, string> target = _part;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] words = line.Split(Blanks, StringSplitOptions.RemoveEmptyEntries);
                if (words[0] == "command")
                {
                    target = new Dictionary<string, string> { { "Type", words[1] } };
                    _commands.Add(new Dictionary<int, Dictionary<string, string>> { { 1, target } });
                }
                else if (words[0] == "pass")
                {
                    target = new Dictionary<string, string>();
                    _commands[_commands.Count - 1][int.Parse(words[1])] = target;
                }
                else
                {
                    int equals = line.IndexOf('=');
                    string key = string.Join(" ", line.Substring(0, equals).Split(Blanks, StringSplitOptions.RemoveEmptyEntries));
                    target[key] = line.Substring(equals + 1).Trim();
                }
            }
        }

        public Commands Commands
        {
            get { return _commands.Count == 0 ? null : new Commands(_commands); }
        }

        public string PartName { get { return Value("PartName"); } }
        public string RevisionNumber { get { return Value("RevisionNumber"); } }
        public string SerialNumber { get { return Value("SerialNumber"); } }

        private string Value(string key)
        {
            string value;
            return _part.TryGetValue(key, out value) ? value : "";
        }
    }

    public class Commands
    {
        private readonly List<Dictionary<int, Dictionary<string, string>>> _commands;

        internal Commands(List<Dictionary<int, Dictionary<string, string>>> commands)
        {
            _commands = commands;
        }

        public Command Item(int n)
        {
            return new Command(_commands, n - 1, 1);
        }

        public void InsertionPointAfter(object command)
        {
            // Commands are only read here: nothing is ever inserted, so the point needs no keeping.
        }
    }

    public class Command
    {
        private readonly List<Dictionary<int, Dictionary<string, string>>> _commands;
        private int _position;
        private int _pass;

        internal Command(List<Dictionary<int, Dictionary<string, string>>> commands, int position, int pass)
        {
            _commands = commands;
            _position = position;
            _pass = pass;
        }

        public int Type { get { return (int)Number("Type"); } }
        public int Count { get { return Value("Count").Length == 0 ? 1 : (int)Number("Count"); } }
        public int Feature { get { return (int)Number("Feature"); } }
        public string ID { get { return Value("ID"); } }

        public DimensionCommand DimensionCommand { get { return new DimensionCommand(this); } }
        public AlignmentCommand AlignmentCommand { get { return new AlignmentCommand(this); } }
        public CommentCommand CommentCommand { get { return new CommentCommand(this); } }
        public TraceFieldCommand TraceFieldCommand { get { return new TraceFieldCommand(this); } }

        public string GetText(int dataType, int typeIndex)
        {
            return Value("text " + dataType + " " + typeIndex);
        }

        public int GetDataTypeCount(int dataType)
        {
            return Values.Keys.Count(key => key.StartsWith("text " + dataType + " "));
        }

        /// <summary>Pass n of this command's loop.</summary>
        public Command Item(int n)
        {
            return new Command(_commands, _position, n);
        }

        public bool Next()
        {
            _position++;
            _pass = 1;
            return _position < _commands.Count;
        }

        // This pass's values over the command's own.
        private Dictionary<string, string> Values
        {
            get
            {
                Dictionary<int, Dictionary<string, string>> passes = _commands[_position];
                Dictionary<string, string> values = new Dictionary<string, string>(passes[1]);
                Dictionary<string, string> pass;
                if (_pass != 1 && passes.TryGetValue(_pass, out pass))
                    foreach (KeyValuePair<string, string> item in pass)
                        values[item.Key] = item.Value;
                return values;
            }
        }

        internal string Value(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>Component i of a number list ("1 0 0"); absent numbers are 0.</summary>
        internal double Number(string key, int i = 0)
        {
            string[] numbers = Value(key).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return i < numbers.Length ? double.Parse(numbers[i], CultureInfo.InvariantCulture) : 0;
        }
    }

    /// <summary>A part of a command, whose values the file gives under "Path.Name".</summary>
    public abstract class CommandPart
    {
        protected readonly Command Owner;
        private readonly string _path;

        internal CommandPart(Command owner, string path)
        {
            Owner = owner;
            _path = path;
        }

        protected string Text(string name) { return Owner.Value(_path + "." + name); }
        protected double Number(string name, int i = 0) { return Owner.Number(_path + "." + name, i); }
        internal string PathOf(string name) { return _path + "." + name; }
    }

    public class DimensionCommand : CommandPart
    {
        internal DimensionCommand(Command owner) : base(owner, "DimensionCommand") { }

        public string Feat1 { get { return Text("Feat1"); } }
        public string Feat2 { get { return Text("Feat2"); } }
        public Command Parent { get { return Owner; } }
        public double Nominal { get { return Number("Nominal"); } }
        public double Measured { get { return Number("Measured"); } }
        public double Plus { get { return Number("Plus"); } }
        public double Minus { get { return Number("Minus"); } }
        public double Max { get { return Number("Max"); } }
        public double Min { get { return Number("Min"); } }
    }

    public class AlignmentCommand : CommandPart
    {
        internal AlignmentCommand(Command owner) : base(owner, "AlignmentCommand") { }

        public Matrix MachineToPartMatrix { get { return new Matrix(Owner, PathOf("MachineToPartMatrix")); } }
        public Matrix CadToPartMatrix { get { return new Matrix(Owner, PathOf("CadToPartMatrix")); } }
    }

    public class Matrix : CommandPart
    {
        internal Matrix(Command owner, string path) : base(owner, path) { }

        public Vector PrimaryAxis { get { return new Vector(Owner, PathOf("PrimaryAxis")); } }
        public Vector SecondaryAxis { get { return new Vector(Owner, PathOf("SecondaryAxis")); } }
        public Vector TertiaryAxis { get { return new Vector(Owner, PathOf("TertiaryAxis")); } }
        public Vector Offset { get { return new Vector(Owner, PathOf("Offset")); } }
    }

    /// <summary>Three numbers, read as I J K (an axis) or X Y Z (an offset).</summary>
    public class Vector
    {
        private readonly Command _owner;
        private readonly string _key;

        internal Vector(Command owner, string key)
        {
            _owner = owner;
            _key = key;
        }

        public double I { get { return _owner.Number(_key, 0); } }
        public double J { get { return _owner.Number(_key, 1); } }
        public double K { get { return _owner.Number(_key, 2); } }
        public double X { get { return I; } }
        public double Y { get { return J; } }
        public double Z { get { return K; } }
    }

    public class CommentCommand : CommandPart
    {
        internal CommentCommand(Command owner) : base(owner, "CommentCommand") { }

        public int CommentType { get { return (int)Number("CommentType"); } }
        public string Comment { get { return Text("Comment"); } }
        public string Input { get { return Text("Input"); } }
    }

    public class TraceFieldCommand : CommandPart
    {
        internal TraceFieldCommand(Command owner) : base(owner, "TraceFieldCommand") { }

        public string Name { get { return Text("Name"); } }
        public string Value { get { return Text("Value"); } }
    }
}
