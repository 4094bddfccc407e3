namespace VideoOS.Recorder
{
    /// <summary>
    /// Command error code
    /// </summary>
    enum StopHardwareCommandErrorCode
    {
        /// <summary>
        /// Hardware not found
        /// </summary>
        HardwareNotFound
    }
}
