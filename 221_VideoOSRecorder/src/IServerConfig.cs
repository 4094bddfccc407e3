using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Server connection and logging settings read from recorder configuration.
    /// </summary>
    public interface IServerConfig
    {
        /// <summary>
        /// The Management Server to contact
        /// </summary>
        string Address { get; }

        /// <summary>
        /// LagacyWebApi port
        /// </summary>
        int WebApiPort { get; }

        /// <summary>
        /// AuthorizationServer Address.
        /// May not not be configured for 1.0 and 2.0
        /// </summary>
        Uri AuthorizationServerAddress { get; }

        /// <summary>
        /// Enable/Disable logging
        /// </summary>
        bool LogEnabled { get; }

        /// <summary>
        /// Time interval for logging
        /// </summary>
        TimeSpan LogBundleInterval { get; set; }

        /// <summary>
        /// Max number of log calls for each @see LogBundleInterval.
        /// </summary>
        int LogBundleMaxCount { get; set; }
        /// <summary>
        /// Interval between status reports sent to the Management Server.
        /// </summary>
        TimeSpan SendStatusToServerEvery { get; }

        /// <summary>
        /// Interval for checking if database hardware configuration has changed since boot. On some RDBMS using triggers enables a much lower timeout.
        /// Unit in seconds.
        /// </summary>
        TimeSpan ConfigVersionCheckInterval { get; }
    }
}
