/*
 * Writes one feature control frame command's results to the XML file as DimensionCmd elements: one
 * per row of the summary group, then one per row of each of the three frame lines, then one
 * DimensionCmdDataShift element per datum reference frame segment. WriteCommand must run Init
 * first, because every later helper reads the command, the output file and the command ID that
 * Init caches. Each row sets m_OneBasedIndex before any value is read, so all lookups in a row use
 * the same index. Row IDs are built from the cached ID plus loop and repeat suffixes, and the
 * repeats are tracked in m_HandledCombinations for the life of the instance.
 */
using System;
using System.Linq;


namespace DataPageStats
{
    class FeatureControlFrameStatCommand : StatCommand
    {
        private object m_Command;
        private XMLDataBaseFile m_DBFile;
        private int m_OneBasedIndex;
        /// <summary>
        /// Holds the feature name from the previous row, which is reused when a row's own name is
        /// blank; it starts empty, so a blank first row gets an empty FeatureID.
        /// </summary>
        private string m_sLastFeatName = "";
        private string m_DimId;
        /// <summary>
        /// Comma-terminated record of every ID+feature+axis key already issued, searched by
        /// substring to number repeated keys.
        /// </summary>
        private string m_HandledCombinations = "";

        public FeatureControlFrameStatCommand(PCDMISAutomation p_PCDMIS, int i_nCommandIndex, int i_nCommandCount)
            : base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }

        public override void WriteCommand(object Command, XMLDataBaseFile DBFile)
        {
            Init(Command, DBFile);

            // The summary position is written first, followed by the output results
            // for the first three lines in the FCF and the datum shift information.

            System.Console.WriteLine("Writing out Feature control Frame Summary Data");
            OutputDataGroup( DataTypes.SUMMARY_FEAT, DataTypes.SUMMARY_AXIS, DataTypes.SUMMARY_NOMINAL, 
                             DataTypes.SUMMARY_MEAS, DataTypes.SUMMARY_PLUSTOL, DataTypes.SUMMARY_MINUSTOL,
                             DataTypes.SUMMARY_BONUS, DataTypes.SUMMARY_MAX, DataTypes.SUMMARY_MIN, "U");

            System.Console.WriteLine("Writing out Feature control Frame Line1 Data");
            OutputDataGroup( DataTypes.LINE1_FEATNAME, DataTypes.NONE, DataTypes.LINE1_NOMINAL,
                             DataTypes.LINE1_MEAS, DataTypes.LINE1_PLUSTOL, DataTypes.LINE1_MINUSTOL,
                             DataTypes.LINE1_BONUS, DataTypes.LINE1_MAX, DataTypes.LINE1_MIN, "D");

            System.Console.WriteLine("Writing out Feature control Frame Line2 Data");
            OutputDataGroup(DataTypes.LINE2_FEATNAME, DataTypes.LINE2_AXIS, DataTypes.LINE2_NOMINAL,
                             DataTypes.LINE2_MEAS, DataTypes.LINE2_PLUSTOL, DataTypes.LINE2_MINUSTOL,
                             DataTypes.LINE2_BONUS, DataTypes.LINE2_MAX, DataTypes.LINE2_MIN, "M");

            System.Console.WriteLine("Writing out Feature control Frame Line3 Data");
            OutputDataGroup( DataTypes.LINE3_FEATNAME, DataTypes.LINE2_AXIS, DataTypes.LINE3_NOMINAL,
                             DataTypes.LINE3_MEAS, DataTypes.LINE3_PLUSTOL, DataTypes.LINE3_MINUSTOL,
                             DataTypes.LINE3_BONUS, DataTypes.LINE3_MAX, DataTypes.LINE3_MIN, "M");

            System.Console.WriteLine("Writing out Data Shift Information");
            OutputDataShift();
        }

        private void Init(object Command, XMLDataBaseFile DBFile)
        {
            m_DBFile = DBFile;
            m_Command = Command;
            // Index 0 reads the command-level ID rather than a row value; it is the base for every
            // DimensionID written below.
            m_DimId = PCDMIS.GetCommandText(m_Command, DataTypes.ID, 0);
        }

