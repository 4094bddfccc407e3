namespace VideoOS.Management.Server
{
    /// <summary>
    /// DeviceTypeSearch Enum
    /// </summary>
    public enum DeviceTypeSearch
    {
        /// <summary>
        /// Query hardware of any device type
        /// </summary>
        All = 0,
        /// <summary>
        /// Query for recording device type
        /// </summary>
        RecordingDevice,
        /// <summary>
        /// Query for camera type
        /// </summary>
        Camera,
        /// <summary>
        /// Query for Microphone type
        /// </summary>
        Microphone,
        /// <summary>
        /// Query for Metadata type
        /// </summary>
        Metadata,
        /// <summary>
        /// Query for Speaker
        /// </summary>
        Speaker,
        /// <summary>
        /// Query for Input
        /// </summary>
        Input,
        /// <summary>
        /// Query for Output
        /// </summary>
        Output,
    }

}
