namespace VideoOS.Recorder
{
    /// <summary>
    /// Command error code
    /// </summary>
    enum UpdateHardwareCommandErrorCode
    {
        /// <summary>
        /// Hardware not found
        /// </summary>
        HardwareNotFound
    }
}
