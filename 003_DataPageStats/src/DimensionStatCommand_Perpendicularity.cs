/*
 * Adapts dimension serialization for perpendicularity, where the second axis element is built from
 * properties of the dimension object rather than from command text. Index 0 defers to the base
 * writers. Index 1 writes axis M plus the Nominal, Measured, Plus and Minus properties. Any higher
 * index gets none of these attributes.
 */
namespace DataPageStats
{
    class DimensionStatCommand_Perpendicularity : DimensionStatCommand
    {
        public DimensionStatCommand_Perpendicularity(PCDMISAutomation p_PCDMIS,
            int i_nCommandIndex, int i_nCommandCount)
            : base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }

        protected override void WriteAxisData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {
            // The number of indexes comes from the axis count in the base WriteCommand; this class
            // does not change it.
            if (index == 0)
                base.WriteAxisData(Command, DimensionCmd, DBFile, index);
            else if( index == 1 )
                DBFile.WriteAttributeString("Axis", "M");
        }

        protected override void WriteNominalData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {
            // Unlike WriteDataItem, the index 1 branches write the property text even when it is
            // empty.
            if (index == 0)
                base.WriteNominalData(Command, DimensionCmd, DBFile, index);
            else if( index == 1 )
                DBFile.WriteAttributeString("Nominal", PCDMIS.GetProperty(DimensionCmd, "Nominal").ToString());
        }

        protected override void WriteMeasuredData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {
            if (index == 0)
                base.WriteMeasuredData(Command, DimensionCmd, DBFile, index);
            else if( index == 1 )
                DBFile.WriteAttributeString("Measured", PCDMIS.GetProperty(DimensionCmd, "Measured").ToString());
        }

        /// <summary>
        /// The tolerance properties are named Plus and Minus but written as PlusTol and MinusTol,
        /// matching the base attribute names.
        /// </summary>
        protected override void WritePlusTolData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {
            if (index == 0)
                base.WritePlusTolData(Command, DimensionCmd, DBFile, index);
            else if( index == 1 )
                DBFile.WriteAttributeString("PlusTol", PCDMIS.GetProperty(DimensionCmd, "Plus").ToString());
        }

        protected override void WriteMinusTolData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {
            if (index == 0)
                base.WriteMinusTolData(Command, DimensionCmd, DBFile, index);
            else if( index == 1 )
                DBFile.WriteAttributeString("MinusTol", PCDMIS.GetProperty(DimensionCmd, "Minus").ToString());
        }
    }
}