        private void OutputDataGroup( DataTypes FeatName,  DataTypes Axis,  DataTypes Nominal,
                                      DataTypes Measured,  DataTypes PlusTol,  DataTypes MinusTol,
                                      DataTypes Bonus, DataTypes max, DataTypes min,
                                      string sDefaultAxisLetter )
        {
            // The row count for a group comes from how many feature-name entries the command
            // reports; a count of zero means the group writes nothing.
            int nCommandCount = PCDMIS.GetCommandDataTypeCount(m_Command, FeatName);
            for (int i = 0; i < nCommandCount; i++)
            {
                OutputDataItem( i, FeatName, Axis, Nominal, Measured, PlusTol, MinusTol,
                                Bonus, max, min, sDefaultAxisLetter );
            }
           
        }

        private void OutputDataItem( int nIndex, DataTypes Feature, DataTypes Axis, DataTypes Nominal,
                                     DataTypes Meas, DataTypes PlusTol, DataTypes MinusTol,
                                     DataTypes Bonus, DataTypes max, DataTypes min, string sDefaultAxisLetter)
        {
            // Row indexes passed to the command are one-based, so loop counter 0 reads row 1.
            m_OneBasedIndex = nIndex + 1;

            m_DBFile.WriteStartElement("DimensionCmd");

            WriteIndexedDataItem("OutputMode", DataTypes.OUTPUT_TYPE);

            // Writes the identifying attributes (DimensionID, Type, GDT_SYMBOL, FeatureID, Axis)
            // before the numeric values of the row.
            HandleDimensionAxisFeatureCombo( Feature, Axis, sDefaultAxisLetter);

            WriteIndexedDataItem("Nominal", Nominal);
            WriteIndexedDataItem("Measured", Meas);
            WriteIndexedDataItem("PlusTol", PlusTol);
            WriteIndexedDataItem("MinusTol", MinusTol);
            WriteIndexedDataItem("Bonus", Bonus);
            WriteIndexedDataItem("Max", max);
            WriteIndexedDataItem("Min", min);

            m_DBFile.WriteEndElement();
        }

        private void OutputDataShift()
        {
            // Shift rows are counted by segment names, and each one becomes its own
            // DimensionCmdDataShift element.
            int nCommandCount = PCDMIS.GetCommandDataTypeCount(m_Command, DataTypes.DRF_SEGNAME);
            for (int i = 0; i < nCommandCount; i++)
            {
                OutputDataShiftItem(i);
            }
        }

        private void OutputDataShiftItem(int i_nIndex)
        {
            m_OneBasedIndex = i_nIndex + 1;

            m_DBFile.WriteStartElement("DimensionCmdDataShift");

            WriteIndexedDataItem("OutputMode", DataTypes.OUTPUT_TYPE);

            WriteIndexedDataItem("SegName", DataTypes.DRF_SEGNAME);
            WriteIndexedDataItem("ShiftX", DataTypes.DRF_SHIFTX);
            WriteIndexedDataItem("ShiftY", DataTypes.DRF_SHIFTY);
            WriteIndexedDataItem("ShiftZ", DataTypes.DRF_SHIFTZ);
            WriteIndexedDataItem("RotateX", DataTypes.DRF_ROTATIONX);
            WriteIndexedDataItem("RotateY", DataTypes.DRF_ROTATIONY);
            WriteIndexedDataItem("RotateZ", DataTypes.DRF_ROTATIONZ);

            m_DBFile.WriteEndElement();
        }


        private void HandleDimensionAxisFeatureCombo( DataTypes Feature, DataTypes Axis, string sDefaultAxisLetter)
        {

            string sFeatureName = "";
            string sAxisLetter = "";

            GetFeatNameAndAxisLetter( Feature, Axis, sDefaultAxisLetter, ref sFeatureName, ref sAxisLetter);
            // Must run after the name and axis are resolved, because the repeat suffix depends on
            // both of them.
            string DimensionID = GetDimensionID(sFeatureName, sAxisLetter);

            m_DBFile.WriteAttributeString("DimensionID", DimensionID);

            string type = PCDMIS.GetProperty(m_Command, "Type").ToString();
            m_DBFile.WriteAttributeString("Type", type);

            // Also need to write out the property GDT_SYMBOL.
            string gdt_symbol = PCDMIS.GetCommandText(m_Command, DataTypes.GDT_SYMBOL, 0);
            m_DBFile.WriteAttributeString("GDT_SYMBOL", gdt_symbol);

            m_DBFile.WriteAttributeString("FeatureID", sFeatureName);

            // Remembered so that a following row with a blank name inherits this one.
            m_sLastFeatName = sFeatureName;

            m_DBFile.WriteAttributeString("Axis", sAxisLetter);
        }

