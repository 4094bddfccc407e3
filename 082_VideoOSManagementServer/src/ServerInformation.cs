/*
 * Reports and edits information about the management server. GetServerInformation loads the stored
 * record for the authenticated user's SID. If the load reports the deleted flag, it clears the
 * private view group token cache and forces the matching security namespace to reload. It then
 * overwrites several fields with values from the local machine or fixed values. Updates go through
 * Site, resynchronise all sites and re-read the record. The system-setting helpers open a
 * component per call, and GetServerStatus probes the server's web service.
 */
using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.ServiceModel;
using System.Data.SqlClient;
using VideoOS.Common.SharedTypes;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Caching;
using VideoOS.Management.Server.Extensions.ManagementServer;
using VideoOS.Management.Server.Extensions.ManagementServer.Auth;
using VideoOS.Server.Webservice.Shared;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Utilities.SystemSettings;
using ISO8601DateTimeSerializer = VideoOS.Management.Server.Extensions.ManagementServer.ISO8601DateTimeSerializer;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Basic information about a MeltaLio Management Server. 
    /// </summary>
    internal sealed class ServerInformation
    {
        private const string _area = "ManagementServer";
        private const string _layer = "ServerInformation";

        #region Properties
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Platform { get; set; }

        public int Processors { get; set; }

        public int PhysicalMemory { get; set; }

        public string ComputerName { get; set; }

        public string ServiceAccount { get; set; }

        public Version Version { get; set; }

        public ServerAddress[] Addresses { get; set; }

        public string MasterSite { get; set; }

        public DateTime LastModified { get; set; }

        public string DomainName { get; set; }

        public DateTime LastStatusHandshake { get; set; }

        public int SynchronizationStatus { get; set; }

        public string TimeZone { get; set; }

        public string PrivateViewGroupId { get; set; }
        #endregion

        #region Public Static Methods

        public static ServerInformation GetServerInformation(IGeminiRequestContext requestContext)
        {
            // TraceEnter is paired with TraceLeave in the finally block, so every exit is traced,
            // including one by exception.
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "GetServerInformationNoSecurity");
            try
            {
                ServerInformation serverInformation = null;
                bool deleted;

                using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
                {
                    serverInformation = component.GetServerInformation(requestContext.AuthenticatedUserSid, out deleted);
                }

                // The deleted flag comes out of the component call. When it is set, the cached
                // private view group tokens are cleared before the namespace is reloaded.
                if (deleted)
                {
                    PrivateViewGroupTokenCache.Clear();
                    // PrivateViewGroupId is used as a token to find the namespace root. The root's
                    // NamespaceGuid then selects the namespace to force-reload.
                    var root = requestContext.GetService<SecurityManagerService>().GetSecurityNamespaceFromToken(requestContext, serverInformation.PrivateViewGroupId);
                    requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, root.NamespaceInfo.NamespaceGuid).ForceNamespaceReload(requestContext);
                }

                // These fields do not come from storage. Platform is a fixed string, computer name
                // and DNS domain come from the local host, the service account comes from
                // IISHelper, and processors and memory are set to 0.
                serverInformation.Platform = "[Not Available]";
                serverInformation.ComputerName = System.Environment.MachineName;
                serverInformation.DomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

                string serviceAccountName = string.Empty;
                // These are starting values for the ref arguments. If GetServiceAccountName leaves
                // them unchanged, ServiceAccount ends up as an empty string.
                IISHelper.IdentityType serviceAccountType = IISHelper.IdentityType.MD_APPPOOL_IDENTITY_TYPE_LOCALSERVICE;
                IISHelper.GetServiceAccountName(ref serviceAccountName, ref serviceAccountType);
                serverInformation.ServiceAccount = serviceAccountName;
                serverInformation.Processors = 0;
                serverInformation.PhysicalMemory = 0;
                serverInformation.TimeZone = TimeZoneInfo.Local.Id;

                return serverInformation;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "GetServerInformationNoSecurity");
            }
        }

        /// <summary>
        /// The order matters: the home site is updated first, then every site is synchronised (with
        /// false), then the record is re-read. The returned values therefore reflect the stored
        /// state after the update.
        /// </summary>
        public static ServerInformation UpdateServerInformation(IGeminiRequestContext requestContext, string name, string description, ServerAddress[] addresses, VideoOS.Management.Server.CustomProperty[] customProperties)
        {
            Site.UpdateHomeSite(requestContext, name, description, addresses, customProperties);
            GeminiApplicationCore.SiteManager.SynchronizeAllSites(requestContext, false);

            return GetServerInformation(requestContext);
        }

        /// <summary>
        /// Runs only the home-site validation and changes nothing.
        /// </summary>
        public static void UpdateServerInformationValidation(IGeminiRequestContext requestContext, string name, string description, ServerAddress[] addresses)
        {
            Site.UpdateHomeSiteValidation(requestContext, name, description, addresses);
        }

        public static string GetSystemSetting(IGeminiRequestContext requestContext, string setting)
        {
            using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
            {
                return component.GetSystemSetting(setting);
            }
        }

        public static string GetSystemSetting(IGeminiRequestContext requestContext, SettingList setting)
        {
            using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
            {
                return component.GetSystemSetting(setting);
            }
        }

        public static bool SetSystemSetting(IGeminiRequestContext requestContext, string setting, string value)
        {
            using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
            {
                return component.SetSystemSetting(setting, value);
            }
        }

        /// <summary>
        /// The port comes from the "ServerPort" app setting, defaulting to "8080", parsed with the
        /// invariant culture; a non-numeric value makes int.Parse throw. The probe calls
        /// GetVmoServerName through CallWithRetry, with a handler that returns false for every
        /// exception. A non-empty name maps to Up, and anything else, including null, maps to
        /// Unknown. The status is returned as an int.
        /// </summary>
        public static int GetServerStatus()
        {
            using (ServerWebServiceManager serverManager = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), CultureInfo.InvariantCulture)))
            {
                if (!string.IsNullOrEmpty(serverManager.CallWithRetry((client) => { return client.GetVmoServerName(); }, null, (ex, action) => { return false; })))
                {
                    return (int)ServerStatus.Up;
                }
                else
                {
                    return (int)ServerStatus.Unknown;
                }
            }
        }
        #endregion
    }
}
