/*
 * Points the shared command-client wrapper at the plugin command endpoint under the path
 * LPR/PluginCommand and reports communication failures as EventServerCommunicationError.
 */
using System;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.LPR.Common.WCF.Client
{
    // The PluginCommandClientWrapper wraps the PluginCommandClient.
    // It supplies the token of the server's cached login settings for authentication/authorization.
    public class PluginCommandClientWrapper : CommandClientWrapper<PluginCommandClient, IPluginCommand>
    {
        private readonly ServerId _serverId;

        public PluginCommandClientWrapper(ServerId serverId, Uri address)
            : base(
                LoginSettingsCache.GetLoginSettings(serverId), 
                address,
                "LPR/PluginCommand",
                ErrorCode.EventServerCommunicationError)
        {
            _serverId = serverId;
        }

        /// <summary>
        /// Reads the cache again on every call rather than reusing the settings passed to the base
        /// constructor, so a token replaced in the cache later is the one sent.
        /// </summary>
        protected override string GetToken()
        {
            return LoginSettingsCache.GetLoginSettings(_serverId).Token;
        }
    }
}
