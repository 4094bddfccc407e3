namespace VideoOS.Recorder
{
    /// <summary>
    /// Settings for checking hardware configuration.
    /// </summary>
    public interface IHardwareCheckConfig
    {
        /// <summary>
        /// Gets the frequency in seconds for checking hardware settings in configuration.
        /// </summary>
        /// <returns>The frequency for checking hardware settings in configuration.</returns>
        int CheckFrequency { get; }
    }
}
