namespace VideoOS.Recorder
{
    /// <summary>
    /// The configuration for driver event listener
    /// </summary>
    public interface IDriverEventListenerConfig
    {
        /// <summary>
        /// Gets or sets the listener port
        /// </summary>
        int Port { get; set; }
    }
}
