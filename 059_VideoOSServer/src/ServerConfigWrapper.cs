namespace VideoOS.Server
{
    /// <summary>
    /// Wrapper for ServerConfig
    /// </summary>
    public class ServerConfigWrapper : IServerConfig
    {
        /// <summary>
        /// IServerConfig implementation - AutomaticActivationDelaySec property
        /// </summary>
        public int AutomaticActivationDelaySec
        {
            // Read on every access rather than cached, so a change to ServerConfig shows up on the
            // next read; the value is in seconds.
            get { return ServerConfig.AutomaticActivationDelaySec; }
        }

        /// <summary>
        /// IServerConfig implementation - AutomaticActivationRetryDelaySec property
        /// </summary>
        public int AutomaticActivationRetryDelaySec
        {
            // Passes ServerConfig's value through unchanged, with no range or zero check.
            get { return ServerConfig.AutomaticActivationRetryDelaySec; }
        }
    }
}
