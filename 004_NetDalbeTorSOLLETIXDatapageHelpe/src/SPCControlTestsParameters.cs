/*
 * Holds the masks and thresholds for control-limit tests: two int masks, nine int run-length
 * settings and two percent values, each a RegistryValue under the key from
 * GetRealKey("ControlTest"). The parameterless constructor sets the defaults, and the second
 * constructor runs it first and then overwrites every value through the properties. Clone,
 * Default, registry save and read, and serializer Save and Load each handle all thirteen fields.
 * The Test0 to Test8 properties turn the current thresholds into display text.
 */
namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    [SPCParamQualifiers("0", "Loads saved values")]
    [SPCParamCalledBy("SPCParametersWindow", "ParametersWindow")]
    [SPCParamCategory("SPC Control Limits Test")]
    [SPCParamClassType(SPCParamClassTypes.ParameterGroup)]
    [SPCParamDescription("Masks and Thresholds for Control Limit Tests")]
    [SPCParamAssociatedClass("HelperLib", "SPCControlTestsParameters", false)]
    public class SPCControlTestsParameters : ParametersRegisterBase, ISerializableObject
    {
        #region Instance's Members

        /// <summary>
        /// Each of these fields must be handled in Clone, Default, SaveToRegistry, GetFromRegistry,
        /// Save and Load; a field left out of one of them keeps its old value on that path.
        /// </summary>
        private RegistryValue<int> _regMaskInd;
        private RegistryValue<int> _regMaskSub;
        private RegistryValue<int> _regT0;
        private RegistryValue<int> _regT1;
        private RegistryValue<int> _regOf1;
        private RegistryValue<int> _regT2;
        private RegistryValue<int> _regOf2;
        private RegistryValue<int> _regT3;
        private RegistryValue<int> _regT4;
        private RegistryValue<int> _regT5;
        private RegistryValue<int> _regT6;
        private RegistryValue<double> _regT7;
        private RegistryValue<double> _regT8;

        #endregion // Instance's Members

        #region Constructor(s)

        public SPCControlTestsParameters(): base("Calculations")
        {
            string key = this.GetRealKey("ControlTest");

            // 1023 is 0x3FF, with all ten low bits set, the top of the "0-3FF" range in the mask
            // attributes.
            _regMaskInd = new RegistryValue<int>(key, "MaskInd", 1023);
            _regMaskSub = new RegistryValue<int>(key, "MaskSub", 1023);
            _regT0 = new RegistryValue<int>(key, "T0", 1);
            // T1 with Of1, and T2 with Of2, work as pairs: Test1 and Test2 read them as "T of Of",
            // so the defaults 2 and 3 read "2 of 3".
            _regT1 = new RegistryValue<int>(key, "T1", 2);
            _regOf1 = new RegistryValue<int>(key, "Of1", 3);
            _regT2 = new RegistryValue<int>(key, "T2", 4);
            _regOf2 = new RegistryValue<int>(key, "Of2", 5);
            _regT3 = new RegistryValue<int>(key, "T3", 8);
            _regT4 = new RegistryValue<int>(key, "T4", 15);
            _regT5 = new RegistryValue<int>(key, "T5", 8);
            _regT6 = new RegistryValue<int>(key, "T6", 8);
            // T7 and T8 are doubles on a 0-100 percent scale; the other settings are counts.
            _regT7 = new RegistryValue<double>(key, "T7", 40.0);
            _regT8 = new RegistryValue<double>(key, "T8", 90.0);
        }

        /// <summary>
        /// Calling the parameterless constructor first makes sure the RegistryValue fields exist
        /// before the property setters write to them. The single mask argument goes into both
        /// MaskInd and MaskSub.
        /// </summary>
        public SPCControlTestsParameters(int mask, int t0, int t1, int of1, int t2, int of2, int t3, int t4, int t5, int t6, double t7, double t8)
            : this()
        {
            MaskInd = mask;
            MaskSub = mask;
            T0 = t0;
            T1 = t1;
            Of1 = of1;
            T2 = t2;
            Of2 = of2;
            T3 = t3;
            T4 = t4;
            T5 = t5;
            T6 = t6;
            T7 = t7;
            T8 = t8;
        }

        #endregion // Constructor(s)

        #region Other Public Method(s)

        public override object Clone()
        {
            // The fresh instance's own fields are replaced by clones of all thirteen of this
            // instance's fields, and BaseKey is copied as a new string.
            SPCControlTestsParameters clone = new SPCControlTestsParameters();

            clone.BaseKey = new string(this.BaseKey.ToCharArray());

            clone._regMaskInd = (RegistryValue<int>)_regMaskInd.Clone();
            clone._regMaskSub = (RegistryValue<int>)_regMaskSub.Clone();
            clone._regT0 = (RegistryValue<int>)_regT0.Clone();
            clone._regT1 = (RegistryValue<int>)_regT1.Clone();
            clone._regOf1 = (RegistryValue<int>)_regOf1.Clone();
            clone._regT2 = (RegistryValue<int>)_regT2.Clone();
            clone._regOf2 = (RegistryValue<int>)_regOf2.Clone();
            clone._regT3 = (RegistryValue<int>)_regT3.Clone();
            clone._regT4 = (RegistryValue<int>)_regT4.Clone();
            clone._regT5 = (RegistryValue<int>)_regT5.Clone();
            clone._regT6 = (RegistryValue<int>)_regT6.Clone();
            clone._regT7 = (RegistryValue<double>)_regT7.Clone();
            clone._regT8 = (RegistryValue<double>)_regT8.Clone();

            return clone;
        }

        /// <summary>
        /// Calls Default on every field. The second constructor sets only Value, so Default does
        /// not bring back values passed to it.
        /// </summary>
        public override void Default()
        {
            this._regMaskInd.Default();
            this._regMaskSub.Default();
            this._regT0.Default();
            this._regT1.Default();
            this._regOf1.Default();
            this._regT2.Default();
            this._regOf2.Default();
            this._regT3.Default();
            this._regT4.Default();
            this._regT5.Default();
            this._regT6.Default();
            this._regT7.Default();
            this._regT8.Default();
        }

        /// <summary>
        /// Writes all thirteen settings to the registry in field order.
        /// </summary>
        public override void SaveToRegistry()
        {
            this._regMaskInd.Save();
            this._regMaskSub.Save();
            this._regT0.Save();
            this._regT1.Save();
            this._regOf1.Save();
            this._regT2.Save();
            this._regOf2.Save();
            this._regT3.Save();
            this._regT4.Save();
            this._regT5.Save();
            this._regT6.Save();
            this._regT7.Save();
            this._regT8.Save();
        }

        /// <summary>
        /// Reads all thirteen settings from the registry in field order, replacing the values in
        /// memory.
        /// </summary>
        public override void GetFromRegistry()
        {
            this._regMaskInd.Read();
            this._regMaskSub.Read();
            this._regT0.Read();
            this._regT1.Read();
            this._regOf1.Read();
            this._regT2.Read();
            this._regOf2.Read();
            this._regT3.Read();
            this._regT4.Read();
            this._regT5.Read();
            this._regT6.Read();
            this._regT7.Read();
            this._regT8.Read();
        }

        #endregion // OtherPublic Method(s)

        #region ISerialiableObject Members

        public string ObjectID { get; set; }

        /// <summary>
        /// Writes the ints with SaveData_Int and the two percent values with SaveData_Double, each
        /// with its name and default.
        /// </summary>
        public void Save(DPSerializerNode serializerNode)
        {
            serializerNode.SaveData_Int(this._regMaskInd.Name, this._regMaskInd.Value, this._regMaskInd.DefaultValue);
            serializerNode.SaveData_Int(this._regMaskSub.Name, this._regMaskSub.Value, this._regMaskSub.DefaultValue);

            serializerNode.SaveData_Int(this._regT0.Name, this._regT0.Value, this._regT0.DefaultValue);

            serializerNode.SaveData_Int(this._regT1.Name, this._regT1.Value, this._regT1.DefaultValue);
            serializerNode.SaveData_Int(this._regOf1.Name, this._regOf1.Value, this._regOf1.DefaultValue);

            serializerNode.SaveData_Int(this._regT2.Name, this._regT2.Value, this._regT2.DefaultValue);
            serializerNode.SaveData_Int(this._regOf2.Name, this._regOf2.Value, this._regOf2.DefaultValue);
            
            serializerNode.SaveData_Int(this._regT3.Name, this._regT3.Value, this._regT3.DefaultValue);

            serializerNode.SaveData_Int(this._regT4.Name, this._regT4.Value, this._regT4.DefaultValue);

            serializerNode.SaveData_Int(this._regT5.Name, this._regT5.Value, this._regT5.DefaultValue);

            serializerNode.SaveData_Int(this._regT6.Name, this._regT6.Value, this._regT6.DefaultValue);

            serializerNode.SaveData_Double(this._regT7.Name, this._regT7.Value, this._regT7.DefaultValue);

            serializerNode.SaveData_Double(this._regT8.Name, this._regT8.Value, this._regT8.DefaultValue);
        }

        public void Load(DPSerializerNode serializerNode)
        {
            // Mirrors Save field by field and type by type, and each value read replaces the
            // current value.
            this._regMaskInd.Value = serializerNode.LoadData_Int(this._regMaskInd.Name, this._regMaskInd.DefaultValue);
            this._regMaskSub.Value = serializerNode.LoadData_Int(this._regMaskSub.Name, this._regMaskSub.DefaultValue);

            this._regT0.Value = serializerNode.LoadData_Int(this._regT0.Name, this._regT0.DefaultValue);

            this._regT1.Value = serializerNode.LoadData_Int(this._regT1.Name, this._regT1.DefaultValue);
            this._regOf1.Value = serializerNode.LoadData_Int(this._regOf1.Name, this._regOf1.DefaultValue);

            this._regT2.Value = serializerNode.LoadData_Int(this._regT2.Name, this._regT2.DefaultValue);
            this._regOf2.Value = serializerNode.LoadData_Int(this._regOf2.Name, this._regOf2.DefaultValue);

            this._regT3.Value = serializerNode.LoadData_Int(this._regT3.Name, this._regT3.DefaultValue);

            this._regT4.Value = serializerNode.LoadData_Int(this._regT4.Name, this._regT4.DefaultValue);

            this._regT5.Value = serializerNode.LoadData_Int(this._regT5.Name, this._regT5.DefaultValue);

            this._regT6.Value = serializerNode.LoadData_Int(this._regT6.Name, this._regT6.DefaultValue);

            this._regT7.Value = serializerNode.LoadData_Double(this._regT7.Name, this._regT7.DefaultValue);

            this._regT8.Value = serializerNode.LoadData_Double(this._regT8.Name, this._regT8.DefaultValue);
        }

        #endregion // ISerialiableObject Members

        #region Properties

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT_HEX,
            "3FF",
            "0-3FF",
            "1023")]
        [SPCParamDescription("Mask for Individuals Chart tests")]
        [SPCParamReasonableRangeValue(true, "0-3FF")]
        public int MaskInd
        {
            get { return this._regMaskInd.Value; }
            // The setter stores any int; the 0-3FF range in the attributes is not checked here.
            set { this._regMaskInd.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT_HEX,
            "3FF",
            "0-3FF",
            "1023")]
        [SPCParamDescription("Mask for Subgroup chart tests")]
        [SPCParamReasonableRangeValue(true, "0-3FF")]
        public int MaskSub 
        {
            get { return this._regMaskSub.Value; }
            set { this._regMaskSub.Value = value; }
        }

        /// <summary>
        /// Of the settings in this class, only T0, T7 and T8 carry SPCParamExternalAccess and
        /// SPCParamRegAccess.
        /// </summary>
        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "1",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "1")]
        [SPCParamDescription("Threshold for test 0")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        [SPCParamExternalAccess()]
        [SPCParamRegAccess()]
        public int T0
        {
            get { return this._regT0.Value; }
            // Stores any int; the setter does not enforce the positive non-zero range named above.
            set { this._regT0.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "2",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "2")]
        [SPCParamDescription("Number of successive points beyond 2 sigma")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int T1
        {
            get { return this._regT1.Value; }

            set { this._regT1.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "3",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "3")]
        [SPCParamDescription("Number of points for T1")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int Of1
        {
            get { return this._regOf1.Value; }

            set { this._regOf1.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "4",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "4")]
        [SPCParamDescription("Number of successive points beyond 1 sigma")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int T2
        {
            get { return this._regT2.Value; }

            set { this._regT2.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "5",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "5")]
        [SPCParamDescription("Number of points for T2")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int Of2
        {
            get { return this._regOf2.Value; }

            set { this._regOf2.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "8",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "8")]
        [SPCParamDescription("Number of successive points on 1 side of center")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int T3
        {
            get { return this._regT3.Value; }

            set { this._regT3.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "15",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "15")]
        [SPCParamDescription("Number of successive points within 1 sigma")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int T4
        {
            get { return this._regT4.Value; }

            set { this._regT4.Value = value; }
        }

        /// <summary>
        /// T5 has the same description text as T2 but its own registry name and a default of 8.
        /// </summary>
        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "8",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "8")]
        [SPCParamDescription("Number of successive points beyond 1 sigma")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int T5
        {
            get { return this._regT5.Value; }

            set { this._regT5.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "8",
            ParamCode.RANGE_INT_POSITIVE_NONZERO,
            "8")]
        [SPCParamDescription("Number of successive increasing/decreasing points")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE_NONZERO)]
        public int T6
        {
            get { return this._regT6.Value; }

            set { this._regT6.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_DOUBLE,
            "40.0",
            "0-100",
            "40")]
        [SPCParamDescription("Test for Lower Percent")]
        [SPCParamReasonableRangeValue(true, "0-100")]
        [SPCParamExternalAccess()]
        [SPCParamRegAccess()]
        public double T7
        {
            get { return this._regT7.Value; }
            set { this._regT7.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_DOUBLE,
            "90.0",
            "0-100",
            "90")]
        [SPCParamDescription("Test for Upper Percent")]
        [SPCParamReasonableRangeValue(true, "0-100")]
        [SPCParamExternalAccess()]
        [SPCParamRegAccess()]
        public double T8
        {
            get { return this._regT8.Value; }
            set { this._regT8.Value = value; }
        }

        /// <summary>
        /// The test texts are built on each read from the current values, so they follow any
        /// threshold change at once; with defaults, Test0 reads "1 point(s) outside of 3 sigma
        /// limit".
        /// </summary>
        public string Test0 { get { return string.Format("{0} point(s) outside of 3 sigma limit", T0); } }

        /// <summary>
        /// With defaults this reads "2 of 3 successive points beyond 2 sigma".
        /// </summary>
        public string Test1 { get { return string.Format("{0} of {1} successive points beyond 2 sigma", T1, Of1); } }

        public string Test2 { get { return string.Format("{0} of {1} successive points beyond 1 sigma", T2, Of2); } }

        public string Test3 { get { return string.Format("{0} successive points on 1 side of center", T3); } }

        public string Test4 { get { return string.Format("{0} successive points within 1 sigma", T4); } }

        public string Test5 { get { return string.Format("{0} successive points beyond 1 sigma", T5); } }

        public string Test6 { get { return string.Format("{0} successive increasing/decreasing points", T6); } }

        /// <summary>
        /// {0} on a double uses the current culture's default format, so the default 40.0 shows as
        /// "40". Test7 uses "&lt;=" while Test8 uses "&gt;".
        /// </summary>
        public string Test7 { get { return string.Format("<= {0} percent of N subgroups in middle 1/3", T7); } }

        public string Test8 { get { return string.Format("> {0} percent of N subgroups in middle 1/3", T8); } }

        #endregion Properties
    }
}
