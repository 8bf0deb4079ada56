using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DBHandler
{
    /// <summary>
    /// Reads plain text stats files, a line each: "PartName = ", "RevisionNumber = " and
    /// "SerialNumber = " give the part and the serial number; any other "name = value" line is a
    /// trace field; any other line that is not blank is one measured value, six fields separated by
    /// blanks: DimensionID Axis Nominal PlusTol MinusTol Measured, with "-" for a missing number.
    /// One file is one transaction, timed by the file's last write time. For example:
    ///     PartName = BRACKET
    ///     RevisionNumber = B
    ///     SerialNumber = 0044
    ///     Operator = Jones
    ///     LOC1 X 10 0.05 -0.05 10.021
    ///     DIST1 M 50 - - 49.97
    /// </summary>
    public class ImportDataFromMitutoyoTextFile : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".txt"; }
        }

        /// <summary>
        /// The lines of the file, for Import.
        /// </summary>
        protected virtual IEnumerable<string> ReadLines(string fileName)
        {
            return File.ReadAllLines(fileName);
        }

        protected override void Import(string fileName)
        {
            Transaction transaction = new Transaction() { Part = new Part(), Transaction_Time = File.GetLastWriteTime(fileName) };
            foreach (string line in ReadLines(fileName).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                int equals = line.IndexOf('=');
                if (equals >= 0)
                {
                    string name = line.Substring(0, equals).Trim();
                    string value = line.Substring(equals + 1).Trim();
                    if (name == "PartName")
                        transaction.Part.Part_Name = value;
                    else if (name == "RevisionNumber")
                        transaction.Part.Part_Revision = value;
                    else if (name == "SerialNumber")
                        transaction.Serial_Number = value;
                    else
                        transaction.TraceFields.Add(new TraceField() { TraceField_Name = name, TraceField_Value = value });
                    continue;
                }
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Select(f => (f == "-") ? null : f).ToArray();
                if (fields.Length != 6)
                {
                    throw new FormatException(string.Format("Cannot read the line \"{0}\" of \"{1}\".", line, fileName));
                }
                transaction.Values.Add(NewValue(fields[0], fields[1], ReadNumber(fields[2]), ReadNumber(fields[3]), ReadNumber(fields[4]), ReadNumber(fields[5])));
            }
            StoreTransaction(transaction);
        }
    }

    /// <summary>
    /// Reads the stats files of the earlier program: the plain text layout of
    /// ImportDataFromMitutoyoTextFile, in files named *.dat.
    /// </summary>
    public class ImportDataFromLegacyDP : ImportDataFromMitutoyoTextFile
    {
        protected override string FileExtension
        {
            get { return ".dat"; }
        }
    }
}
