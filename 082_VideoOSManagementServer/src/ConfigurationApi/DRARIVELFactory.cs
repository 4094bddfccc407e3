/*
 * Sets up the process-wide VideoOS platform singletons once per process, from the management
 * server's own information. CheckAndInitialize reads the server information for the request,
 * derives a URI from it with GetServerUri, then installs a DRARIVELConfiguration and an
 * initialized DRARIVELEnvironmentManager and registers login settings for that URI.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class DRARIVELFactory
    {
        private static readonly object _lockObject = new Object();

        /// <summary>
        /// Uses double-checked locking: the outer check skips the lock once the configuration
        /// exists, and the inner check stops a second waiting thread from building it again.
        /// </summary>
        internal static void CheckAndInitialize(IGeminiRequestContext requestContext)
        {
            if (VideoOS.Platform.Configuration.Instance == null)
            {
                lock (_lockObject)
                {
                    if (VideoOS.Platform.Configuration.Instance == null)
                    {
                        ServerInformation serverInformation = ServerInformation.GetServerInformation(requestContext);

	                    // If the Id cannot be parsed, a trace line is written and serverId keeps
	                    // its default, Guid.Empty, which is then used for both the configuration
	                    // and the login settings.
	                    if (!Guid.TryParse(serverInformation.Id, out var serverId))
	                    {
                            System.Diagnostics.Trace.WriteLine("DRARIVELConfiguration: No Mgt Server Id ???");
	                    }
                        var uri = GetServerUri(serverInformation);
                        VideoOS.Platform.Configuration.Instance = new DRARIVELConfiguration(serverId, serverInformation.Name, uri.Host, uri.Port);
                        DRARIVELEnvironmentManager environmentManager = new DRARIVELEnvironmentManager();
                        environmentManager.Initialize();
                        VideoOS.Platform.EnvironmentManager.Instance = environmentManager;
                        // The login settings use an empty NetworkCredential and the server's
                        // ComputerName, with the same URI and server id as the configuration.
                        LoginSettingsCache.AddLoginSettings(new LoginSettings(uri, new System.Net.NetworkCredential(), serverId, serverInformation.ComputerName, false));
                    }
                }
            }
        }

        private static Uri GetServerUri(ServerInformation serverInformation)
        {
            string url = "http://" + serverInformation.ComputerName;
            if (serverInformation.Addresses.Length > 0)
            {
                foreach (ServerAddress serverAddress in serverInformation.Addresses)
                {
                    if (serverAddress.Type == ServerAddressType.InternalHttp)
                    {
                        url = serverAddress.URL;
                        break;
                    }
                }
            }

            try
            {
                return new UriBuilder(url).Uri;
            }
	        catch (UriFormatException)
	        {
                // A URL that UriBuilder cannot parse falls back to localhost on the default HTTP
                // port.
                return new Uri("http://localhost");
	        }
        }
    }
}
