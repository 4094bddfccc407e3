using System;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.Status
{
    /// <summary>
    /// Factory class for all event server status communication classes.
    /// </summary>
    public class StatusClientFactory
    {
        /// <summary>
        /// Initializes a new instance of the StatusClientFactory class.
        /// </summary>
        public StatusClientFactory()
        {
        }

        /// <summary>
        /// Create method based on the Item provided.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="address">The address of the event server.</param>
        /// <param name="eventServerVersion">The event server version.</param>
        /// <returns>The Communication object.</returns>
        public StatusClient Create(ServerId serverId, string address, int eventServerVersion)
        {
            // Versions 1 and below are rejected before any client is built.
            if (eventServerVersion <= 1)
                throw new Exception("This version of the event server is not supported in the plugin");

            // This ServerId carries no login settings, so it must be checked before the cache
            // lookup below.
            if (serverId.ServerType == "XPE") // special fake ServerId - for System without login server based authorisation
                return new StatusClientToken2(serverId, address, eventServerVersion);
            
            // The result is used without a null check, so a ServerId that has no cached settings
            // throws NullReferenceException here.
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(serverId);
            // Basic users authenticate with a token, not Windows credentials, so they get the
            // token client.
            if (settings.IsBasicUser)
                return new StatusClientToken2(serverId, address, eventServerVersion);
            
            return new StatusClientCredentials(serverId, address, eventServerVersion);
        }
    }
}
