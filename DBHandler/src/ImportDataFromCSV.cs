using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DBHandler
{
    /// <summary>
    /// Reads comma-separated stats files. The first line names the columns with the attribute
    /// names of the XML stats file, in any order; each further line is one measured value. An empty
    /// cell is a missing number; cells are not quoted. The lines of one part, revision and serial
    /// number make one transaction, timed by the file's last write time. For example:
    ///     PartName,RevisionNumber,SerialNumber,DimensionID,Axis,Nominal,PlusTol,MinusTol,Measured
    ///     BRACKET,B,0043,LOC1,X,10,0.05,-0.05,10.012
    ///     BRACKET,B,0043,LOC1,Y,20,0.05,-0.05,
    /// </summary>
    public class ImportDataFromCSV : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".csv"; }
        }

        protected override void Import(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            string[] columns = lines[0].Split(',').Select(c => c.Trim()).ToArray();
            DateTime time = File.GetLastWriteTime(fileName);
            List<Transaction> transactions = new List<Transaction>();
            foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
            {
                string[] cells = line.Split(',');
                if (cells.Length != columns.Length)
                {
                    throw new FormatException(string.Format("Cannot read the line \"{0}\" of \"{1}\".", line, fileName));
                }
                // A column that the file does not have gives null.
                Func<string, string> cell = column =>
                {
                    int index = Array.IndexOf(columns, column);
                    return (index < 0) ? null : cells[index].Trim();
                };

                Transaction transaction = transactions.FirstOrDefault(t => t.Part.Part_Name == cell("PartName") && t.Part.Part_Revision == cell("RevisionNumber") && t.Serial_Number == cell("SerialNumber"));
                if (transaction == null)
                {
                    transaction = new Transaction()
                    {
                        Part = new Part() { Part_Name = cell("PartName"), Part_Revision = cell("RevisionNumber") },
                        Transaction_Time = time,
                        Serial_Number = cell("SerialNumber")
                    };
                    transactions.Add(transaction);
                }
                transaction.Values.Add(NewValue(cell("DimensionID"), cell("Axis"), ReadNumber(cell("Nominal")), ReadNumber(cell("PlusTol")), ReadNumber(cell("MinusTol")), ReadNumber(cell("Measured"))));
            }
            // Stored only when every line could be read.
            transactions.ForEach(StoreTransaction);
        }
    }
}
