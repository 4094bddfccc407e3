namespace VideoOS.Recorder
{
    /// <summary>
    /// The configuration parameters used by driver services
    /// </summary>
    public interface IDriverServicesConfig
    {
        /// <summary>
        /// Allow listening for alert events
        /// </summary>
        bool AlertPortEnabled {get;}

        /// <summary>
        /// Gets the alert listen port
        /// </summary>
        int AlertPort {get;}

        /// <summary>
        /// Gets the maximum of the number of simultaneous supported alert spooler requests
        /// </summary>
        int AlertMaxSessions {get;}

        /// <summary>
        /// Gets the host used by the driver services
        /// </summary>
        string Host {get;}
    }
}
