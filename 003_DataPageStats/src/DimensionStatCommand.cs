/*
 * Serializes dimension commands as one DimensionCmd element per axis, each holding output mode,
 * dimension ID, type, up to three feature IDs, and axis, nominal, measured and tolerance text.
 * WriteCommand first checks for the start and end commands of a dimension block. These produce no
 * output but set or clear three static fields holding the block's ID, output mode and first
 * reference feature. Commands between them fall back on those fields when their own values are
 * empty, so a block's start command must be processed before its members. The per-value writers
 * are virtual so subclasses can replace single attributes.
 */
using System;
using System.Linq;

namespace DataPageStats
{
    class DimensionStatCommand : StatCommand
    {
        /// <summary>
        /// Static, so values saved from a block's start command reach the separate instances
        /// created for each later command, and stay until an end command clears them.
        /// </summary>
        private static string _lastDimensionID;
        private static string _lastReferenceFeature1;
        private static string _lastOutputMode;

        public DimensionStatCommand(PCDMISAutomation p_PCDMIS, int i_nCommandIndex, int i_nCommandCount)
            : base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }
        public override void WriteCommandStart(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteStartElement("DimensionCmd");
        }
        public override void WriteCommandEnd(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteEndElement();
        }
        /// <summary>
        /// Replaces the base single-element write with a per-axis loop that calls the
        /// three-argument WriteCommandData overload, not the base two-argument one.
        /// </summary>
        public override void WriteCommand(object Command, XMLDataBaseFile DBFile)
        {
            if (HandleStartDimensionBlockCommand(Command))
                return;

            if (HandleEndDimensionBlockCommand(Command))
                return;

            // Some commands have multiple axis all encapsulated in the same command
            int iAxisCount = PCDMIS.GetCommandDataTypeCount(Command, DataTypes.AXIS);
            // A command reporting zero axes writes nothing. One reporting three axes yields three
            // DimensionCmd elements built with index 0, 1 and 2.
            for (int i = 0; i < iAxisCount; i++)
            {
                WriteCommandStart(Command, DBFile);
                WriteCommandData(Command, DBFile, i);
                WriteCommandEnd(Command, DBFile);
            }
        }
        protected virtual void WriteCommandData(object Command, XMLDataBaseFile DBFile, int index)
        {
            // OutputMode is written unconditionally and first, before the dimension ID and the
            // other attributes.
            WriteOutputMode(DBFile, Command, index);

            object DimensionCmd = PCDMIS.GetProperty(Command, "DimensionCommand");

             WriteDimensionId(Command, DBFile);

            string ObjectType = PCDMIS.GetProperty(Command, "Type").ToString();
            DBFile.WriteAttributeString("Type", ObjectType);

            WriteFeatureId(DBFile, DimensionCmd);
            WriteSecondFeatureID(DBFile, DimensionCmd);
            WriteThirdFeatureID(DBFile, DimensionCmd);


            WriteAxisData(Command, DimensionCmd, DBFile, index);
            WriteNominalData(Command, DimensionCmd, DBFile, index);
            WriteMeasuredData(Command, DimensionCmd, DBFile, index);
            WritePlusTolData(Command, DimensionCmd, DBFile, index);
            WriteMinusTolData(Command, DimensionCmd, DBFile, index);
        }

        protected virtual void WriteAxisData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {                        
            DBFile.WriteAttributeString("Axis", PCDMIS.GetCommandText(Command, DataTypes.AXIS, index));
        }
        protected virtual void WriteNominalData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {            
            WriteDataItem(Command, DBFile, "Nominal", DataTypes.NOMINAL, index);
        }
        protected virtual void WriteMeasuredData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {            
            WriteDataItem(Command, DBFile, "Measured", DataTypes.DIM_MEASURED, index);
        }
        protected virtual void WritePlusTolData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {            
            WriteDataItem(Command, DBFile, "PlusTol", DataTypes.F_PLUS_TOL, index);
        }
        protected virtual void WriteMinusTolData(object Command, object DimensionCmd, XMLDataBaseFile DBFile, int index)
        {            
            WriteDataItem(Command, DBFile, "MinusTol", DataTypes.F_MINUS_TOL, index);
        }
        /// <summary>
        /// Shared by the default value writers and subclasses: the text for the given data type and
        /// axis index becomes the attribute, and the attribute is left out when the text is empty.
        /// </summary>
        protected void WriteDataItem(object Command, XMLDataBaseFile DBFile, string Attribute, DataTypes DataType, int index)
        {
            string Text = PCDMIS.GetCommandText(Command, DataType, index);
            if ( ! string.IsNullOrEmpty(Text))
                DBFile.WriteAttributeString(Attribute, Text);
        }
        private void WriteOutputMode(XMLDataBaseFile DBFile, object Command, int index)
        {

            string OutputMode = PCDMIS.GetCommandText(Command, DataTypes.OUTPUT_TYPE, index);
            // Empty text falls back to the mode saved from the latest block start command, which
            // is null before any block starts and after one ends.
            if (string.IsNullOrEmpty(OutputMode))
                OutputMode = _lastOutputMode;

            DBFile.WriteAttributeString("OutputMode", OutputMode);
        }

