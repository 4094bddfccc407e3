namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Designates the type of Recorer
    /// </summary>
    public enum RecorderType
    {
        /// <summary>
        /// Recorder is an Enterprise (License based recorder)
        /// </summary>
        Enterprise,
        /// <summary>
        /// Recorder is a Corporate (hardware driver based recorder)
        /// </summary>
        Corporate
    }
}
