namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The type of target stored in an ActionTarget
    /// </summary>
    public enum ActionTargetType
    {
        /// <summary>
        /// The type is not specified.
        /// </summary>
        Unspecified,

        /// <summary>
        /// The target designates a device.
        /// </summary>
        Device,

        /// <summary>
        /// The target designates a DRARIVEL plugin.
        /// </summary>
        DRARIVEL,

        DeviceGroup = 0x00000004,

        DeviceOrDeviceGroup = Device | DeviceGroup,

        MultiDevice = 0x00000008,

        MarkedResource = 0x00000010,

        DeviceItem = 0x00000020,

        AllSources = 0x00000040,

        Recorder = 0x00000080,

        CameraOrMicrophone = 0x00000100,

        NoAction = 0x00000200,

        None = Unspecified,

        /// <summary>
        /// The device target under the names that the servers' rule actions give it: the device
        /// ids of an action, and on the management server the targets that the recording server
        /// of each device executes.
        /// </summary>
        DeviceIds = Device,

        DeviceId = Device,

        Server = Device,
    }
}
