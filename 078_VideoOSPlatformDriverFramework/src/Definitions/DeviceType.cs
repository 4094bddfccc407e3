namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Identifies all types of devices.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// A camera device. Also referred to as a "Video" device type.
        /// </summary>
        Camera = 1,

        /// <summary>
        /// A microphone device. Also referred to as an "Audio" device type.
        /// </summary>
        Microphone,

        /// <summary>
        /// A input device. Also referred to as a "Event" device type.
        /// </summary>
        Input,

        /// <summary>
        /// A output device. Also referred to as a "Output" device type.
        /// </summary>
        Output,

        /// <summary>
        /// A speaker device. Also referred to as a "Speaker" device type.
        /// </summary>
        Speaker,

        /// <summary>
        /// A metadata device.
        /// </summary>
        Metadata,
    }
}
