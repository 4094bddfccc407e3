using System;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Updates the configuration database with information about access control systems.
    /// </summary>
    public class AccessControlSystemUpdater
    {
        private readonly IServerConfigManager _serverConfigManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlSystemUpdater"/> class.
        /// </summary>
        /// <param name="serverConfigManager">The server config manager.</param>
        public AccessControlSystemUpdater(IServerConfigManager serverConfigManager)
        {
            _serverConfigManager = serverConfigManager;
        }

        /// <summary>
        /// Updates the access control system.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        public void UpdateAccessControlSystem(Guid id, string name)
        {
            if (_serverConfigManager.GetConfigHost(id) == null) //New
            {
                ConfigHostAddressCollection uris = new ConfigHostAddressCollection(new ConfigHostAddress(new Uri("http://localhost")));
                ConfigHost host = new ConfigHost(id, uris, String.Empty, String.Empty, name, ConfigHost.ServerType.XPAccessControlSystem);
                _serverConfigManager.SetConfigHost(host);
            }
            else //Update
            {
                var original = _serverConfigManager.GetConfigHost(id);
                var update = new ConfigHost(id, ConfigHost.ServerType.XPAccessControlSystem, original);
                update.EngineName = name; //Update if it has changed
                // Do not update credentials if they have changed since we do not have that info.

                _serverConfigManager.SetConfigHost(update);
            }
        }
    }
}
