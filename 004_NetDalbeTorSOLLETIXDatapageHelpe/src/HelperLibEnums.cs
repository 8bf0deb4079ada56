/*
 * Holds small types shared by the helper library: a changeable record describing a chart type, two
 * fixed bundles of update flags for label and CAD settings, a date/time pattern paired with a
 * sample, and a set of enumerations. The flag bundles are filled once in their constructors and
 * expose only getters. A receiver can therefore read which aspects to refresh but cannot change
 * them. ChartTypeMetadata, by contrast, keeps setters on every property, so its values can be
 * replaced after construction.
 */
using System.Windows;
 
namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{  
    /// <summary>
    /// Describes one chart type: its kind, whether it counts as normal, its host mode, its data
    /// source kind, and whether its display menu item is enabled.
    /// </summary>
    public class ChartTypeMetadata
    {
        /// <summary>
        /// These initial values are always replaced, because the only constructor assigns every
        /// field.
        /// </summary>
        private SPCChartType _chartType = SPCChartType.None;
        private bool _bNormalChartType = true;
        private ChartHostMode _chartHostMode;
        private ChartDataSourceType _chartDataSourceType = ChartDataSourceType.Variable;
        private bool _isEnableChartDisplayMenuItem;

        public ChartTypeMetadata(SPCChartType chartType, bool bNormalChartType, ChartHostMode hostMode, ChartDataSourceType datasourceType,
            bool bHasParameterSetting)
        {
            _chartType = chartType;
            _bNormalChartType = bNormalChartType;
            _chartHostMode = hostMode;
            _chartDataSourceType = datasourceType;
            // The constructor parameter named for parameter settings is what feeds
            // IsEnableChartDisplayMenuItem, so callers pass the menu-enabled flag in that
            // position.
            _isEnableChartDisplayMenuItem = bHasParameterSetting;
        }

        public SPCChartType ChartType
        {
            get
            {
                return _chartType;
            }
            set
            {
                _chartType = value;
            }
        }

        public bool IsNormalChartType
        {
            get
            {
                return _bNormalChartType;
            }
            set
            {
                _bNormalChartType = value;
            }
        }

        public ChartHostMode ChartHostMode
        {
            get
            {
                return _chartHostMode;
            }
            set
            {
                _chartHostMode = value;
            }
        }

        public ChartDataSourceType ChartDataSourceType
        {
            get
            {
                return _chartDataSourceType;
            }
            set
            {
                _chartDataSourceType = value;
            }
        }

        public bool IsEnableChartDisplayMenuItem
        {
            get
            {
                return _isEnableChartDisplayMenuItem;
            }
            set
            {
                _isEnableChartDisplayMenuItem = value;
            }
        }
    }

    /// <summary>
    /// Five independent flags telling a receiver which label parts to update: content, font, colour
    /// ball, layout, or a full regeneration. Nothing here stops several being true at once.
    /// </summary>
    public class LabelSettingParameters
    {
        public bool IsUpdateContent
        {
            get
            {
                return _bUpdateLabelContent;
            }
        }

        public bool IsUpdateFont
        {
            get
            {
                return _bUpdateLabelFont;
            }
        }

        public bool IsUpdateBall
        {
            get
            {
                return _bUpdateColorBall;
            }
        }

        public bool IsUpdateLayout
        {
            get
            {
                return _bUpdateLabelLayout;
            }
        }

        public bool IsRegenerate
        {
            get
            {
                return _bRegenerate;
            }
        }
        /// <summary>
        /// Arguments arrive in the same order as the getters above. A swapped pair of booleans
        /// still compiles, so callers must keep that order.
        /// </summary>
        public LabelSettingParameters(bool bUpdateContent, bool bUpdateFont, bool bUpdateBall, bool bUpdateLayout, bool bRegenerate)
        {
            _bUpdateLabelContent = bUpdateContent;
            _bUpdateLabelFont = bUpdateFont;
            _bUpdateColorBall = bUpdateBall;
            _bUpdateLabelLayout = bUpdateLayout;
            _bRegenerate = bRegenerate;
        }

        private bool _bUpdateLabelContent;
        private bool _bUpdateLabelFont;
        private bool _bUpdateColorBall;
        private bool _bUpdateLabelLayout;
        private bool _bRegenerate;
    }

    /// <summary>
    /// Six independent flags naming which CAD display aspects to update. They are readable only
    /// through the Is... getters and fixed once constructed.
    /// </summary>
    public class CadSettingParameters
    {
        public bool IsUpdateCadColor
        {
            get
            {
                return _bUpdateCadColor;
            }
        }

        public bool IsUpdateCadBackground
        {
            get
            {
                return _bUpdateCadBackground;
            }
        }

        public bool IsUpdateSectionCutColor
        {
            get
            {
                return _bUpdateSectionCutColor;
            }
        }

        public bool IsUpdateSectionCutOnCadColor
        {
            get
            {
                return _bUpdateSectionCutOnCadColor;
            }
        }

        public bool IsUpdateCadViewset
        {
            get
            {
                return _bUpdateCadViewset;
            }
        }

        public bool IsUpdateHightlightColor
        {
            get
            {
                return _bUpdateHightlightColor;
            }
        }

        /// <summary>
        /// As with the label flags, the booleans are positional and unchecked, so argument order
        /// must match the getters exactly.
        /// </summary>
        public CadSettingParameters(bool bUpdateCadColor, bool bUpdateCadBackground, bool bUpdateSectionCutColor, bool bUpdateSectionCutOnCadColor,
            bool bUpdateCadViewset, bool bUpdateHightlightColor)
        {
            _bUpdateCadColor = bUpdateCadColor;
            _bUpdateCadBackground = bUpdateCadBackground;
            _bUpdateSectionCutColor = bUpdateSectionCutColor;
            _bUpdateSectionCutOnCadColor = bUpdateSectionCutOnCadColor;
            _bUpdateCadViewset = bUpdateCadViewset;
            _bUpdateHightlightColor = bUpdateHightlightColor;
        }

        private bool _bUpdateCadColor;
        private bool _bUpdateCadBackground;
        private bool _bUpdateSectionCutColor;
        private bool _bUpdateSectionCutOnCadColor;
        private bool _bUpdateCadViewset;
        private bool _bUpdateHightlightColor;
    }

    public enum DPApplicationType
    {
        DPPlusDeskTop
    }

    public enum SoundsCategory
    {
        CriticalStop,
        Error,
        Minimize,
        NavigationStart,
        Restore,
        Shutdown
    }

    /// <summary>
    /// Default and Customized bracket six members, one for each positive and negative direction of
    /// the X, Y and Z axes.
    /// </summary>
    public enum ShowCadViewMode
    {
        Default,
        XPlus,
        XMinus,
        YPlus,
        YMinus,
        ZPlus,
        ZMinus,
        Customized
    }

    /// <summary>
    /// Eight positions around a rectangle, listed clockwise from the top-left corner, with corners
    /// and edge midpoints alternating. Because values run 0 to 7 in that order, adding 1 modulo 8
    /// steps to the next point clockwise; for example, LeftMiddle (7) wraps to LeftTop (0).
    /// </summary>
    public enum RectPointPos
    {
        LeftTop,
        TopMiddle,
        TopRight,
        RightMiddle,
        RightBottom,
        BottomMiddle,
        LeftBottom,
        LeftMiddle
    }

    /// <summary>
    /// The root element of a serialized file is named after one of these members.
    /// </summary>
    public enum DPFileType
    {
        SavedReport
    }

    /// <summary>
    /// Tells shared serialization code whether it is reading (Load) or writing (Save).
    /// </summary>
    public enum DPSerializeMode
    {
        Load,
        Save
    }

    public enum LabelMirrorModes
    {
    }

    public enum CADMirrorModes
    {
    }

    public enum SPCChartType
    {
        None
    }

    public enum ChartHostMode
    {
        Data
    }

    /// <summary>
    /// Variable is the first member, value 0, so it is also what an unassigned field of this type
    /// holds.
    /// </summary>
    public enum ChartDataSourceType
    {
        Variable,
        FeatureOrDimension,
        Both
    }

    public enum INDChartType
    {
        XMR_2
    }

    public enum SUBChartType
    {
        XBarR
    }

    public enum Units
    {
        Inch
    }

    public enum TextReportTypes
    {
        XBarRReport
    }

    public enum ExcelSaveAsTypes
    {
    }

    public enum SPCParamClassTypes
    {
        ParameterGroup
    }

    /// <summary>
    /// One offered date or time pattern with a sample of what it shows.
    /// </summary>
    public class DateTimeDisplayFormatEnum
    {
        /// <summary>
        /// Both strings are stored exactly as given, and nothing checks that Sample matches Format.
        /// </summary>
        public DateTimeDisplayFormatEnum(string format, string sample)
        {
            Format = format;
            Sample = sample;
        }

        /// <summary>
        /// The setters are private, so an instance cannot change after construction.
        /// </summary>
        public string Format { get; private set; }

        public string Sample { get; private set; }
    }
}
