using System;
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

            // The writer leaves out the attributes of values it has not got: those read as null.
            Transaction transaction = new Transaction()
            {
                Part = new Part() { Part_Name = (string)partData.Attribute("PartName"), Part_Revision = (string)partData.Attribute("RevisionNumber") },
                Transaction_Time = DateTime.FromFileTime(long.Parse((string)root.Attribute("DateTime"))),
                Serial_Number = (string)partData.Attribute("SerialNumber")
            };
            foreach (XElement dimension in root.Elements("DimensionCmd"))
            {
                transaction.Values.Add(NewValue((string)dimension.Attribute("DimensionID"), (string)dimension.Attribute("Axis"), ReadNumber((string)dimension.Attribute("Nominal")),
                    ReadNumber((string)dimension.Attribute("PlusTol")), ReadNumber((string)dimension.Attribute("MinusTol")), ReadNumber((string)dimension.Attribute("Measured"))));
            }
            foreach (XElement traceField in root.Elements("TraceFieldCmd"))
            {
                transaction.TraceFields.Add(new TraceField() { TraceField_Name = (string)traceField.Attribute("Name"), TraceField_Value = (string)traceField.Attribute("Value") });
            }
            StoreTransaction(transaction);
        }
    }
}
