namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Generic enumeration used for device selections (hardware, camera, microphone, speaker, input, output)
    /// </summary>
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// Camera
        /// </summary>
        CAMERA,
        /// <summary>
        /// Audio
        /// </summary>
        AUDIO,
        /// <summary>
        /// Input
        /// </summary>
        INPUT,
        /// <summary>
        /// Output.
        /// </summary>
        OUTPUT
    }

}
