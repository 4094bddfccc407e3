namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Holds information about devices attached to the hardware detected.
    /// </summary>
    [System.Serializable]
    public class DeviceSetupInformation
    {
        /// <summary>
        /// HardwareDriverChannelIdentifier for device.
        /// </summary>
        public string DeviceHwid { get; private set; }

        /// <summary>
        /// Device type.
        /// </summary>
        public string DeviceType { get; private set; }

        /// <summary>
        /// Xml describing the settings for device.
        /// </summary>
        public string SettingsXml { get; private set; }

        /// <summary>
        /// Xml describing the presets for device.
        /// </summary>
        public string PresetsXml { get; private set; }

        /// <summary>
        /// Xml describing the streams for device.
        /// </summary>
        public string Streams { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceHwid">Id of device (HardwareDriverChannelIdentifier).</param>
        /// <param name="deviceType">Type of device.</param>
        /// <param name="settingsXml">Xml describing the settings for device.</param>
        /// <param name="presetsXml">Xml describing the presets for device.</param>
        /// <param name="streams">Xml describing the streams for device.</param>
        public DeviceSetupInformation(string deviceHwid, string deviceType, string settingsXml, string presetsXml, string streams)
        {
            // All values are stored unchecked. This class is binary-serialized inside
            // HardwareSetupInformation, so any new field type must pass DevicesBinder.
            DeviceHwid = deviceHwid;
            DeviceType = deviceType;
            SettingsXml = settingsXml;
            PresetsXml = presetsXml;
            // Streams holds XML, even though its name has no Xml suffix.
            Streams = streams;
        }
    }
}
