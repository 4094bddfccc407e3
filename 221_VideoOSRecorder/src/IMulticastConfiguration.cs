namespace VideoOS.Recorder
{
    /// <summary>
    /// Multicast configuration
    /// </summary>
    public interface IMulticastConfiguration
    {
        /// <summary>
        /// Gets the whole session time after last Start or Continue before session is terminated
        /// </summary>
        int SessionLingerSeconds { get; }
    }
}
