using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;


namespace VideoOS.Mobile.ManagementServer {
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class LoginProviders {
        /// <summary>
        /// Get a list of initialized LoginProvider items from management server configuration
        /// Authority specifies the url to be used for service authentication
        /// </summary>
        /// <returns>List of LoginProvider</returns>
        public static ICollection<LoginProvider> GetLoginProviders()
    {
        // The master site's configuration is queried on every call, and nothing is cached.
        try {
            var determinedMasterServer = new VideoOS.Platform.ConfigurationItems.ManagementServer(EnvironmentManager.Instance.MasterSite);
            return determinedMasterServer.LoginProviderFolder.LoginProviders;
            } catch (Exception e) {
                Log.Error("LoginProviders.GetLoginProviders", e.ToString());
                // Null tells ManagementServerOptions to leave LoginProvidersAuthority unset.
                return null;
            }
    }
    }
}
