using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Capabilities for devices may be specified in metadata.
    /// The presence of specific capabilites may be used by the smart client
    /// or rule system to select different behavior depending on capabilities
    /// of the device.
    /// </summary>
    public sealed class EnumCapability : MetadataDeviceCapability
    {
        private readonly List<EnumCapabilityValue> _enumValues = new List<EnumCapabilityValue>();

        /// <summary>
        /// Default value for this capability
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Values that may be assigned to device parameter.
        /// </summary>
        public List<EnumCapabilityValue> EnumValues
        {
            get { return _enumValues; }
        }

        /// <summary>
        /// Read-only type information
        /// </summary>
        internal override string CapabilityType
        {
            get { return "Enum"; }
        }

        /// <summary>
        /// Copy subclass-relevant parameters into parameter list for publishing to event server
        /// </summary>
        /// <param name="capabilityPrefix">Property key prefix</param>
        /// <param name="parameters">Dictionary to which to add parameters</param>
        internal override void WriteSubclassParameters(string capabilityPrefix, IDictionary<string, string> parameters)
        {
            // Dictionary.Add throws on duplicate keys, so writing the same prefix twice into one
            // dictionary fails.
            parameters.Add(capabilityPrefix + ".Default", DefaultValue);
            // Values use keys "<prefix>.0", "<prefix>.1" and so on; with 2 values the keys are
            // Count="2", then 0.* and 1.*.
            parameters.Add(capabilityPrefix + ".Count", _enumValues.Count.ToString(CultureInfo.InvariantCulture));
            for (int enumValueIndex = 0; enumValueIndex < _enumValues.Count; enumValueIndex++)
            {
                // The invariant culture keeps the index digits the same on every machine.
                string valuePrefix = capabilityPrefix + "." + enumValueIndex.ToString(CultureInfo.InvariantCulture);
                _enumValues[enumValueIndex].GenerateEnumValueParameters(valuePrefix, parameters);
            }
        }
    }

    /// <summary>
    /// One value in an enum list, with display parameters
    /// </summary>
    public class EnumCapabilityValue
    {
        /// <summary>
        /// Tagname
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Internal ID
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Display internal ID
        /// </summary>
        public Guid DisplayId { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Populate property dictionary with parameters defining this enum 
        /// value.
        /// </summary>
        /// <param name="valuePrefix">Property key prefix</param>
        /// <param name="parameters">Dictionary to which to add parameters</param>
        internal void GenerateEnumValueParameters(string valuePrefix, IDictionary<string, string> parameters)
        {
            parameters.Add(valuePrefix + ".Name", Name);
            // Guid.ToString() gives the "D" format with hyphens.
            parameters.Add(valuePrefix + ".GUID", Id.ToString());
            parameters.Add(valuePrefix + ".Disp.Name", DisplayName);
            parameters.Add(valuePrefix + ".Disp.GUID", DisplayId.ToString());
            parameters.Add(valuePrefix + ".Value", Value);
        }
    }
}
