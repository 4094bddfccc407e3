using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using VideoOS.Diagnostics.Logging;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Event.Server.TrayController.KeyManagement
{
    /// <summary>
    /// Finds the Windows account the management site runs under, falling back to the NetworkService
    /// account name.
    /// </summary>
    internal sealed class ServiceAccountNameProvider : IServiceAccountNameProvider
    {
        //S-1-5-20 is a well-known SID for the "NetworkService" user, see: https://support.microsoft.com/en-us/help/243330/well-known-security-identifiers-in-windows-operating-systems
        private const string NetworkServiceSid = "S-1-5-20";
        private const string WebSiteRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server";

        [NotNull]
        public string GetAccountName([NotNull] ILog logger)
        {
            //Try to get the IIS site service account name
            string name = GetIisAccountName(logger);
            if (!string.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            //If this did not succeed, translate the "NetworkService" well-known SID to a name
            name = new SecurityIdentifier(NetworkServiceSid).Translate(typeof(NTAccount)).ToString();
            return name;
        }

        private static string GetIisAccountName(ILog logger)
        {
            //With IIS, the account that the service is running under is not directly stored anywhere.
            //We need to:
            //- Get the name of the website from the registry
            //- Get the IIS configuration for the website. 
            //This contains the path for the ManagementServer application.
            //- Get the application pool name from that path configuration
            //- Ask IIS for the application pool username
            string name = string.Empty;

            try
            {
                // Returns null when the key or value is absent, which returns empty and so selects
                // the NetworkService fallback.
                string webSite = Registry.GetValue(WebSiteRegistryKey, "WebSiteName", null) as string;
                if (string.IsNullOrEmpty(webSite))
                {
                    return name;
                }

                using (ServerManager mgr = new ServerManager())
                {
                    // Any missing site, application or pool throws here and is logged in the catch
                    // below, which also yields the fallback.
                    string appPoolName = mgr.Sites[webSite].Applications["/ManagementServer"].ApplicationPoolName;
                    // Can be empty for built-in pool identities, which the caller also treats as
                    // failure.
                    name = mgr.ApplicationPools[appPoolName].ProcessModel.UserName;
                }
            }
            catch (Exception e)
            {
                name = string.Empty;
                logger.LogError("Error getting service account name: {0}", e.Message);
            }
            
            return name;
        }
    }
}
