/*
 * Extends dimension serialization for surface and line profiles by appending Max and Min
 * attributes, read from the nested dimension object, after all base attributes. Every axis element
 * of a command receives the same two values.
 */
namespace DataPageStats
{
    class DimensionStatCommand_Profile : DimensionStatCommand
    {
        public DimensionStatCommand_Profile(PCDMISAutomation p_PCDMIS,
            int i_nCommandIndex, int i_nCommandCount)
            : base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }

        protected override void WriteCommandData(object Command, XMLDataBaseFile DBFile, int index)
        {
            base.WriteCommandData(Command, DBFile, index);

            object DimensionCmd = PCDMIS.GetProperty(Command, "DimensionCommand");
            DBFile.WriteAttributeString("Max", PCDMIS.GetProperty(DimensionCmd, "Max").ToString());
            DBFile.WriteAttributeString("Min", PCDMIS.GetProperty(DimensionCmd, "Min").ToString());
        }
    }
}