        private void GetFeatNameAndAxisLetter(DataTypes FeatName, DataTypes Axis, 
            string sDefaultAxisLetter, ref string FeatureName, ref string AxisLetter)
        {

            // The raw name may carry colon-separated prefixes, which ParseEncodedNameAndAxis
            // strips below.
            FeatureName = PCDMIS.GetCommandText(m_Command, FeatName, m_OneBasedIndex );

            // Groups passed DataTypes.NONE have no axis field, so their axis comes only from the
            // encoded name or the group default.
            if (Axis != DataTypes.NONE)
            {
               AxisLetter = PCDMIS.GetCommandText(m_Command, Axis, m_OneBasedIndex );
            }

            ParseEncodedNameAndAxis( ref FeatureName, ref AxisLetter, sDefaultAxisLetter);

            FeatureName = FeatureName.Trim();

            // A name that is blank after trimming means the row continues the previous feature.
            if (FeatureName.Length == 0)
            {
                FeatureName = m_sLastFeatName;
            }
        }

         /// <summary>
         /// Example: "P:X:CIR1" gives the name CIR1 and takes X as the axis only if no axis was
         /// read; "P:CIR1" gives CIR1; "CIR1" and any other token count leave the name unchanged.
         /// Any axis still empty afterwards takes the group default.
         /// </summary>
         private static void ParseEncodedNameAndAxis(ref string sFeatNameData, ref string sAxisName, string DefaultAxisLetter)
        {
            string[] tokens = sFeatNameData.Split(':');

            if ( tokens.Length == 3 )
            {
                sFeatNameData = tokens[2];
                if (sAxisName.Length == 0)
                    sAxisName = tokens[1];
            }
            else if (tokens.Length == 2)
            {
                sFeatNameData = tokens[1];

            }

            if (sAxisName.Length == 0)
            {
                sAxisName = DefaultAxisLetter;
            }
        }


        /// <summary>
        /// Omits the attribute entirely when the command returns null or empty text, so absent
        /// fields produce no empty attributes.
        /// </summary>
        private void WriteIndexedDataItem(string Attribute, DataTypes DataType)
        {
            string Value = PCDMIS.GetCommandText(m_Command, DataType, m_OneBasedIndex);
            if (!string.IsNullOrEmpty(Value))
            {
                m_DBFile.WriteAttributeString(Attribute, Value);
            }
        }

        /// <summary>
        /// Example: ID D5 in loop pass 2 of 3, on the second use of the same feature and axis,
        /// gives D5[2](2); the first use of a key in an unlooped command gives plain D5.
        /// </summary>
        private string GetDimensionID(string FeatureName, string AxisName)
        {
            string sDimId = m_DimId;

            // if it's looped, there could be multiples of this
            // dimension ID in the report, so we'll add a unique count from the looped number.
            // so it becomes ID+"[looped number]"
            if ( m_nCommandCount > 1)
            {
                sDimId = sDimId + "[" + m_nCommandIndex + "]";
            }

            // if for some reason there is a combination of dimensionID, name and axis
            // that already exists, we are going to add an incremental count to the end
            // so it becomes dimensionID(2) and then dimensionID(3), etc.
            int ncombination = CheckForUsedCombinationOfDimensionIdFeatureIdAndAxis(FeatureName, AxisName);
            if (ncombination > 1)
            {
                sDimId = sDimId + "(" + ncombination.ToString() + ")";
            }

            return sDimId;
        }

        /// <summary>
        /// Returns 1 on the first use of a key and n on the nth use. Trace with key K: the first
        /// call finds nothing, appends K and returns 1; the second finds K, appends K again, tries
        /// K2, misses, appends K2 and returns 2; the third finds K and K2, then appends K3 and
        /// returns 3.
        /// </summary>
        private int CheckForUsedCombinationOfDimensionIdFeatureIdAndAxis(string FeatureName, string AxisName)
        {
            int nIteration = 1;
            string sTestLocation = m_DimId + FeatureName + AxisName + ",";
            int nIndex = m_HandledCombinations.IndexOf(sTestLocation);
            while ( nIndex != -1 )
            {
                m_HandledCombinations += sTestLocation;
                nIteration++;
                sTestLocation = m_DimId + FeatureName + AxisName + nIteration.ToString() + ",";
                nIndex = m_HandledCombinations.IndexOf(sTestLocation);
            }
            m_HandledCombinations += sTestLocation;
            return nIteration;
        }
    }
}
