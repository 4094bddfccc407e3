namespace VideoOS.Common.Integration.HardwareSetup
{
    /// <summary>
    /// Name templates that can be used to format device names created during hardware setup.
    /// </summary>
    public enum DeviceNameTemplate
    {
        /// <summary>
        /// Device name just uses channel name
        /// </summary>
        Default,
        /// <summary>
        /// Device name template uses the hardware name, channel type, and index. Example "Hardware-Camera-0"
        /// </summary>
        HardwareNameDeviceTypeIndex,
        /// <summary>
        /// Device name template uses the the channel type, index, and hardware name. Example "Camera-0-Hardware"
        /// </summary>
        DeviceTypeIndexHardwareName,
        /// <summary>
        /// Device name template uses the the hardware address, channel type, and index. Example "10.10.10.10-Camera-0"
        /// </summary>
        HardwareAddressDeviceTypeIndex,
        /// <summary>
        /// Device name template uses the the interconnected name and channel name. Example "Interconnected-Camera 1
        /// </summary>

        InterconnectedName,
        // Values the management server (059) uses; appended so that the numbers above stay.
        ChannelNumber,
        DeviceNameIndex,
        DeviceNameLowerCase
    }
}
