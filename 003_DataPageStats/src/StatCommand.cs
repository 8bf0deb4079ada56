/*
 * Base class and factory for turning measurement-program commands into XML elements.
 * CreateStatCommand maps a numeric command type to a subclass and passes along the repeat-loop
 * index and count, which GetLoopedID later uses to keep IDs distinct per pass. WriteCommand is a
 * template that calls WriteCommandStart, WriteCommandData and WriteCommandEnd in order. The base
 * hooks do nothing, so each subclass supplies the element name, attributes and closing. All
 * automation access goes through the PCDMIS field set by the constructor.
 */
namespace DataPageStats
{
    class StatCommand
    {
        protected PCDMISAutomation PCDMIS;
        /// <summary>
        /// The initializers are overwritten by the constructor, so these hold whatever index and
        /// count the caller passed.
        /// </summary>
        protected int m_nCommandIndex = 1;  // REPEAT LOOP
        protected int m_nCommandCount = 1;  // REPEAT LOOP

        public StatCommand(PCDMISAutomation p_PCDMIS, int i_nCommandIndex, int i_nCommandCount)
        {
            PCDMIS = p_PCDMIS;
            m_nCommandIndex = i_nCommandIndex;
            m_nCommandCount = i_nCommandCount;
        }

        /// <summary>
        /// Reads the named property as text and, in a repeat loop with more than one pass, appends
        /// the pass index in brackets. Example: ID CIR1, count 4, index 2 gives CIR1[2]. With count
        /// 1 or an empty ID, the text is returned unchanged.
        /// </summary>
        protected string GetLoopedID(object Command, string Property)
        {
            string ID = PCDMIS.GetProperty(Command, Property).ToString();

            // Handle REPEAT LOOPs
            if (m_nCommandCount > 1 && ID.Length > 0)
                ID = ID + "[" + m_nCommandIndex + "]";

            return ID;
        }

