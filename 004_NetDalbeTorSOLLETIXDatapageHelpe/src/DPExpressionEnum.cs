/*
 * Defines the vocabulary of datapage expressions: report field tokens starting with "=", function
 * tokens ending in "()", and bare parameter names grouped by kind, all as constants plus static
 * lists that fill themselves on first read. The parsing helpers take an expression shaped like
 * "=Func(args):ref" apart into a ref name, a function name with its arguments collapsed to "()",
 * and up to three parameters, so the name can be compared with the function constants.
 * mappingExpressCategory joins the lists into a token-to-category lookup. Chart tokens come from
 * DPApplication.ChartTypeList, so that list must be loaded before the first read of any
 * chart-dependent member. Every list is one shared mutable instance handed to all callers.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 表达式索引
/// </summary>

#endregion

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// A plain class rather than an enum: all its members are constants or static lists and
    /// helpers, so an instance carries nothing.
    /// </summary>
    public class DPExpressionEnum
    {
        #region Common

        /// <summary>
        /// Report-level tokens all begin with "=", which sets them apart from bare parameter names
        /// such as "Cpk"; the Expressions list collects these eleven.
        /// </summary>
        public const string PartName = "=PartName";
        public const string Operator = "=Operator";
        public const string Date = "=Date";
        public const string Page = "=Page";
        public const string Pages = "=Pages";
        public const string StartDate = "=StartDate";
        public const string EndDate = "=EndDate";
        public const string SelectedTransNumber = "=SelectedTransNumber";
        public const string TextReportType = "=TextReportType";
        /// <summary>
        /// The constant's name and its value differ; lists and lookups hold the value
        /// "=VariableSetName", so that is the text an expression must contain.
        /// </summary>
        public const string CurrVarSetName = "=VariableSetName";
        public const string CurrQueryName = "=QueryName";

        #endregion

        #region Parameter

        /// <summary>
        /// Category names stored as values in mappingExpressCategory; the first three plus
        /// ParameterAxis also make up ExpressCategory.
        /// </summary>
        public const string ChartTypeCategory = "ChartType";
        public const string GeneralCategory = "General";
        public const string functionCategory = "FeatureRelative";
        public const string ParameterAxis = "AxisParameter";
        public const string ParameterObjectName = "ObjectNameParameter";
        public const string ParameterStatistic = "StatisticParameter";
        public const string ParameterColor = "ColorParameter";
        public const string ParameterTraceField = "TraceFieldParameter";
        public const string ParameterDesigner = "DesignerParameter";
        public const string ParameterRef = "RefParameter";
        public const string ParameterMeasure = "MeasureParameter";
        public const string ParameterCommon = "CommonParameter";

        #endregion

        #region AxisParameter

        /// <summary>
        /// Sixteen axis tokens; AxisParameter and ExpressionAxis each hold these plus AxisM, giving
        /// seventeen.
        /// </summary>
        public const string AxisX = "X";
        public const string AxisY = "Y";
        public const string AxisZ = "Z";
        public const string AxisD = "D";
        public const string AxisA = "A";
        public const string AxisR = "R";
        public const string AxisT = "T";
        public const string AxisS = "S";
        public const string AxisPD = "PD";
        public const string AxisRT = "RT";
        public const string AxisRS = "RS";
        public const string AxisPrad = "Prad";
        public const string AxisPang = "Pang";
        public const string AxisL = "L";
        public const string AxisH = "H";
        public const string AxisV = "V";

        #endregion

        /// <summary>
        /// "Null" is the only CommonParameter entry, and FunParaSplit puts it in para1 for the two
        /// functions whose argument text is passed through whole.
        /// </summary>
        public const string ParameterNull = "Null";

        #region ColorParameter

        /// <summary>
        /// Though declared among the color tokens, AxisM goes into AxisParameter and
        /// ExpressionAxis, not ColorParameter; ParameterMaxError goes only into
        /// ColorVariableParameter and Trans only into ColorParameter.
        /// </summary>
        public const string AxisM = "M";
        public const string ParameterMaxError = "MaxErrorColor";
        public const string Trans = "Transaction";

        #endregion

        #region RefParameter

        /// <summary>
        /// RefParameter lists these in the order Own, Ref1, Ref2, and mappingExpressCategory maps
        /// each to the RefParameter category.
        /// </summary>
        public const string RefObj1 = "Ref1";
        public const string RefObj2 = "Ref2";
        public const string RefObj = "Own";

        #endregion

        #region DesignParameter

        /// <summary>
        /// DesignParameter holds all four plus Nominal; LabelStatisticParameter takes the three
        /// tolerance tokens but not Deviation.
        /// </summary>
        public const string TolorancePositive = "+T";
        public const string ToloranceNegative = "-T";
        public const string ToloranceAll = "±T";
        public const string Deviation = "Dev";

        #endregion

        #region MeasureParameter

        /// <summary>
        /// This value contains a space, so tokens cannot be assumed free of spaces when they are
        /// split or matched.
        /// </summary>
        public const string Actual = "Measure value";
        public const string MeasureDate = "MeasureDate";
        public const string MeasureError = "MeasureDev";

        #endregion

        #region StatisticParameter

        /// <summary>
        /// StatisticParameter and LabelStatisticParameter both draw on this block but with
        /// different members; each list's comment gives the difference.
        /// </summary>
        public const string PpPercent = "PP%";
        public const string Pr = "Pr";
        public const string Pp = "Pp";
        public const string Ppk = "Ppk";
        public const string PcPercent = "PC%";
        public const string Cr = "Cr";
        public const string Cp = "Cp";
        public const string Cpk = "Cpk";
        public const string Nominal = "Nominal";
        public const string LSL = "LSL";
        public const string USL = "USL";
        public const string MeanDeviation = "Mean Deviation";
        public const string Mean = "Mean";
        /// <summary>
        /// Unlike the constants around them, these two are mutable static fields;
        /// StatisticParameter copies whatever value they hold when it is first filled, so a later
        /// reassignment does not reach that list, AllParameter or mappingExpressCategory.
        /// </summary>
        public static string UpperTol = "Upper Tol";
        public static string LowerTol = "Lower Tol";
        /// <summary>
        /// The value "Deviation" differs from the design token "Dev", so both can be keys in
        /// mappingExpressCategory without a clash.
        /// </summary>
        public const string DeviationMean = "Deviation";
        /// <summary>
        /// Of this group, only ActualMean goes into a list here, LabelStatisticParameter.
        /// </summary>
        public const string ActualMean = "Actual";
        public const string Average = "Average";
        public const string EstSigma = "Est Sigma";
        public const string Sigma = "Sigma";
        public const string Sigma3 = "3 Sigma";
        public const string Sigma6 = "6 Sigma";
        public const string XUCL = "XUCL";
        public const string XCL = "XCL";
        public const string XLCL = "XLCL";
        public const string RUCL = "RUCL";
        public const string RCL = "RCL";
        public const string RLCL = "RLCL";
        public const string ActualLow = "Actual Low";
        public const string ActualHigh = "Actual High";
        public const string EstLow = "Est Low";
        public const string EstHigh = "Est High";
        public const string OutPercent = "% Out Spec";
        public const string EstOutSpec = "% Est Out Spec";
        public const string Samples = "Samples";
        public const string InControl = "In Control";
        public const string PpkCapable = "Ppk Capable";
        public const string CpkCapable = "Cpk Capable";
        public const string Quart25 = "25th Quartile";
        public const string Median = "Median";
        public const string Quart75 = "75th Quartile";
        public const string Range = "Range";
        public const string Skewness = "Skewness";
        public const string Kurtosis = "Kurtosis";
        public const string HighDeviation = "High Deviation";
        public const string LowDeviation = "Low Deviation";
        public const string Cg = "Cg";
        public const string Cgk = "Cgk";

        #endregion

        #region ObjectName

        /// <summary>
        /// Collected in ObjectNameParameter, which feeds ExpressionsAll but not AllParameter or
        /// mappingExpressCategory.
        /// </summary>
        public const string DimensionName = "DimensionName";
        public const string FeatureVariableName = "FeatureVariableName";
        public const string FeatureName = "FeatureName";

        #endregion

        #region TraceFields

        public const string TraceOperator = "OPERATOR";
        public const string TraceCavity = "CAVITY";
        public const string TraceMold = "MOLD";
        public const string TraceMachine = "MACHINE";
        public const string TracesHIFT = "SHIFT";
        public const string TracePart = "PART";
        public const string TraceTrial = "TRIAL";
        public const string TraceStats_count = "STATS_COUNT";

        #endregion

        #region Functions

        /// <summary>
        /// Function tokens end in "()"; the parsing helpers reduce "=Name(args)" to "=Name()" so
        /// the result can be compared with these constants directly.
        /// </summary>
        public const string GetFeatureValue = "=GetFeatureValue()";
        public const string GetStatisticValue = "=GetStatisticValue()";
        public const string GetColor = "=GetColor()";
        /// <summary>
        /// The value reads "=GetTransactionValue()", and it is this string, not the constant's
        /// name, that a parsed expression must equal.
        /// </summary>
        public const string GetMeasureValue = "=GetTransactionValue()";
        public const string GetObjectName = "=GetObjectName()";
        /// <summary>
        /// As above, the value "=GetTraceValue()" is what FunParaSplit compares against.
        /// </summary>
        public const string GetTraceFieldValue = "=GetTraceValue()";
        public const string ExpanderCell = "=ExpanderCell()";
        public const string GetOutTolerance = "=GetOutTolerance()";
        #endregion

        #region

        /// <summary>
        /// Splits an "expression:ref" string on ':' with RegexSplit. With two or more pieces it
        /// returns piece 1 as the ref name and writes piece 0 to expressionStr, ignoring any
        /// further pieces. With one piece it returns null and copies the whole input to
        /// expressionStr. With null or empty input it returns null and leaves expressionStr as the
        /// caller set it. Example: pieces "=GetColor(Transaction)" and "Ref1" return "Ref1" and set
        /// expressionStr to "=GetColor(Transaction)".
        /// </summary>
        public static string AcquireRef(string strExpress, ref string expressionStr)
        {
            string refName = null;
            if (!string.IsNullOrEmpty(strExpress))
            {
                string[] splitstr = StringRegexOperation.RegexSplit(strExpress, ":");
                if (splitstr.Count() >= 2)
                {
                    refName = splitstr[1];
                    expressionStr = splitstr[0];
                }
                else
                {
                    expressionStr = strExpress;
                }
            }
            return refName;
        }

        /// <summary>
        /// Returns an expression's function name with its argument list collapsed to "()", after
        /// AcquireRef drops any ":ref" suffix. The pattern \(.*\)$ is greedy and anchored at the
        /// end: it runs from the first '(' to a ')' that ends the text. So
        /// "=GetStatisticValue(Cpk,Ref1):Own" becomes "=GetStatisticValue(Cpk,Ref1)" and then
        /// "=GetStatisticValue()". Text without a trailing parenthesis, such as "=PartName", comes
        /// back unchanged.
        /// </summary>
        public static string AcquirefunctionNameFromExpression(string ExpressionStr)
        {
            string funName = null;
            // Starts as null so that when AcquireRef writes nothing (null or empty input) the
            // method returns null.
            string funExpressStr = null;
            AcquireRef(ExpressionStr, ref funExpressStr);
            if (!string.IsNullOrEmpty(funExpressStr))
            {
                // An empty match means there is no trailing "(...)", and the whole text is taken
                // as the name.
                string funPara = StringRegexOperation.RegexAcquireMatchObject(funExpressStr, @"\(.*\)$");
                if (string.IsNullOrEmpty(funPara))
                {
                    funName = funExpressStr;
                }
                else
                {
                    // Only the matched "(...)" tail is replaced, so everything before the first
                    // '(' is kept and "()" is appended.
                    funName = StringRegexOperation.RegexReplace(funExpressStr, @"\(.*\)$", @"()");
                }
            }
            return funName;
        }

        /// <summary>
        /// Does the same collapse as AcquirefunctionNameFromExpression, but without stripping a
        /// ref, and it also returns the text inside the outer parentheses. For
        /// "=GetStatisticValue(Cpk,Ref1)" the match is "(Cpk,Ref1)", and Substring(1, Length - 2)
        /// drops both brackets, giving "Cpk,Ref1"; "()" gives "". With no match, ParameterStr keeps
        /// the caller's value.
        /// </summary>
        public static string AcquireFunctionName(string FunStr, ref string ParameterStr)
        {
            string funName = null;
            if (!string.IsNullOrEmpty(FunStr))
            {
                string funPara = StringRegexOperation.RegexAcquireMatchObject(FunStr, @"\(.*\)$");
                if (string.IsNullOrEmpty(funPara))
                {
                    funName = FunStr;
                }
                else
                {
                    funName = StringRegexOperation.RegexReplace(FunStr, @"\(.*\)$", @"()");
                    // The match always starts with '(' and ends with ')', so its length is at
                    // least 2 and these Substring bounds stay in range.
                    ParameterStr = funPara.Substring(1, funPara.Length - 2);
                }
            }
            return funName;
        }

        /// <summary>
        /// Assigns the comma-separated pieces in order to para1, para2 and para3. Only counts of 1,
        /// 2 and 3 are handled: any other count, or null or empty input, leaves all three refs as
        /// the caller set them, so callers need to preset defaults. Example: "Cpk,Ref1" sets para1
        /// to "Cpk" and para2 to "Ref1" and leaves para3 alone.
        /// </summary>
        public static void ParaSplit(string splitStr, ref string para1, ref string para2, ref string para3)
        {
            if (!string.IsNullOrEmpty(splitStr))
            {
                string[] paraItems = StringRegexOperation.RegexSplit(splitStr, ",");
                int paraCount = paraItems.Length;
                switch (paraCount)
                {
                    case 1:
                        {
                            para1 = paraItems[0];
                            break;
                        }
                    case 2:
                        {
                            para1 = paraItems[0];
                            para2 = paraItems[1];
                            break;
                        }
                    case 3:
                        {
                            para1 = paraItems[0];
                            para2 = paraItems[1];
                            para3 = paraItems[2];
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// A two-slot variant of ParaSplit keyed on the collapsed function name. For the trace and
        /// object-name functions the arguments are not split: para1 becomes "Null" and para2 the
        /// whole splitStr, even when that is null. For other functions, one or two pieces fill
        /// para1 and para2 directly. With three pieces the last two are rejoined, so "Cpk,Ref1,X"
        /// gives para1 "Cpk" and para2 "Ref1,X". Four or more pieces change nothing.
        /// </summary>
        public static void FunParaSplit(string expressFunction, string splitStr, ref string para1, ref string para2)
        {
            // Equals is called on the constant, so a null expressFunction compares false instead
            // of throwing.
            if (GetTraceFieldValue.Equals(expressFunction) || GetObjectName.Equals(expressFunction))
            {
                para1 = ParameterNull;
                para2 = splitStr;
                return;
            }
            if (!string.IsNullOrEmpty(splitStr))
            {
                string[] paraItems = StringRegexOperation.RegexSplit(splitStr, ",");
                int paraCount = paraItems.Length;
                switch (paraCount)
                {
                    case 1:
                        {
                            para1 = paraItems[0];
                            break;
                        }
                    case 2:
                        {
                            para1 = paraItems[0];
                            para2 = paraItems[1];
                            break;
                        }
                    case 3:
                        {
                            para1 = paraItems[0];
                            para2 = paraItems[1] + "," + paraItems[2];
                            break;
                        }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds a token-to-category lookup on the first read while it is empty. Expressions map
        /// to General, both chart lists to ChartType, functions to FeatureRelative, and the axis,
        /// color, statistic, design, ref, measure and common lists to their parameter categories.
        /// Dictionary.Add throws ArgumentException on a repeated key, so every token must be unique
        /// across these lists. ColorVariableParameter and ObjectNameParameter are not read here, so
        /// their tokens have no category.
        /// </summary>
        public static Dictionary<string, string> mappingExpressCategory
        {
            get
            {
                // The dictionary is built only once, because Count is non-zero afterwards. If
                // DPApplication.ChartTypeList was not loaded before the first read, the chart
                // tokens stay missing for good.
                if (m_mappingExpressCategory.Count == 0)
                {
                    int tCount = Expressions.Count;
                    for (int i = 0; i < tCount; i++)
                    {
                        m_mappingExpressCategory.Add(Expressions[i], GeneralCategory);
                    }
                    for (int i = 0; i < ExpressionsChartsVariable.Count; i++)
                    {
                        m_mappingExpressCategory.Add(ExpressionsChartsVariable[i], ChartTypeCategory);
                    }
                    for (int i = 0; i < ExpressionsChartsFeatureDimension.Count; i++)
                    {
                        // A chart type with data source Both is in both chart lists; this check
                        // skips the second copy, which would otherwise make Add throw.
                        if (!ExpressionsChartsVariable.Contains(ExpressionsChartsFeatureDimension[i]))
                        {
                            m_mappingExpressCategory.Add(ExpressionsChartsFeatureDimension[i], ChartTypeCategory);
                        }
                    }
                    for (int i = 0; i < ExpressFunction.Count; i++)
                    {
                        m_mappingExpressCategory.Add(ExpressFunction[i], functionCategory);
                    }
                    for (int i = 0; i < AxisParameter.Count; i++)
                    {
                        m_mappingExpressCategory.Add(AxisParameter[i], ParameterAxis);
                    }
                    for (int i = 0; i < ColorParameter.Count; i++)
                    {
                        m_mappingExpressCategory.Add(ColorParameter[i], ParameterColor);
                    }
                    for (int i = 0; i < StatisticParameter.Count; i++)
                    {
                        m_mappingExpressCategory.Add(StatisticParameter[i], ParameterStatistic);
                    }
                    for (int i = 0; i < DesignParameter.Count; i++)
                    {
                        m_mappingExpressCategory.Add(DesignParameter[i], ParameterDesigner);
                    }
                    for (int i = 0; i < RefParameter.Count; i++)
                    {
                        m_mappingExpressCategory.Add(RefParameter[i], ParameterRef);
                    }
                    for (int i = 0; i < MeasureParameter.Count; i++)
                    {
                        m_mappingExpressCategory.Add(MeasureParameter[i], ParameterMeasure);
                    }
                    for (int i = 0; i < CommonParameter.Count; i++)
                    {
                        m_mappingExpressCategory.Add(CommonParameter[i], ParameterCommon);
                    }
                }
                return m_mappingExpressCategory;
            }
        }

        /// <summary>
        /// Static backing store for mappingExpressCategory, shared by every caller.
        /// </summary>
        private static Dictionary<string, string> m_mappingExpressCategory = new Dictionary<string, string>();

        /// <summary>
        /// Holds four category names in this order: General, ChartType, FeatureRelative,
        /// AxisParameter. The other categories used by mappingExpressCategory are not in it.
        /// </summary>
        public static List<string> ExpressCategory
        {
            get
            {
                if (_ExpressCategory.Count == 0)
                {
                    _ExpressCategory.Add(GeneralCategory);
                    _ExpressCategory.Add(ChartTypeCategory);
                    _ExpressCategory.Add(functionCategory);
                    _ExpressCategory.Add(ParameterAxis);
                }
                return _ExpressCategory;
            }
        }

        /// <summary>
        /// The eight function tokens; this order is kept where they are appended inside
        /// ExpressionsAll.
        /// </summary>
        public static List<string> ExpressFunction
        {
            get
            {
                if (_expressFunction.Count == 0)
                {
                    _expressFunction.Add(GetFeatureValue);
                    _expressFunction.Add(GetStatisticValue);
                    _expressFunction.Add(GetColor);
                    _expressFunction.Add(GetMeasureValue);
                    _expressFunction.Add(GetOutTolerance);
                    _expressFunction.Add(GetObjectName);
                    _expressFunction.Add(GetTraceFieldValue);
                    _expressFunction.Add(ExpanderCell);
                }
                return _expressFunction;
            }
        }

        /// <summary>
        /// Each getter fills its backing list only while Count is 0 and returns the list itself. A
        /// caller that adds to or clears it changes what every later caller sees, and a list
        /// cleared to empty is refilled on its next read.
        /// </summary>
        private static List<string> _ExpressCategory = new List<string>();
        private static List<string> _expressFunction = new List<string>();
        private static List<string> _allParameter = new List<string>();

        /// <summary>
        /// Concatenates the common, statistic, axis, color, color-variable, design, ref and measure
        /// lists in that order; unlike mappingExpressCategory it includes ColorVariableParameter.
        /// </summary>
        public static List<string> AllParameter
        {
            get
            {
                if (_allParameter.Count == 0)
                {
                    _allParameter.AddRange(CommonParameter);
                    _allParameter.AddRange(StatisticParameter);
                    _allParameter.AddRange(AxisParameter);
                    _allParameter.AddRange(ColorParameter);
                    _allParameter.AddRange(ColorVariableParameter);
                    _allParameter.AddRange(DesignParameter);
                    _allParameter.AddRange(RefParameter);
                    _allParameter.AddRange(MeasureParameter);
                }
                return _allParameter;
            }
        }

        public static List<string> CommonParameter
        {
            get
            {
                if (_commonParameter.Count == 0)
                {
                    _commonParameter.Add(ParameterNull);
                }
                return _commonParameter;
            }
        }

        /// <summary>
        /// Holds 44 tokens. It has Average, UpperTol and LowerTol, which LabelStatisticParameter
        /// lacks. It leaves out ActualMean and the three tolerance tokens, which the label list
        /// has, and also Nominal, which lives in DesignParameter; adding Nominal here too would
        /// make mappingExpressCategory throw on the duplicate key.
        /// </summary>
        public static List<string> StatisticParameter
        {
            get
            {
                if (_statisticParameter.Count == 0)
                {
                    _statisticParameter.Add(PpPercent);
                    _statisticParameter.Add(Pr);
                    _statisticParameter.Add(Pp);
                    _statisticParameter.Add(Ppk);
                    _statisticParameter.Add(PcPercent);
                    _statisticParameter.Add(Cr);
                    _statisticParameter.Add(Cp);
                    _statisticParameter.Add(Cpk);
                    _statisticParameter.Add(LSL);
                    _statisticParameter.Add(USL);
                    _statisticParameter.Add(DeviationMean);
                    _statisticParameter.Add(Average);
                    _statisticParameter.Add(EstSigma);
                    _statisticParameter.Add(Sigma);
                    _statisticParameter.Add(Sigma3);
                    _statisticParameter.Add(Sigma6);
                    _statisticParameter.Add(XUCL);
                    _statisticParameter.Add(XCL);
                    _statisticParameter.Add(XLCL);
                    _statisticParameter.Add(RUCL);
                    _statisticParameter.Add(RCL);
                    _statisticParameter.Add(RLCL);
                    _statisticParameter.Add(ActualLow);
                    _statisticParameter.Add(ActualHigh);
                    _statisticParameter.Add(EstLow);
                    _statisticParameter.Add(EstHigh);
                    _statisticParameter.Add(OutPercent);
                    _statisticParameter.Add(EstOutSpec);
                    _statisticParameter.Add(Samples);
                    _statisticParameter.Add(InControl);
                    _statisticParameter.Add(PpkCapable);
                    _statisticParameter.Add(CpkCapable);
                    _statisticParameter.Add(Quart25);
                    _statisticParameter.Add(Median);
                    _statisticParameter.Add(Quart75);
                    _statisticParameter.Add(Range);
                    _statisticParameter.Add(Skewness);
                    _statisticParameter.Add(Kurtosis);
                    _statisticParameter.Add(UpperTol);
                    _statisticParameter.Add(LowerTol);
                    _statisticParameter.Add(HighDeviation);
                    _statisticParameter.Add(LowDeviation);
                    _statisticParameter.Add(Cg);
                    _statisticParameter.Add(Cgk);
                }
                return _statisticParameter;
            }
        }

        /// <summary>
        /// Seventeen tokens including AxisM; each must stay out of the other lists feeding
        /// mappingExpressCategory, so "M" cannot also be added to ColorParameter, for example.
        /// </summary>
        public static List<string> AxisParameter
        {
            get
            {
                if (_axisParameter.Count == 0)
                {
                    _axisParameter.Add(AxisX);
                    _axisParameter.Add(AxisY);
                    _axisParameter.Add(AxisZ);
                    _axisParameter.Add(AxisD);
                    _axisParameter.Add(AxisR);
                    _axisParameter.Add(AxisA);
                    _axisParameter.Add(AxisM);
                    _axisParameter.Add(AxisT);
                    _axisParameter.Add(AxisS);
                    _axisParameter.Add(AxisPD);
                    _axisParameter.Add(AxisRT);
                    _axisParameter.Add(AxisRS);
                    _axisParameter.Add(AxisPrad);
                    _axisParameter.Add(AxisPang);
                    _axisParameter.Add(AxisL);
                    _axisParameter.Add(AxisH);
                    _axisParameter.Add(AxisV);
                }
                return _axisParameter;
            }
        }

        /// <summary>
        /// Holds only "Transaction".
        /// </summary>
        public static List<string> ColorParameter
        {
            get
            {
                if (_colorParameter.Count == 0)
                {
                    _colorParameter.Add(Trans);
                }
                return _colorParameter;
            }
        }

        /// <summary>
        /// Holds only ParameterMaxError; it reaches AllParameter and ExpressionsAll but gets no
        /// category in mappingExpressCategory.
        /// </summary>
        public static List<string> ColorVariableParameter
        {
            get
            {
                if (_colorVariableParameter.Count == 0)
                {
                    _colorVariableParameter.Add(ParameterMaxError);
                }
                return _colorVariableParameter;
            }
        }

        /// <summary>
        /// Own comes first, then Ref1 and Ref2.
        /// </summary>
        public static List<string> RefParameter
        {
            get
            {
                if (_refParameter.Count == 0)
                {
                    _refParameter.Add(RefObj);
                    _refParameter.Add(RefObj1);
                    _refParameter.Add(RefObj2);
                }
                return _refParameter;
            }
        }

        public static List<string> DesignParameter
        {
            get
            {
                if (_designParameter.Count == 0)
                {
                    _designParameter.Add(TolorancePositive);
                    _designParameter.Add(ToloranceNegative);
                    _designParameter.Add(ToloranceAll);
                    _designParameter.Add(Deviation);
                    _designParameter.Add(Nominal);
                }
                return _designParameter;
            }
        }

        /// <summary>
        /// The order is Actual, MeasureError, MeasureDate, which differs from the declaration
        /// order.
        /// </summary>
        public static List<string> MeasureParameter
        {
            get
            {
                if (_measureParameter.Count == 0)
                {
                    _measureParameter.Add(Actual);
                    _measureParameter.Add(MeasureError);
                    _measureParameter.Add(MeasureDate);
                }
                return _measureParameter;
            }
        }

        public static List<string> ObjectNameParameter
        {
            get
            {
                if (_objectNameParameter.Count == 0)
                {
                    _objectNameParameter.Add(DimensionName);
                    _objectNameParameter.Add(FeatureName);
                    _objectNameParameter.Add(FeatureVariableName);
                }
                return _objectNameParameter;
            }
        }

        /// <summary>
        /// The same 17 tokens as AxisParameter in a different order; no other list in this class is
        /// built from it.
        /// </summary>
        public static List<string> ExpressionAxis
        {
            get
            {
                if (_expressionAxis.Count == 0)
                {
                    _expressionAxis.Add(AxisX);
                    _expressionAxis.Add(AxisY);
                    _expressionAxis.Add(AxisZ);
                    _expressionAxis.Add(AxisD);
                    _expressionAxis.Add(AxisA);
                    _expressionAxis.Add(AxisH);
                    _expressionAxis.Add(AxisL);
                    _expressionAxis.Add(AxisM);
                    _expressionAxis.Add(AxisPang);
                    _expressionAxis.Add(AxisPrad);
                    _expressionAxis.Add(AxisPD);
                    _expressionAxis.Add(AxisR);
                    _expressionAxis.Add(AxisRS);
                    _expressionAxis.Add(AxisRT);
                    _expressionAxis.Add(AxisS);
                    _expressionAxis.Add(AxisT);
                    _expressionAxis.Add(AxisV);
                }
                return _expressionAxis;
            }
        }

        #region String Expressions

        private static List<string> _commonParameter = new List<string>();
        private static List<string> _statisticParameter = new List<string>();
        private static List<string> _axisParameter = new List<string>();
        private static List<string> _colorParameter = new List<string>();
        private static List<string> _colorVariableParameter = new List<string>();
        private static List<string> _refParameter = new List<string>();
        private static List<string> _designParameter = new List<string>();
        private static List<string> _measureParameter = new List<string>();
        private static List<string> _objectNameParameter = new List<string>();
        private static List<string> _expressionAxis = new List<string>();
        private static List<string> _expressionsChartVariable = new List<string>();
        private static List<string> _expressionsChartFeatureDimension = new List<string>();
        private static List<string> _expressions = new List<string>();
        private static List<string> _expressionsall = new List<string>();
        private static List<string> _labelStatisticParameter = new List<string>();

        /// <summary>
        /// Builds chart tokens from DPApplication.ChartTypeList. Each non-null entry that has
        /// IsNormalChartType, a data source of Both or Variable and host mode Data becomes "=" plus
        /// its ChartType text: a ChartType whose text is Bar gives "=Bar". If the chart list is
        /// null or nothing qualifies, this list stays empty and the scan runs again on the next
        /// read.
        /// </summary>
        public static List<string> ExpressionsChartsVariable
        {
            get
            {
                if (_expressionsChartVariable.Count == 0)
                {
                    if (DPApplication.ChartTypeList != null)
                    {
                        foreach (ChartTypeMetadata tChartTypeModule in DPApplication.ChartTypeList)
                        {
                            if (tChartTypeModule != null && (tChartTypeModule.IsNormalChartType))
                            {
                                if (tChartTypeModule.ChartDataSourceType == ChartDataSourceType.Both
                                    || tChartTypeModule.ChartDataSourceType == ChartDataSourceType.Variable)
                                {
                                    if (tChartTypeModule.ChartHostMode == ChartHostMode.Data)
                                    {
                                        string typeName = "=" + tChartTypeModule.ChartType.ToString();
                                        _expressionsChartVariable.Add(typeName);
                                    }
                                }
                            }
                        }
                    }
                }
                return _expressionsChartVariable;
            }
        }

        /// <summary>
        /// Uses the same filter as ExpressionsChartsVariable, with FeatureOrDimension in place of
        /// Variable, so chart types of kind Both land in both lists.
        /// </summary>
        public static List<string> ExpressionsChartsFeatureDimension
        {
            get
            {
                if (_expressionsChartFeatureDimension.Count == 0)
                {
                    if (DPApplication.ChartTypeList != null)
                    {
                        foreach (ChartTypeMetadata tChartTypeModule in DPApplication.ChartTypeList)
                        {
                            if (tChartTypeModule != null && (tChartTypeModule.IsNormalChartType))
                            {
                                if (tChartTypeModule.ChartDataSourceType == ChartDataSourceType.Both
                                    || tChartTypeModule.ChartDataSourceType == ChartDataSourceType.FeatureOrDimension)
                                {
                                    if (tChartTypeModule.ChartHostMode == ChartHostMode.Data)
                                    {
                                        string typeName = "=" + tChartTypeModule.ChartType.ToString();
                                        _expressionsChartFeatureDimension.Add(typeName);
                                    }
                                }
                            }
                        }
                    }
                }
                return _expressionsChartFeatureDimension;
            }
        }

        /// <summary>
        /// The eleven "="-prefixed report tokens, which mappingExpressCategory maps to
        /// GeneralCategory.
        /// </summary>
        public static List<string> Expressions
        {
            get
            {
                if (_expressions.Count == 0)
                {
                    _expressions.Add(PartName);
                    _expressions.Add(Operator);
                    _expressions.Add(Date);
                    _expressions.Add(Page);
                    _expressions.Add(Pages);
                    _expressions.Add(StartDate);
                    _expressions.Add(EndDate);
                    _expressions.Add(SelectedTransNumber);
                    _expressions.Add(TextReportType);
                    _expressions.Add(CurrVarSetName);
                    _expressions.Add(CurrQueryName);
                }
                return _expressions;
            }
        }

        /// <summary>
        /// Concatenates the report, chart, function, all-parameter and object-name lists without
        /// removing duplicates, so a Both chart type appears twice. Expressions is never empty, so
        /// this list is built only once, and it lacks chart tokens if ChartTypeList was not loaded
        /// before the first read.
        /// </summary>
        public static List<string> ExpressionsAll
        {
            get
            {
                if (_expressionsall.Count == 0)
                {
                    _expressionsall.AddRange(Expressions);
                    _expressionsall.AddRange(ExpressionsChartsVariable);
                    _expressionsall.AddRange(ExpressionsChartsFeatureDimension);
                    _expressionsall.AddRange(ExpressFunction);
                    _expressionsall.AddRange(AllParameter);
                    _expressionsall.AddRange(ObjectNameParameter);
                }
                return _expressionsall;
            }
        }

        #region Label String Values need to be Transformed When Targeting to other Environments

        /// <summary>
        /// Holds 46 tokens: the statistic tokens plus Nominal, ActualMean and the three tolerance
        /// tokens, without Average, UpperTol and LowerTol.
        /// </summary>
        public static List<string> LabelStatisticParameter
        {
            get
            {
                if (_labelStatisticParameter.Count == 0)
                {
                    _labelStatisticParameter.Add(PpPercent);
                    _labelStatisticParameter.Add(Pr);
                    _labelStatisticParameter.Add(Pp);
                    _labelStatisticParameter.Add(Ppk);
                    _labelStatisticParameter.Add(PcPercent);
                    _labelStatisticParameter.Add(Cr);
                    _labelStatisticParameter.Add(Cp);
                    _labelStatisticParameter.Add(Cpk);
                    _labelStatisticParameter.Add(Nominal);
                    _labelStatisticParameter.Add(LSL);
                    _labelStatisticParameter.Add(USL);
                    _labelStatisticParameter.Add(DeviationMean);
                    _labelStatisticParameter.Add(ActualMean);
                    _labelStatisticParameter.Add(EstSigma);
                    _labelStatisticParameter.Add(Sigma);
                    _labelStatisticParameter.Add(Sigma3);
                    _labelStatisticParameter.Add(Sigma6);
                    _labelStatisticParameter.Add(XUCL);
                    _labelStatisticParameter.Add(XCL);
                    _labelStatisticParameter.Add(XLCL);
                    _labelStatisticParameter.Add(RUCL);
                    _labelStatisticParameter.Add(RCL);
                    _labelStatisticParameter.Add(RLCL);
                    _labelStatisticParameter.Add(ActualLow);
                    _labelStatisticParameter.Add(ActualHigh);
                    _labelStatisticParameter.Add(EstLow);
                    _labelStatisticParameter.Add(EstHigh);
                    _labelStatisticParameter.Add(OutPercent);
                    _labelStatisticParameter.Add(EstOutSpec);
                    _labelStatisticParameter.Add(Samples);
                    _labelStatisticParameter.Add(InControl);
                    _labelStatisticParameter.Add(PpkCapable);
                    _labelStatisticParameter.Add(CpkCapable);
                    _labelStatisticParameter.Add(Quart25);
                    _labelStatisticParameter.Add(Median);
                    _labelStatisticParameter.Add(Quart75);
                    _labelStatisticParameter.Add(Range);
                    _labelStatisticParameter.Add(Skewness);
                    _labelStatisticParameter.Add(Kurtosis);
                    _labelStatisticParameter.Add(ToloranceAll);
                    _labelStatisticParameter.Add(TolorancePositive);
                    _labelStatisticParameter.Add(ToloranceNegative);
                    _labelStatisticParameter.Add(HighDeviation);
                    _labelStatisticParameter.Add(LowDeviation);
                    _labelStatisticParameter.Add(Cg);
                    _labelStatisticParameter.Add(Cgk);
                }
                return _labelStatisticParameter;
            }
        }

        #endregion

        #endregion
    }
}
