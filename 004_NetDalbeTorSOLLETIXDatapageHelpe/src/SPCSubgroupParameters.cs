/*
 * Holds the subgroup settings for SPC file import: subgroup size and the minimum and maximum
 * number of subgroups, each a RegistryValue under the key from GetRealKey("SubgroupParameters").
 * Like the other parameter groups, it clones, resets, saves to and reads from the registry, and
 * saves to and loads from a DPSerializerNode. The properties expose the current values.
 */
namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    [SPCParamQualifiers("0", "Loads saved values")]
    [SPCParamCalledBy("SPCParametersWindow", "ParametersWindow")]
    [SPCParamCategory("SPC Files Import")]
    [SPCParamClassType(SPCParamClassTypes.ParameterGroup)]
    [SPCParamDescription("Subgroup Parameters")]
    [SPCParamAssociatedClass("HelperLib", "SPCSubgroupParameters", false)]
    public class SPCSubgroupParameters : ParametersRegisterBase, ISerializableObject
    {
        #region Instance's Members

        private RegistryValue<int> _regSubgroupSize;
        private RegistryValue<int> _regMinSubgroups;
        private RegistryValue<int> _regMaxSubgroups;

        #endregion // Instance's Members

        #region Constructor(s)

        public SPCSubgroupParameters(): base("Calculations")
        {
            string key = this.GetRealKey("SubgroupParameters");

            // Defaults: subgroups of 3, with at least 3 and at most 200 subgroups.
            _regSubgroupSize = new RegistryValue<int>(key, "SubgroupSize", 3);
            _regMinSubgroups = new RegistryValue<int>(key, "MinSubgroups", 3);
            _regMaxSubgroups = new RegistryValue<int>(key, "MaxSubgroups", 200);
        }

        #endregion // Constructor(s)

        #region Other Public Method(s)

        public override object Clone()
        {
            // The fresh instance's own fields are replaced by clones of this instance's three
            // fields, and BaseKey is copied as a new string.
            SPCSubgroupParameters clone = new SPCSubgroupParameters();

            clone.BaseKey = new string(this.BaseKey.ToCharArray());

            clone._regSubgroupSize = (RegistryValue<int>)_regSubgroupSize.Clone();
            clone._regMinSubgroups = (RegistryValue<int>)_regMinSubgroups.Clone();
            clone._regMaxSubgroups = (RegistryValue<int>)_regMaxSubgroups.Clone();

            return clone;
        }

        /// <summary>
        /// Calls Default on each of the three fields; the registry is untouched until
        /// SaveToRegistry runs.
        /// </summary>
        public override void Default()
        {
            this._regSubgroupSize.Default();
            this._regMinSubgroups.Default();
            this._regMaxSubgroups.Default();
        }

        public override void SaveToRegistry()
        {
            this._regSubgroupSize.Save();
            this._regMinSubgroups.Save();
            this._regMaxSubgroups.Save();
        }

        public override void GetFromRegistry()
        {
            this._regSubgroupSize.Read();
            this._regMinSubgroups.Read();
            this._regMaxSubgroups.Read();
        }

        #endregion // OtherPublic Method(s)

        #region ISerialiableObject Members
        /// <summary>
        /// Plain auto-property; nothing in this class sets or reads it.
        /// </summary>
        public string ObjectID { get; set; }

        public void Save(DPSerializerNode serializerNode)
        {
            // Save and Load handle the settings in the same order, maximum, minimum, then size,
            // which is the reverse of the field order used elsewhere.
            serializerNode.SaveData_Int(this._regMaxSubgroups.Name, this._regMaxSubgroups.Value, this._regMaxSubgroups.DefaultValue);
            serializerNode.SaveData_Int(this._regMinSubgroups.Name, this._regMinSubgroups.Value, this._regMinSubgroups.DefaultValue);
            serializerNode.SaveData_Int(this._regSubgroupSize.Name, this._regSubgroupSize.Value, this._regSubgroupSize.DefaultValue);
        }

        public void Load(DPSerializerNode serializerNode)
        {
            // Each value read replaces the current one, with the field's name and DefaultValue
            // passed in.
            this._regMaxSubgroups.Value = serializerNode.LoadData_Int(this._regMaxSubgroups.Name, this._regMaxSubgroups.DefaultValue);
            this._regMinSubgroups.Value = serializerNode.LoadData_Int(this._regMinSubgroups.Name, this._regMinSubgroups.DefaultValue);
            this._regSubgroupSize.Value = serializerNode.LoadData_Int(this._regSubgroupSize.Name, this._regSubgroupSize.DefaultValue);
        }

        #endregion // ISerialiableObject Members

        #region Properties
        /// <summary>
        /// SubgroupSize declares a 0-100 range, while MinSubgroups and MaxSubgroups use
        /// RANGE_INT_POSITIVE.
        /// </summary>
        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "3",
            "0-100",
            "3")]
        [SPCParamDescription("Size of Subgroup")]
        [SPCParamReasonableRangeValue(true, "0-100")]
        [SPCParamExternalAccess()]
        [SPCParamRegAccess()]
        public int SubgroupSize
        {
            get { return this._regSubgroupSize.Value; }

            set { this._regSubgroupSize.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "3",
            ParamCode.RANGE_INT_POSITIVE,
            "3")]
        [SPCParamDescription("Minimum number of subgroups allowed")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE)]
        [SPCParamExternalAccess()]
        [SPCParamRegAccess()]
        public int MinSubgroups
        {
            get { return this._regMinSubgroups.Value; }

            // No setter checks that MinSubgroups stays at or below MaxSubgroups; each value is
            // stored as given.
            set { this._regMinSubgroups.Value = value; }
        }

        [SPCParamQualifiers("0",
            ParamCode.DATATYPE_INT,
            "200",
            ParamCode.RANGE_INT_POSITIVE,
            "200")]
        [SPCParamDescription("Maximum number of subgroups allowed")]
        [SPCParamReasonableRangeValue(true, ParamCode.RANGE_INT_POSITIVE)]
        [SPCParamExternalAccess()]
        [SPCParamRegAccess()]
        public int MaxSubgroups
        {
            get { return this._regMaxSubgroups.Value; }

            // Stores any int; the positive range in the attributes is not checked here.
            set { this._regMaxSubgroups.Value = value; }
        }

        #endregion // Properties
    }
}
