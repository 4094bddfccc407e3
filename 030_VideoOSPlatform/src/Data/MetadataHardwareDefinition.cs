using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Describes the metadata hardware device and its parameters
    /// </summary>
    public class MetadataHardwareDefinition
    {
        /// <summary>
        /// Gets/Sets the device Mac-Address
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// Gets/Sets the device Firmware number
        /// </summary>
        public string Firmware { get; set; }

        /// <summary>
        /// Gets/Sets the device Serial Number
        /// </summary>
        public string SerialNr { get; set; }

        /// <summary>
        /// Gets the devices metadata stream
        /// </summary>
        public List<MetadataDeviceDefintion> MetadataDevices
        {
            get { return _metadataDevices; }
        }

        private readonly List<MetadataDeviceDefintion> _metadataDevices = new List<MetadataDeviceDefintion>();

        /// <summary>
        /// Generates as Dictionary containing all the parameters for the list of MetadataDevices
        /// </summary>
        /// <returns>Dictionary describing the device</returns>
        public IDictionary<string, string> GenerateParameters()
        {
            // A null MAC, firmware or serial number is written as "NotSupported", so these keys
            // are always present and never null.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "Mac", MacAddress ?? "NotSupported" },
                { "Firmware", Firmware ?? "NotSupported" },
                { "SerialNr", SerialNr ?? "NotSupported" },
                { "Model", "MetadataProvider" },
                { "Codec", "Metadata" },
                { "CodecList", "Metadata" },
                { "MDStreamCount", MetadataDevices.Count.ToString(CultureInfo.InvariantCulture) }
            };


            // Each device gets "MDStream." plus its index in invariant culture, e.g. the second
            // device writes under "MDStream.1".
            for (int i = 0; i < _metadataDevices.Count; i++)
            {
                string metadataDevicePrefix = "MDStream." + i.ToString(CultureInfo.InvariantCulture);
                // The overload used here takes no current values, so the returned parameters hold
                // no ".Value" keys.
                _metadataDevices[i].GenerateDeviceParameters(metadataDevicePrefix, parameters);
            }

            return parameters;
        }

        /// <summary>
        /// Creates a GPS hardware.
        /// </summary>
        /// <returns></returns>
        public static MetadataHardwareDefinition CreateGpsHardware()
        {
            // Same layout as CreateGpsDevice, wrapped as the only device of a new hardware
            // definition.
            return new MetadataHardwareDefinition
            {
                MetadataDevices = { new MetadataDeviceDefintion { MetadataTypes = { MetadataTypeDefinition.CreateGpsDefinition() } } }
            };
        }
    }
}
