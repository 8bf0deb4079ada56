/*
 * Holds the process-capability settings: thresholds for Cpk and Ppk and three switches, each
 * stored as a RegistryValue under the key that GetRealKey("CapabilityThreshold") builds from the
 * "Calculations" base. The class-level and property-level attributes give each setting's type,
 * default and range to code that reads them. Values move three ways: to and from the registry
 * through SaveToRegistry and GetFromRegistry, to and from a DPSerializerNode through Save and
 * Load, and back to their defaults through Default. The properties read and write the current
 * values in memory.
 */
using System.Linq;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    [SPCParamQualifiers("0","Loads saved values")]
    [SPCParamCalledBy("SPCParametersWindow", "ParametersWindow")]
    [SPCParamCategory("Process Capability")]
    [SPCParamClassType(SPCParamClassTypes.ParameterGroup)]
    [SPCParamDescription("Capability thresholds")]
    [SPCParamAssociatedClass("HelperLib", "SPCCapabilityThresholdParameters", false)]
    public class SPCCapabilityThresholdParameters : ParametersRegisterBase, ISerializableObject
    {
        #region Instance's Members

        /// <summary>
        /// Each field pairs a registry name with a current value and a default. All five must
        /// appear in every method below, or that setting is left out of cloning, resetting, saving
        /// or loading.
        /// </summary>
        RegistryValue<double> _regCpkCapability;
        RegistryValue<double> _regPpkCapability;
        RegistryValue<bool> _regIsCalcuCapabilityOutCtrl;
        RegistryValue<bool> _regIsCalcuCpPpOneSided;
        RegistryValue<bool> _regIsUseEstimatedStdDev;

        #endregion // Instance's Members

        #region Constructor(s)

        public SPCCapabilityThresholdParameters()
            : base("Calculations")
        {
            string key = this.GetRealKey("CapabilityThreshold");

            // 1.3333333333333333 is 4/3 as a double, the default threshold for both Cpk and Ppk.
            _regCpkCapability = new RegistryValue<double>(key, "CpkCapability", 1.3333333333333333);
            _regPpkCapability = new RegistryValue<double>(key, "PpkCapability", 1.3333333333333333);
            _regIsCalcuCapabilityOutCtrl = new RegistryValue<bool>(key, "CalcuCapabilityOutCtrl", true);
            _regIsCalcuCpPpOneSided = new RegistryValue<bool>(key, "CalcuCpPpOneSided", false);
            _regIsUseEstimatedStdDev = new RegistryValue<bool>(key, "IsUseEstimatedStdDev", true);
        }

        #endregion // Constructor(s)

        #region Other Public Method(s)

        public override object Clone()
        {
            // The new instance builds its own RegistryValue fields in its constructor. These lines
            // replace them with clones of this instance's fields and copy BaseKey as a separate
            // string.
            SPCCapabilityThresholdParameters clone = new SPCCapabilityThresholdParameters();

            clone.BaseKey = new string(this.BaseKey.ToCharArray());

            clone._regCpkCapability = (RegistryValue<double>)_regCpkCapability.Clone();
            clone._regPpkCapability = (RegistryValue<double>)_regPpkCapability.Clone();
            clone._regIsCalcuCapabilityOutCtrl = (RegistryValue<bool>)_regIsCalcuCapabilityOutCtrl.Clone();
            clone._regIsCalcuCpPpOneSided = (RegistryValue<bool>)_regIsCalcuCpPpOneSided.Clone();
            clone._regIsUseEstimatedStdDev = (RegistryValue<bool>)_regIsUseEstimatedStdDev.Clone();

            return clone;
        }

        /// <summary>
        /// Calls Default on each of the five fields in turn; nothing is written to the registry
        /// until SaveToRegistry runs.
        /// </summary>
        public override void Default()
        {
            this._regCpkCapability.Default();
            this._regPpkCapability.Default();
            this._regIsCalcuCapabilityOutCtrl.Default();
            this._regIsCalcuCpPpOneSided.Default();
            this._regIsUseEstimatedStdDev.Default();
        }

        public override void SaveToRegistry()
        {
            this._regCpkCapability.Save();
            this._regPpkCapability.Save();
            this._regIsCalcuCapabilityOutCtrl.Save();
            this._regIsCalcuCpPpOneSided.Save();
            this._regIsUseEstimatedStdDev.Save();
        }

        public override void GetFromRegistry()
        {
            this._regCpkCapability.Read();
            this._regPpkCapability.Read();
            this._regIsCalcuCapabilityOutCtrl.Read();
            this._regIsCalcuCpPpOneSided.Read();
            this._regIsUseEstimatedStdDev.Read();
        }

        /// <summary>
        /// Plain auto-property; nothing in this class sets or reads it.
        /// </summary>
        public string ObjectID { get; set; }

        /// <summary>
        /// Writes each setting under its registry name, passing its default along with the current
        /// value; doubles and booleans use the matching SaveData method.
        /// </summary>
        public void Save(DPSerializerNode serializerNode)
        {
            serializerNode.SaveData_Double(this._regCpkCapability.Name, this._regCpkCapability.Value, this._regCpkCapability.DefaultValue);
            serializerNode.SaveData_Double(this._regPpkCapability.Name, this._regPpkCapability.Value, this._regPpkCapability.DefaultValue);

            serializerNode.SaveData_Boolean(this._regIsCalcuCapabilityOutCtrl.Name, this._regIsCalcuCapabilityOutCtrl.Value, this._regIsCalcuCapabilityOutCtrl.DefaultValue);
            serializerNode.SaveData_Boolean(this._regIsCalcuCpPpOneSided.Name, this._regIsCalcuCpPpOneSided.Value, this._regIsCalcuCpPpOneSided.DefaultValue);
            serializerNode.SaveData_Boolean(this._regIsUseEstimatedStdDev.Name, this._regIsUseEstimatedStdDev.Value, this._regIsUseEstimatedStdDev.DefaultValue);
        }

        /// <summary>
        /// Each call passes the field's name and DefaultValue, and the value returned replaces the
        /// field's current value; the types used mirror Save.
        /// </summary>
        public void Load(DPSerializerNode serializerNode)
        {
            this._regCpkCapability.Value = serializerNode.LoadData_Double(this._regCpkCapability.Name, this._regCpkCapability.DefaultValue);
            this._regPpkCapability.Value = serializerNode.LoadData_Double(this._regPpkCapability.Name, this._regPpkCapability.DefaultValue);

            this._regIsCalcuCapabilityOutCtrl.Value = serializerNode.LoadData_Boolean(this._regIsCalcuCapabilityOutCtrl.Name, this._regIsCalcuCapabilityOutCtrl.DefaultValue);
            this._regIsCalcuCpPpOneSided.Value = serializerNode.LoadData_Boolean(this._regIsCalcuCpPpOneSided.Name, this._regIsCalcuCpPpOneSided.DefaultValue);
            this._regIsUseEstimatedStdDev.Value = serializerNode.LoadData_Boolean(this._regIsUseEstimatedStdDev.Name, this._regIsUseEstimatedStdDev.DefaultValue);
        }
        #endregion // Other Public Method(s)

        #region Properties

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_DOUBLE,
            "1.33333333333333",
            "0.1-5.5",
            "1.3333333333333")]
        [SPCParamDescription("Cpk Capability")]
        [SPCParamReasonableRangeValue(true, "0.1-5.5")]
        public double CpkCapability
        {
            // The setter stores any value; the 0.1-5.5 range named in the attributes is not
            // checked here.
            get { return this._regCpkCapability.Value; }

            set { this._regCpkCapability.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_DOUBLE,
            "1.33333333333333",
            "0.1-5.5",
            "1.3333333333333")]
        [SPCParamDescription("Ppk Capability")]
        [SPCParamReasonableRangeValue(true, "0.1-5.5")]
        public double PpkCapability
        {
            get { return this._regPpkCapability.Value; }

            set { this._regPpkCapability.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_BOOLEAN,
            "Y",
            ParamCode.RANGE_BOOLEAN)]
        [SPCParamDescription("Calculate capabilty from out-of-control points")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_BOOLEAN)]
        public bool IsCalcuCapabilityOutCtrl
        {
            // Defaults to true in the constructor, matching the "Y" default in the attribute.
            get { return this._regIsCalcuCapabilityOutCtrl.Value; }

            set { this._regIsCalcuCapabilityOutCtrl.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_BOOLEAN,
            "N",
            ParamCode.RANGE_BOOLEAN)]
        [SPCParamDescription("Ignore Cpk in Cp/Cpk and Pp/Ppk calculations")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_BOOLEAN)]
        public bool IsCalcuCpPpOneSided
        {
            // Defaults to false in the constructor, matching the "N" default in the attribute.
            get { return this._regIsCalcuCpPpOneSided.Value; }

            set { this._regIsCalcuCpPpOneSided.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_BOOLEAN,
            "Y",
            ParamCode.RANGE_BOOLEAN)]
        [SPCParamDescription("Use estimated StdDev for capability analysis")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_BOOLEAN)]
        public bool IsUseEstimatedStdDev
        {
            get { return this._regIsUseEstimatedStdDev.Value; }

            set { this._regIsUseEstimatedStdDev.Value = value; }
        }

        #endregion // Properties
    }
}
