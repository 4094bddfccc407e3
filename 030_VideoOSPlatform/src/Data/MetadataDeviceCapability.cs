using System;
using System.Collections.Generic;


namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Describes a generic metadata device capability metadata type of Capability.
    /// </summary>
    /// <remarks>Subclasses are also compared to determine extra capability type data, values etc.</remarks>
    public abstract class MetadataDeviceCapability
    {
        /// <summary>
        /// Value written under the ".Type" key, so the registered parameters record which subclass
        /// of capability this is.
        /// </summary>
        internal abstract string CapabilityType { get; }

        /// <summary>
        /// Runs after the common keys are written, so a subclass must use keys under the prefix
        /// that differ from those, or Dictionary.Add throws.
        /// </summary>
        internal abstract void WriteSubclassParameters(string capabilityPrefix, IDictionary<string, string> parameters);

        /// <summary>
        /// Gets/Sets name of capability instance
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/Sets the metadata type name for the capability. #Plugin#Vendor#Stream#CapType1"
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Gets/Sets the metadata type Id for the capability.
        /// </summary>
        public Guid TypeId { get; set; }

        /// <summary>
        /// Gets/Sets a meaningful name for the capability metadata type.
        /// </summary>
        public string TypeDisplayName { get; set; }

        /// <summary>
        /// Gets/Sets the metadata type Id for display value id of the capability.
        /// </summary>
        public Guid TypeDisplayId { get; set; }

        /// <summary>
        /// Same as the overload below with no current values, so no ".Value" key is written.
        /// </summary>
        internal void GenerateDeviceCapabilityParameters(string capabilityPrefix, IDictionary<string, string> parameters)
        {
            GenerateDeviceCapabilityParametersWithCurrent(capabilityPrefix, parameters, null);
        }

        internal void GenerateDeviceCapabilityParametersWithCurrent(string capabilityPrefix, IDictionary<string, string> parameters, IDictionary<string, string> currentValues)
        {
            // Add throws on a duplicate key, so each capability needs its own prefix and this
            // method can run only once per prefix on a dictionary.
            parameters.Add(capabilityPrefix + ".Type", CapabilityType);
            parameters.Add(capabilityPrefix + ".Cap.Name", Name);
            parameters.Add(capabilityPrefix + ".Type.Name", TypeName);
            parameters.Add(capabilityPrefix + ".Type.GUID", TypeId.ToString());
            parameters.Add(capabilityPrefix + ".Type.Disp.Name", TypeDisplayName);
            parameters.Add(capabilityPrefix + ".Type.Disp.GUID", TypeDisplayId.ToString());

            // Subclass keys come after the common keys and before the optional ".Value" key.
            WriteSubclassParameters(capabilityPrefix, parameters);
            if (currentValues != null)
            {
                string value = null;
                // The current value is looked up by capability Name, not by prefix, so two
                // capabilities with the same Name get the same value. A null Name makes
                // TryGetValue throw on a Dictionary.
                if (currentValues.TryGetValue(Name, out value))
                {
                    parameters.Add(capabilityPrefix + ".Value", value);
                }
            }
        }
    }
}
