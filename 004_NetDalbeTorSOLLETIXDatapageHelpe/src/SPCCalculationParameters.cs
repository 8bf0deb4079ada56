/*
 * Groups four calculation parameter sets (control tests, capability thresholds, subgroups and
 * control charts) into one object. That object can be copied and written to or read from a
 * serializer node. The parameterless constructor creates every part, so none starts null. A shared
 * instance is reachable through Current. Save and Load use the same four names in the same order,
 * so the two must change together.
 */
using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class SPCCalculationParameters : ISerializableObject, ICloneable
    {
        #region Sub-parameters instance

        public SPCCalculationParameters()
        {
            ControlTestParams = new SPCControlTestsParameters();
            CapabilityThresholdParams = new SPCCapabilityThresholdParameters();
            SubgroupParams = new SPCSubgroupParameters();
            ControlChartsParams = new SPCControlChartsParameters();
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The new object's own freshly built parts are replaced by whatever each part's Clone
            // returns, instead of being shared by reference with this object.
            SPCCalculationParameters cloneCalcParams = new SPCCalculationParameters();
            cloneCalcParams.ControlTestParams = (SPCControlTestsParameters)ControlTestParams.Clone();
            cloneCalcParams.CapabilityThresholdParams = (SPCCapabilityThresholdParameters)CapabilityThresholdParams.Clone();
            cloneCalcParams.SubgroupParams = (SPCSubgroupParameters)SubgroupParams.Clone();
            cloneCalcParams.ControlChartsParams = (SPCControlChartsParameters)ControlChartsParams.Clone();
            return cloneCalcParams;
        }

        #endregion

        #region ISerializableObject Members
        public string ObjectID
        {
            get;
            set;
        }

        public void Save(DPSerializerNode serializerNode)
        {
            serializerNode.SaveObjectReference("ControlTestParams", ControlTestParams);
            serializerNode.SaveObjectReference("CapabilityThresholdParams", CapabilityThresholdParams);
            serializerNode.SaveObjectReference("SubgroupParams", SubgroupParams);
            serializerNode.SaveObjectReference("ControlChartsParams", ControlChartsParams);
        }

        public void Load(DPSerializerNode serializerNode)
        {
            // Load hands the existing part objects to the node under the names Save used, so these
            // names must match those in Save exactly.
            serializerNode.LoadObjectReference("ControlTestParams", ControlTestParams);
            serializerNode.LoadObjectReference("CapabilityThresholdParams", CapabilityThresholdParams);
            serializerNode.LoadObjectReference("SubgroupParams", SubgroupParams);
            serializerNode.LoadObjectReference("ControlChartsParams", ControlChartsParams);
        }
        #endregion
        #region Properties
        public SPCControlTestsParameters ControlTestParams
        {
            get;
            set;
        }
        public SPCCapabilityThresholdParameters CapabilityThresholdParams
        {
            get;
            set;
        }
        public SPCSubgroupParameters SubgroupParams
        {
            get;
            set;
        }
        public SPCControlChartsParameters ControlChartsParams
        {
            get;
            set;
        }
        #endregion
        #region Current
        /// <summary>
        /// Created once when the class is first used. Current has no setter, so callers change the
        /// shared settings through its part properties.
        /// </summary>
        static SPCCalculationParameters _current = new SPCCalculationParameters();
        public static SPCCalculationParameters Current
        {
            get
            {
                return _current;
            }
        }
        #endregion

        #region Save & Load

        /// <summary>
        /// Constant name for this group of settings; nothing inside this class reads it.
        /// </summary>
        public const string NameInRegistry = "Calculations";
        #endregion
    }
}
