using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Failover server configuration interface
    /// </summary>
    public interface IFailoverServerConfig
    {
        /// <summary>
        /// Gets the failover group ID
        /// </summary>
        Guid FailoverId { get; }

        /// <summary>
        /// Gets a value indicating whether this service is instance of a failover server
        /// </summary>
        bool InstalledAsFailoverServer { get; }

        /// <summary>
        /// Gets a value indicating whether this failover service instance is hot standby 
        /// or cold standby, or false if not installed as failover
        /// </summary>
        bool IsHotStandby { get; }

        /// <summary>
        /// Gets or sets the failover server listen port
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Gets the maximum size of a failover server token
        /// </summary>
        int TokenMaxSize { get; }
    }
}
