using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.LogServer.Communication.DRARIVEL
{
    // VideoOS.Common.Utilities (for LogManager) also holds a VideoOS.Configuration namespace.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Class allowing to get predefined parameters from DRARIVEL environment.
    /// </summary>
    internal class EnvironmentWrapper: IEnvironmentWrapper
    {
        private readonly Configuration _configuration;
        private readonly ServerId _serverId;

        /// <summary>
        /// This lets callers test for DRARIVEL before constructing a wrapper, because the constructor
        /// throws when Configuration.Instance is null.
        /// </summary>
        public static bool IsInitialized => Configuration.Instance != null;

        public EnvironmentWrapper()
        {
            if (Configuration.Instance == null)
            {
                throw new DRARIVELEnvironmentNotInitializedException();
            }

            // Configuration is captured once. ServerId and LoginSettings are still read from it
            // and from the cache on every access, so each caller sees the current login state.
            _configuration = Configuration.Instance;
        }

        /// <summary>
        /// A wrapper for the given server of the environment (a site other than the one logged in
        /// to first); null means the environment's own server.
        /// </summary>
        public EnvironmentWrapper(ServerId serverId) : this()
        {
            _serverId = serverId;
        }

        /// <summary>
        /// Gets current <see cref="ServerId"/> in a read-only manner.
        /// </summary>
        public ServerId ServerId => _serverId ?? _configuration.ServerFQID.ServerId;

        /// <summary>
        /// Gets current <see cref="LoginSettings"/> in a read-only manner.
        /// </summary>
        public LoginSettings LoginSettings => LoginSettingsCache.GetLoginSettings(ServerId);

        /// <summary>
        /// Get service info for all registered services of specified type.
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public IEnumerable<Configuration.ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType)
        {
            IEnumerable<Configuration.ServiceURIInfo> registeredServiceUriInfo = _configuration.GetRegisteredServiceUriInfo(serviceType, ServerId);
            // A null result becomes an empty sequence, so callers can enumerate without a null
            // check.
            return registeredServiceUriInfo ?? Enumerable.Empty<Configuration.ServiceURIInfo>();
        }
    }
}
