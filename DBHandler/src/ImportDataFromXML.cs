using System;
using System.Globalization;
using System.Xml.Linq;

namespace DBHandler
{
    /// <summary>
    /// Reads the XML stats files that DataPageStats writes: the ExecutionTransaction root with its
    /// DateTime (file time, UTC), PartData, one DimensionCmd per dimension and axis, and the
    /// TraceFieldCmd name and value pairs. Each file is one transaction.
    /// </summary>
    public class ImportDataFromXML : ImportDataBasic
    {
        protected override string FileExtension
        {
            get { return ".XML"; }
        }

        protected override void Import(string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            XElement partData = root.Element("PartData");
            Part part = DB.RetrievePart((string)partData.Attribute("PartName"), (string)partData.Attribute("RevisionNumber"));

            Transaction transaction = new Transaction()
            {
                Part = part,
                Transaction_Time = DateTime.FromFileTime(long.Parse((string)root.Attribute("DateTime"))),
                Serial_Number = (string)partData.Attribute("SerialNumber")
            };
            foreach (XElement dimension in root.Elements("DimensionCmd"))
            {
                Variable variable = DB.RetrieveVariable(part, (string)dimension.Attribute("DimensionID"), (string)dimension.Attribute("Axis"),
                    ReadNumber(dimension, "Nominal"), ReadNumber(dimension, "PlusTol"), ReadNumber(dimension, "MinusTol"));
                transaction.Values.Add(new TransactionValue() { Variable = variable, Measured = ReadNumber(dimension, "Measured") });
            }
            foreach (XElement traceField in root.Elements("TraceFieldCmd"))
            {
                transaction.TraceFields.Add(new TraceField() { TraceField_Name = (string)traceField.Attribute("Name"), TraceField_Value = (string)traceField.Attribute("Value") });
            }
            DB.InsertTransaction(transaction);
            TransactionImported.Add(transaction);
        }

        /// <summary>
        /// The writer leaves out the attributes of values it has not got: those read as null.
        /// </summary>
        private static double? ReadNumber(XElement element, string attribute)
        {
            XAttribute value = element.Attribute(attribute);
            return (value == null) ? (double?)null : double.Parse(value.Value, CultureInfo.InvariantCulture);
        }
    }
}
