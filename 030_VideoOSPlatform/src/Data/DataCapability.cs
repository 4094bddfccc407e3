using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Integer metadata capability. Used to let the user adjust an amount of metadata in live clients.
    /// C# example: <code source="..\Samples\MetadataCapabilitySamples.cs" region="ValidTimeCapability"/>
    /// C++/CLI example: <code source="..\Samples-cppcli\MetadataCapabilitySamples.h" region="Valid Time Capability"/>
    /// </summary>
    public sealed class DataCapability : MetadataDeviceCapability
    {
        /// <summary>
        /// Create a number of properties that define the range of values for the capability.
        /// The min value is the available value for the slider to the far left.
        /// The max value corresponds to the far right of the slider.
        /// The resolution defines the intervals between the min and max values.
        /// </summary>
        public int Minimum { get; set; }

        /// <summary>
        /// Create a number of properties that define the range of values for the capability.
        /// </summary>
        public int Maximum { get; set; }

        /// <summary>
        /// Create a number of properties that define the range of values for the capability.
        /// The resolution defines the intervals between the min and max values.
        /// </summary>
        public int Resolution { get; set; }

        /// <summary>
        /// The default value of the valid time capability
        /// </summary>
        public int Default { get; set; }

        /// <summary>
        /// Returns a defanilt ValidTime capability, intended to live under /Capabilities/Metadata. 
        /// </summary>
        public static DataCapability CreateValidTimeCapability()
        {
            // Gives the default valid-time slider: 1 to 3600 seconds in steps of 1, starting at 3.
            // Each call returns a new instance.
            var validTime = new DataCapability
            {
                Name = "ValidTime",
                TypeName = "ValidTimeType",
                TypeId = new Guid("ED0E8CFD-58BA-4334-8B47-111AA5D255C6"),
                TypeDisplayName = "Valid time (seconds)",
                TypeDisplayId = new Guid("8A829256-3594-4BA1-AEAA-8A0AFB5287F5"),
                Minimum = 1,
                Maximum = 3600,
                Resolution = 1,
                Default = 3
            };

            return validTime;
        }

        internal override string CapabilityType => "Data";

        /// <summary>
        /// Each key is added with Add, so a dictionary that already holds one of these prefixed
        /// keys throws ArgumentException.
        /// </summary>
        internal override void WriteSubclassParameters(string capabilityPrefix, IDictionary<string, string> parameters)
        {
            // Invariant formatting keeps the numbers free of locale-specific group separators.
            parameters.Add(capabilityPrefix + ".Minimum", Minimum.ToString(CultureInfo.InvariantCulture));
            parameters.Add(capabilityPrefix + ".Maximum", Maximum.ToString(CultureInfo.InvariantCulture));
            parameters.Add(capabilityPrefix + ".Resolution", Resolution.ToString(CultureInfo.InvariantCulture));
            parameters.Add(capabilityPrefix + ".Default", Default.ToString(CultureInfo.InvariantCulture));
        }
    }
}