        /// <summary>
        /// Returns null when the type matches no case and the command has no feature data, so
        /// callers must expect null. The cast to CommandTypes only relabels the integer, and values
        /// with no named member fall to the default branch.
        /// </summary>
        public static StatCommand CreateStatCommand(PCDMISAutomation PCDMIS, object Command, int CommandType, int i_nCommandIndex, int i_nCommandCount)
        {
            CommandTypes TypeOfCmd = (CommandTypes)CommandType;

            StatCommand StatCmd = null;

            switch (TypeOfCmd)
            {
                case CommandTypes.START_ALIGN:
                case CommandTypes.RECALL_ALIGN:
                    StatCmd = new AlignmentStatCommand(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;

                case CommandTypes.FEATURE_CONTROL_FRAME:
                    StatCmd = new FeatureControlFrameStatCommand(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;

                case CommandTypes.SET_COMMENT:
                    StatCmd = new CommentStatCommand(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;

                case CommandTypes.TRACEFIELD:
                    StatCmd = new TraceFieldStatCommand(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;


                // Block start and end commands, both the location and true-position kinds, go to
                // DimensionStatCommand, since only its WriteCommand saves and clears the block
                // state they carry.
                case CommandTypes.DIMENSION_START_LOCATION:
                case CommandTypes.DIMENSION_END_LOCATION:
                case CommandTypes.DIMENSION_X_LOCATION:
                case CommandTypes.DIMENSION_Y_LOCATION:
                case CommandTypes.DIMENSION_Z_LOCATION:
                case CommandTypes.DIMENSION_D_LOCATION:
                case CommandTypes.DIMENSION_R_LOCATION:
                case CommandTypes.DIMENSION_A_LOCATION:
                case CommandTypes.DIMENSION_T_LOCATION:
                case CommandTypes.DIMENSION_PR_LOCATION:
                case CommandTypes.DIMENSION_PA_LOCATION:

                case CommandTypes.DIMENSION_V_LOCATION:
                case CommandTypes.DIMENSION_L_LOCATION:
                case CommandTypes.DIMENSION_PD_LOCATION:
                case CommandTypes.DIMENSION_RT_LOCATION:
                case CommandTypes.DIMENSION_S_LOCATION:
                case CommandTypes.DIMENSION_RS_LOCATION:
                case CommandTypes.DIMENSION_STRAIGHTNESS:
                case CommandTypes.DIMENSION_CIRCULARITY:
                case CommandTypes.DIMENSION_FLATNESS:
                case CommandTypes.DIMENSION_PARALLELISM:
                case CommandTypes.DIMENSION_3D_DISTANCE:
                case CommandTypes.DIMENSION_2D_DISTANCE:
                case CommandTypes.DIMENSION_3D_ANGLE:
                case CommandTypes.DIMENSION_2D_ANGLE:
                case CommandTypes.DIMENSION_TOTAL_RUNOUT:
                case CommandTypes.DIMENSION_CONCENTRICITY:
                case CommandTypes.DIMENSION_ANGULARITY:
                case CommandTypes.DIMENSION_H_LOCATION:


                case CommandTypes.DIMENSION_KEYIN:
                case CommandTypes.DIMENSION_COAXIALITY:
                case CommandTypes.DIMENSION_SYMMETRY:
                case CommandTypes.DIMENSION_CYLINDRICITY:
                case CommandTypes.DIMENSION_CIRCULAR_RUNOUT:
                case CommandTypes.DIMENSION_TRUE_START_POSITION:
                case CommandTypes.DIMENSION_TRUE_END_POSITION:
                case CommandTypes.DIMENSION_TRUE_X_LOCATION:
                case CommandTypes.DIMENSION_TRUE_Y_LOCATION:
                case CommandTypes.DIMENSION_TRUE_Z_LOCATION:
                case CommandTypes.DIMENSION_TRUE_DD_LOCATION:
                case CommandTypes.DIMENSION_TRUE_DF_LOCATION:
                case CommandTypes.DIMENSION_TRUE_PR_LOCATION:
                case CommandTypes.DIMENSION_TRUE_PA_LOCATION:
                case CommandTypes.DIMENSION_TRUE_LD_LOCATION:
                case CommandTypes.DIMENSION_TRUE_WD_LOCATION:
                case CommandTypes.DIMENSION_TRUE_LF_LOCATION:
                case CommandTypes.DIMENSION_TRUE_WF_LOCATION:
                case CommandTypes.DIMENSION_TRUE_D2_LOCATION:
                case CommandTypes.DIMENSION_TRUE_D3_LOCATION:
                case CommandTypes.DIMENSION_TRUE_FLATNESS_LOCATION:
                case CommandTypes.DIMENSION_TRUE_ROUNDNESS_LOCATION:
                case CommandTypes.DIMENSION_TRUE_STRAIGHTNESS_LOCATION:
                    // Use it like an ordinary dimension.
                    StatCmd = new DimensionStatCommand(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;
                // These two types use the subclass that puts deviation text in the Measured
                // attribute.
                case CommandTypes.DIMENSION_TRUE_D1_LOCATION:
                case CommandTypes.DIMENSION_TRUE_DIAM_LOCATION:
                    StatCmd = new DimensionStatCommand_ReplaceMeasuredWithDeviation(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;
                // Perpendicularity gets its own handling of the second axis index.
                case CommandTypes.DIMENSION_PERPENDICULARITY:
                    StatCmd = new DimensionStatCommand_Perpendicularity(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;
                case CommandTypes.DIMENSION_PROFILE_SURFACE:
                case CommandTypes.DIMENSION_PROFILE_LINE:
                    StatCmd = new DimensionStatCommand_Profile(PCDMIS, i_nCommandIndex, i_nCommandCount);
                    break;
                default:
                    // Check if it is feature command.  If so create a feature command
                    int HasFeatureData = (int)PCDMIS.GetProperty(Command, "Feature");
                    if (HasFeatureData != 0)
                        StatCmd = new FeatureStatCommand(PCDMIS, i_nCommandIndex, i_nCommandCount);

                    break;

            }

            return StatCmd;
        }

        /// <summary>
        /// Subclasses that write several elements per command, such as DimensionStatCommand,
        /// override this rather than the three hooks.
        /// </summary>
        public virtual void WriteCommand(object Command, XMLDataBaseFile DBFile)
        {
            WriteCommandStart(Command, DBFile);
            WriteCommandData(Command, DBFile);
            WriteCommandEnd(Command, DBFile);
        }

        /// <summary>
        /// The empty hooks let a subclass override only the steps it needs.
        /// </summary>
        public virtual void WriteCommandStart(object Command, XMLDataBaseFile DBFile)
        {
        }

        public virtual void WriteCommandData(object Command, XMLDataBaseFile DBFile)
        {
        }

        public virtual void WriteCommandEnd(object Command, XMLDataBaseFile DBFile)
        {
        }
    }
}
