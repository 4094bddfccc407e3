using System;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Each Configurationitem has a ServerConfiguration to be able to read/write to the specific server.
    /// </summary>
    public abstract class ConfigurationItem : IConfigurationItem
    {
        private Guid _serverId;
        private IServerConfiguration _serverConfiguration;
        /// <summary>
        /// Set a unique server Id (across servers).
        /// </summary>
        virtual public Guid ServerId
        {
            get
            {
                return _serverId;
            }
            // Only code in the same assembly can set the id after construction; outside callers
            // must pass it to the constructor.
            internal set
            {
                _serverId = value;
            }
        }
        /// <summary>
        /// Each server has secials on how configurations are kept and the communication is done.
        /// </summary>
        public IServerConfiguration ServerConfig
        {
            get
            {
                return _serverConfiguration;
            }
            internal set
            {
                _serverConfiguration = value;
            }
        }


        /// <summary>
        /// The internal constructor leaves both the server id and configuration unset, so
        /// in-assembly callers must assign them through the internal setters.
        /// </summary>
        internal ConfigurationItem()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serverConfiguration">
        /// Configuration w. server specific interface.
        /// </param>
        public ConfigurationItem(IServerConfiguration serverConfiguration)
        {
            _serverConfiguration = serverConfiguration;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverConfiguration">
        /// Configuration w. server specific interface.
        /// </param>
        /// <param name="serverId">
        /// Unique server id making this configuration.
        /// </param>
        public ConfigurationItem(IServerConfiguration serverConfiguration, Guid serverId) : this(serverConfiguration)
        {
            _serverId = serverId;
        }
    }
}