        private void WriteFeatureId(XMLDataBaseFile DBFile, object DimensionCmd)
        {
            string ID = PCDMIS.GetProperty(DimensionCmd, "Feat1").ToString();
            // Same fallback to the block's saved first reference feature; the attribute is dropped
            // if both are empty.
            if (string.IsNullOrEmpty(ID))
                ID = _lastReferenceFeature1;
            if (! string.IsNullOrEmpty(ID))
                DBFile.WriteAttributeString("FeatureID", ID);
        }

        private void WriteSecondFeatureID(XMLDataBaseFile DBFile, object DimensionCmd)
        {
            // The second feature is looked up only when the parent command is a 2D or 3D angle or
            // distance; other parents get no FeatureID2.
            object ParentCmdID = PCDMIS.GetProperty(DimensionCmd, "Parent");
            CommandTypes CmdType = (CommandTypes)PCDMIS.GetProperty(ParentCmdID, "Type");
            switch ( (CommandTypes)CmdType )
            {
                // This is only valid for Distance and Angle commands
                case CommandTypes.DIMENSION_2D_ANGLE:
                case CommandTypes.DIMENSION_3D_ANGLE:
                case CommandTypes.DIMENSION_2D_DISTANCE:
                case CommandTypes.DIMENSION_3D_DISTANCE:
                    string ID2 = PCDMIS.GetProperty(DimensionCmd, "Feat2").ToString();
                    // When Feat2 is empty, the parent's reference ID text at index 2 is used
                    // instead.
                    if ( string.IsNullOrEmpty(ID2) )
                        ID2 = PCDMIS.GetCommandText(ParentCmdID, DataTypes.REF_ID, 2).ToString();
                    if ( ! string.IsNullOrEmpty(ID2))
                        DBFile.WriteAttributeString("FeatureID2", ID2);
                    break;
            }
        }

        private void WriteThirdFeatureID( XMLDataBaseFile DBFile, object DimensionCmd )
        {
            object ParentCmdID = PCDMIS.GetProperty(DimensionCmd, "Parent");
            // Read for every dimension type from the parent's reference ID at index 3, and written
            // only when non-empty.
            string ID3 = PCDMIS.GetCommandText(ParentCmdID, DataTypes.REF_ID, 3).ToString();
            if ( ! string.IsNullOrEmpty(ID3))
                DBFile.WriteAttributeString("FeatureID3", ID3);
        }
        private void WriteDimensionId(object Command, XMLDataBaseFile DBFile)
        {
            string DimensionID = GetLoopedID(Command, "ID");

            // An empty ID takes the saved block ID. Because GetLoopedID suffixes only non-empty
            // IDs, the repeat-loop suffix is appended here instead. Example: saved ID LOC1, count
            // 3, index 2 gives LOC1[2].
            if (string.IsNullOrEmpty(DimensionID))
            {
                DimensionID = _lastDimensionID;
                if (m_nCommandCount > 1)
                    DimensionID = DimensionID + "[" + m_nCommandIndex + "]";
            }
                
            System.Console.WriteLine("Writing Data for Dimension " + DimensionID);
            DBFile.WriteAttributeString("DimensionID", DimensionID);
        }

        private bool HandleStartDimensionBlockCommand(object Command)
        {
            // The commands inside a dimension block carry no dimension ID, so it is taken from the start command.
            CommandTypes CommandType = (CommandTypes)PCDMIS.GetProperty(Command, "Type");
            // Returning true makes WriteCommand emit no element for start commands. The ID is
            // saved raw without a loop suffix, and the output mode is read at axis index 0.
            if (CommandType == CommandTypes.DIMENSION_TRUE_START_POSITION ||
                CommandType == CommandTypes.DIMENSION_START_LOCATION)
            {
                _lastDimensionID = PCDMIS.GetProperty(Command, "ID").ToString();
                _lastOutputMode = PCDMIS.GetCommandText(Command, DataTypes.OUTPUT_TYPE, 0);
                object DimensionCommandID = PCDMIS.GetProperty(Command, "DimensionCommand");
                _lastReferenceFeature1 = PCDMIS.GetProperty(DimensionCommandID, "Feat1").ToString();
                return true;
            }
            else
                return false;
        }

        private bool HandleEndDimensionBlockCommand(object Command)
        {
            CommandTypes CommandType = (CommandTypes)PCDMIS.GetProperty(Command, "Type");
            if (CommandType == CommandTypes.DIMENSION_TRUE_END_POSITION ||
                CommandType == CommandTypes.DIMENSION_END_LOCATION)
            {
                // Clearing all three stops later dimensions outside the block from inheriting its
                // values.
                _lastDimensionID = null;
                _lastOutputMode = null;
                _lastReferenceFeature1 = null;
                return true;
            }
            else
                return false;
        }
    }
}
