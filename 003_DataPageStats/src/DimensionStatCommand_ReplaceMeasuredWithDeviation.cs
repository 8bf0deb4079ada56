/*
 * Selected for the true-position D1 and diameter dimensions. It keeps every base attribute but
 * fills Measured with the command's deviation text, which is still left out when empty.
 */
namespace DataPageStats
{
    class DimensionStatCommand_ReplaceMeasuredWithDeviation : DimensionStatCommand
    {
        public DimensionStatCommand_ReplaceMeasuredWithDeviation(PCDMISAutomation p_PCDMIS,
            int i_nCommandIndex, int i_nCommandCount)
            : base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }
        // Use the Deviation instead of the Actual value
        protected override void WriteMeasuredData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {            
            WriteDataItem(Command, DBFile, "Measured", DataTypes.DIM_DEVIATION, index);
        }
    }
}
