using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DBHandler
{
    /// <summary>
    /// Reads DMIS output files, a statement a line. Only these statements are read, all others
    /// are skipped:
    ///     FILNAM/'BRACKET',05.0                  the part name when there is no PARTID
    ///     PN(1)=PARTID/'BRACKET'                 the part name
    ///     PR(1)=PARTRV/'B'                       the revision
    ///     PS(1)=PARTSN/'0045'                    the serial number
    ///     T(POS1)=TOL/CORTOL,XAXIS,-0.1,0.1      the lower and upper limits of a tolerance
    ///     TA(POS1)=TOL/CORTOL,XAXIS,0.03,INTOL   a measured value
    ///     T(DIAM1)=TOL/DIAM,-0.05,0.05
    ///     TA(DIAM1)=TOL/DIAM,10.02,INTOL
    /// Each TA is one value: the variable is its label, the axis the letter of its axis word (XAXIS
    /// gives X) or, without an axis word, the tolerance type; the minus and plus tolerances are the
    /// lower and upper limits of the T of the same label (none without one); there is no nominal.
    /// One file is one transaction, timed by the file's last write time.
    /// </summary>
    public class ImportDataFromDMO : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".dmo"; }
        }

        protected override void Import(string fileName)
        {
            string filePartName = null;
            Transaction transaction = new Transaction() { Part = new Part(), Transaction_Time = File.GetLastWriteTime(fileName) };
            Dictionary<string, string[]> tolerances = new Dictionary<string, string[]>();
            List<KeyValuePair<string, string[]>> actuals = new List<KeyValuePair<string, string[]>>();
            foreach (string line in File.ReadAllLines(fileName))
            {
                // [kind(label)=]major word/arguments
                Match statement = Regex.Match(line.Trim(), @"^(?:(\w+)\(([^)]*)\)\s*=\s*)?(\w+)\s*/(.*)$");
                if (!statement.Success)
                {
                    continue;
                }
                string kind = statement.Groups[1].Value;
                string label = statement.Groups[2].Value;
                string major = statement.Groups[3].Value;
                string[] arguments = statement.Groups[4].Value.Split(',').Select(a => a.Trim().Trim('\'')).ToArray();
                if (kind == "" && major == "FILNAM")
                    filePartName = arguments[0];
                else if (major == "PARTID")
                    transaction.Part.Part_Name = arguments[0];
                else if (major == "PARTRV")
                    transaction.Part.Part_Revision = arguments[0];
                else if (major == "PARTSN")
                    transaction.Serial_Number = arguments[0];
                else if (major == "TOL" && (kind == "T" || kind == "TA"))
                {
                    // type[,axis],two more: the limits of a T, the value and INTOL|OUTOL of a TA.
                    if (arguments.Length != 3 && arguments.Length != 4)
                    {
                        throw new FormatException(string.Format("Cannot read the statement \"{0}\" of \"{1}\".", line, fileName));
                    }
                    if (kind == "T")
                        tolerances[label] = arguments;
                    else
                        actuals.Add(new KeyValuePair<string, string[]>(label, arguments));
                }
            }
            if (transaction.Part.Part_Name == null)
            {
                transaction.Part.Part_Name = filePartName;
            }
            foreach (KeyValuePair<string, string[]> actual in actuals)
            {
                string[] arguments = actual.Value;
                string axis = (arguments.Length == 4) ? arguments[1].Substring(0, 1) : arguments[0];
                string[] tolerance;
                double? minusTol = null;
                double? plusTol = null;
                if (tolerances.TryGetValue(actual.Key, out tolerance))
                {
                    minusTol = double.Parse(tolerance[tolerance.Length - 2], CultureInfo.InvariantCulture);
                    plusTol = double.Parse(tolerance[tolerance.Length - 1], CultureInfo.InvariantCulture);
                }
                transaction.Values.Add(NewValue(actual.Key, axis, null, plusTol, minusTol, double.Parse(arguments[arguments.Length - 2], CultureInfo.InvariantCulture)));
            }
            StoreTransaction(transaction);
        }
    }
}
