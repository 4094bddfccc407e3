using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using VideoOS.Platform.Data.HardwareDeviceDefinitions;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Can be used by external hardware drivers to create SPP files
    /// </summary>
    public class HardwareDefinition
    {
        readonly PhysicalAddress _macAddress;
        readonly String _model;
        readonly List<MetadataDeviceDefintion> _metadataDevices = new List<MetadataDeviceDefintion>();
        readonly List<CameraDeviceDefinition> _cameraDevices = new List<CameraDeviceDefinition>();
        readonly List<MicrophoneDeviceDefinition> _micDevices = new List<MicrophoneDeviceDefinition>();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="macAddress"></param>
        /// <param name="model"></param>
        public HardwareDefinition(
            PhysicalAddress macAddress,
            String model)
        {
            // Null and blank models are rejected separately: null raises ArgumentNullException,
            // blank or whitespace raises ArgumentException.
            if (macAddress == null) throw new ArgumentNullException("macAddress");
            if (model == null) throw new ArgumentNullException("model");
            if (string.IsNullOrWhiteSpace(model)) throw new ArgumentException("model");


            _macAddress = macAddress;
            _model = model;
        }


        /// <summary>
        /// Required -  The MacAddress identifying this hardware device
        /// </summary>
        public PhysicalAddress MacAddress { get { return _macAddress; } }

        /// <summary>
        /// Required -  The model name used for this hardware device
        /// </summary>
        public String Model { get { return _model; } }

        /// <summary>
        /// Optional - Present if the hardware driver support this information.
        /// MeltaLio SmartClients and Servers > 10.3 make use of the firmware information to determine if a hardware device should be replaced.
        /// For example: Vendor Appliance have requested this, since a specific plugin support certain firmware releases, and no other.
        /// </summary>
        public String Firmware { get; set; }

        /// <summary>
        /// Optional - Present if the hardware driver support this information.
        /// MeltaLio SmartClients and Servers > 10.3 make use of the SerialNr information to determine if a hardware device should be replaced.
        /// For example: Vendor Appliance have requested this, since a specific plugin support certain SerialNr numbers, and no other.
        /// </summary>
        public String SerialNr { get; set; }

        /// <summary>
        /// Optional -  A list of one or more MetadataDevice's that this hardware device has
        /// </summary>
        public List<MetadataDeviceDefintion> MetadataDevices { get { return _metadataDevices; } }

        /// <summary>
        /// Optional -  A list of one or more CameraDevice's that this hardware device has
        /// </summary>
        public List<CameraDeviceDefinition> CameraDevices { get { return _cameraDevices; } }

        /// <summary>
        /// Optional -  A list of one or more MicDevice's that this hardware device has
        /// </summary>
        public List<MicrophoneDeviceDefinition> MicrophoneDevices { get { return _micDevices; } }

        /// <summary>
        /// Converts this HardwareDefinition to a list of IDictionary[String,String]
        /// </summary>
        /// <returns></returns>
        public IDictionary<String, String> GenerateParameters()
        {
            return GenerateParameters(null);
        }

        /// <summary>
        /// Converts this HardwareDefinition to a list of IDictionary[String,String]
        /// In this version we will try to use current actual setting from the MediaProviderService if present
        /// </summary>
        /// <param name="mediaProviderService"></param>
        /// <returns></returns>
        public IDictionary<String, String> GenerateParameters(MediaProviderService mediaProviderService)
        {
            // Only zero or one camera is accepted; more throws before any parameter is built.
            if (_cameraDevices.Count > 1)
                throw new InvalidOperationException("The DRARIVEL driver currently does not support more than one camera device per hardware device");

            const string microphonePrefix = "MicStream.";
            const string metadataPrefix = "MDStream.";

            IDictionary<String, String> propertyBag = new Dictionary<String, String>();
            // Keys are fixed names; Firmware and SerialNr fall back to "NotSupported" when not
            // set.
            propertyBag.Add("Mac", _macAddress.ToString());
            propertyBag.Add("Model", _model);
            propertyBag.Add("Firmware", Firmware ?? "NotSupported");
            propertyBag.Add("SerialNr", SerialNr ?? "NotSupported");

            // Counts use the invariant culture so the numbers are formatted the same on every
            // machine.
            propertyBag.Add("MDStreamCount", _metadataDevices.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            propertyBag.Add("NumVideoCh", _cameraDevices.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            propertyBag.Add("MicStreamCount", _micDevices.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (_cameraDevices.Count == 1)
                _cameraDevices[0].GenerateDeviceParameters(propertyBag);
            for (int micIndex = 0; micIndex < _micDevices.Count; micIndex++)
            {
                // Microphone prefixes end with a dot, e.g. "MicStream.0."; metadata prefixes below
                // do not, e.g. "MDStream.0".
                string proppname = microphonePrefix + micIndex.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".";
                _micDevices[micIndex].GenerateDeviceParameters(proppname, propertyBag);
            }
            for (int mdIndex = 0; mdIndex < _metadataDevices.Count; mdIndex++)
            {
                string proppname = metadataPrefix + mdIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
                IDictionary<string, string> currentMetadataSettings = null;
                if (mediaProviderService != null)
                {
                    // Notice: MetadataChannelNumber is 1 based so will always be index number plus 1
                    MetadataProviderChannel ch = mediaProviderService.GetMetadataProviderChannel(mdIndex+1);
                    if (ch != null)
                    {
                        currentMetadataSettings = ch.ParameterDictionary;
                    }
                }

                // When no service or channel is found, current settings stay null and only the
                // device definition is used.
                _metadataDevices[mdIndex].GenerateDeviceParametersWithCurrent(proppname, propertyBag, currentMetadataSettings);
            }
            return propertyBag;
        }
    }
}
