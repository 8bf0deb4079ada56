/*
 * Writes one part's measurement data to an XML file. The root element carries the part's name,
 * revision and export time. It is followed by one element per variable and then one per
 * transaction, each transaction holding its trace fields and measured values. Numbers and times
 * are written with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DBHandler
{
    /// <summary>
    /// Writes the MDI file of one part: a plain XML file with the part, its variables (nominal and
    /// tolerances), and each transaction's time, serial number, trace fields and measured values.
    /// </summary>
    public class ExportToIdefMdi
    {
        public void Export(Part part, List<Variable> variables, List<Transaction> transactions, DateTime time, string fileName)
        {
            // Times use the sortable "s" format, for example 2020-03-05T14:07:09.
            XElement root = new XElement("IdefMdi",
                new XAttribute("PartName", part.Part_Name),
                new XAttribute("Revision", part.Part_Revision),
                new XAttribute("ExportTime", time.ToString("s", CultureInfo.InvariantCulture)));
            foreach (Variable variable in variables)
            {
                root.Add(new XElement("Variable",
                    new XAttribute("Name", variable.Variable_Name),
                    new XAttribute("Axis", variable.Variable_Axis),
                    Number("Nominal", variable.Nominal),
                    Number("PlusTol", variable.Plus_Tol),
                    Number("MinusTol", variable.Minus_Tol)));
            }
            foreach (Transaction transaction in transactions)
            {
                // The values name their variable by name and axis, not by ID, to match the
                // Variable elements.
                root.Add(new XElement("Transaction",
                    new XAttribute("Time", transaction.Transaction_Time.ToString("s", CultureInfo.InvariantCulture)),
                    new XAttribute("SerialNumber", transaction.Serial_Number),
                    transaction.TraceFields.Select(f => new XElement("TraceField", new XAttribute("Name", f.TraceField_Name), new XAttribute("Value", f.TraceField_Value))),
                    transaction.Values.Select(v => new XElement("Value",
                        new XAttribute("Name", v.Variable.Variable_Name),
                        new XAttribute("Axis", v.Variable.Variable_Axis),
                        Number("Measured", v.Measured)))));
            }
            // An existing file at that path is overwritten.
            new XDocument(root).Save(fileName);
        }

        /// <summary>
        /// A missing value writes no attribute.
        /// </summary>
        private static XAttribute Number(string name, double? value)
        {
            // "R" keeps enough digits for the double to read back exactly; a returned null is
            // skipped by the XElement constructor, so no attribute is written.
            return value.HasValue ? new XAttribute(name, value.Value.ToString("R", CultureInfo.InvariantCulture)) : null;
        }
    }
}
