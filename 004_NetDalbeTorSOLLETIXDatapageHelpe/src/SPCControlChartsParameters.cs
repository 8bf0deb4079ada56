/*
 * Holds the two chart-type choices, one for individuals charts and one for subgroup charts, as
 * enum-typed RegistryValues under the key from GetRealKey("ControlChartType"). It follows the same
 * pattern as the other parameter groups: Clone, Default, registry save and read, serializer Save
 * and Load, and properties over the current values.
 */
namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    [SPCParamQualifiers("0", "Loads saved values")]
    [SPCParamCalledBy("SPCParametersWindow", "ParametersWindow")]
    [SPCParamCategory("SPC Control Charts")]
    [SPCParamClassType(SPCParamClassTypes.ParameterGroup)]
    [SPCParamDescription("Control Chart Types")]
    [SPCParamAssociatedClass("HelperLib", "SPCControlChartsParameters", false)]
    public class SPCControlChartsParameters : ParametersRegisterBase, ISerializableObject
    {
        #region Instance's Members

        /// <summary>
        /// These fields are public, so other code can replace the RegistryValue objects themselves,
        /// not only their values.
        /// </summary>
        public RegistryValue<INDChartType> _regIndChartType;
        public RegistryValue<SUBChartType> _regSubChartType;

        #endregion // Instance's Members

        #region Constructor(s)

        public SPCControlChartsParameters()
            : base("Calculations")
        {
            string key = this.GetRealKey("ControlChartType");
            // Defaults are XMR_2 for individuals charts and XBarR for subgroup charts.
            _regIndChartType = new RegistryValue<INDChartType>(key, "IndChartType", INDChartType.XMR_2);
            _regSubChartType = new RegistryValue<SUBChartType>(key, "SubChartType", SUBChartType.XBarR);
        }

        #endregion // Constructor(s)

        #region Other Public Method(s)

        public override object Clone()
        {
            // The fresh instance's own fields are replaced by clones of this instance's, and
            // BaseKey is copied as a new string.
            SPCControlChartsParameters clone = new SPCControlChartsParameters();

            clone.BaseKey = new string(this.BaseKey.ToCharArray());

            clone._regIndChartType = (RegistryValue<INDChartType>)_regIndChartType.Clone();
            clone._regSubChartType = (RegistryValue<SUBChartType>)_regSubChartType.Clone();

            return clone;
        }

        public override void Default()
        {
            this._regIndChartType.Default();
            this._regSubChartType.Default();
        }

        public override void SaveToRegistry()
        {
            this._regIndChartType.Save();
            this._regSubChartType.Save();
        }

        public override void GetFromRegistry()
        {
            this._regIndChartType.Read();
            this._regSubChartType.Read();
        }

        #endregion // Other Public Method(s)

        #region ISerialiableObject Members

        public string ObjectID { get; set; }

        public void Save(DPSerializerNode serializerNode)
        {
            // Enum values are stored as their int values, so renumbering or reordering
            // INDChartType or SUBChartType changes what stored data means.
            serializerNode.SaveData_Int(this._regIndChartType.Name, (int)this._regIndChartType.Value, (int)this._regIndChartType.DefaultValue);
            serializerNode.SaveData_Int(this._regSubChartType.Name, (int)this._regSubChartType.Value, (int)this._regSubChartType.DefaultValue);
        }

        public void Load(DPSerializerNode serializerNode)
        {
            // The int read back is cast to the enum without a check, so a number with no named
            // member is kept as it is.
            this._regIndChartType.Value = (INDChartType)serializerNode.LoadData_Int(this._regIndChartType.Name, (int)this._regIndChartType.DefaultValue);
            this._regSubChartType.Value = (SUBChartType)serializerNode.LoadData_Int(this._regSubChartType.Name, (int)this._regSubChartType.DefaultValue);
        }
        #endregion // ISerialiableObject Members

        #region Properties

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_LIST_INDIVIDUAL,
            "XmR_2",
            ParamCode.RANGE_AS_SPECIFIED)]
        [SPCParamDescription("Individual chart type")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_AS_SPECIFIED)]
        public INDChartType IndChartType
        {
            get { return this._regIndChartType.Value; }

            set { this._regIndChartType.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_LIST_SUBGROUP,
            "XBarR",
            ParamCode.RANGE_AS_SPECIFIED)]
        [SPCParamDescription("Subgroup chart type")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_AS_SPECIFIED)]
        public SUBChartType SubChartType
        {
            get { return this._regSubChartType.Value; }

            set { this._regSubChartType.Value = value; }
        }

        #endregion // Properties
    }
}
