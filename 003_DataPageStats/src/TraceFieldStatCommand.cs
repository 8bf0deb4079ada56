/*
 * Writes a TraceFieldCmd element for a trace field command, with a Name taken from the base
 * GetLoopedID helper and the Value property of the nested trace field object.
 */
using System;

namespace DataPageStats
{
    class TraceFieldStatCommand : StatCommand
    {
        public TraceFieldStatCommand(PCDMISAutomation p_PCDMIS, int i_nCommandIndex, int i_nCommandCount)
            : base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }

        public override void WriteCommandStart(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteStartElement("TraceFieldCmd");
        }

        public override void WriteCommandEnd(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteEndElement();
        }

        public override void WriteCommandData(object Command, XMLDataBaseFile DBFile)
        {
            Console.WriteLine("Writing out Tracefield Data");
            object MeasuredValue = PCDMIS.GetProperty(Command, "TraceFieldCommand");
            DBFile.WriteAttributeString("Name", GetLoopedID(MeasuredValue, "Name"));
            // ToString throws if the Value property is null.
            DBFile.WriteAttributeString("Value", PCDMIS.GetProperty(MeasuredValue, "Value").ToString());
        }
    }
}
