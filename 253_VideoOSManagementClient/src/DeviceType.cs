namespace VideoOS.Management.Client
{
    /// <summary>
    /// Different types of devices
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Unknown type
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Camera
        /// </summary>
        Camera = 1,
        /// <summary>
        /// Input
        /// </summary>
        Input = 2,
        /// <summary>
        /// Output
        /// </summary>
        Output = 4,
        /// <summary>
        /// Microphone
        /// </summary>
        Microphone = 8,
        /// <summary>
        /// Speaker
        /// </summary>
        Speaker = 16
    }
}
