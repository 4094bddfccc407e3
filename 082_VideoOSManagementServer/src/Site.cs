/*
 * Holds a site record for a federated hierarchy and the static operations that query, attach,
 * update, delete and synchronize sites on behalf of one request. Most operations follow one
 * pattern: they first gate on user type, feature license or application permission, then open a
 * site component from the request context for storage access, and dispose it before doing more
 * work. Query results pass through per-object GENERIC_READ filters, which drop entries rather than
 * fail. The attach paths reach remote management servers through ConnectToSite, check version,
 * server information and service accounts, then persist the site and re-read the stored record,
 * disposing remote clients in finally blocks. Mutating paths notify the master through the site
 * manager, write audit entries and fire configuration-changed events; the only shared state is a
 * static flag read once from configuration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;

using VideoOS.Management.Common;
using VideoOS.Management.Database;
using VideoOS.Management.Server.DataModel;
using VideoOS.Management.Server.IIS;
using VideoOS.Management.VmoClient;
using static VideoOS.Management.Server.License;
using static VideoOS.Management.Server.FeatureCacheManager;
using VideoOS.Management.Server.Log;
using VideoOS.Platform.Messaging;
using VideoOS.Utilities.Database;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A site in the federated site hierarchy.
    /// </summary>
    public sealed class Site
    {
        // This flag determines if the system will give to external (Basic/Kerberos) users the slave sites association (default false)
        static bool _childSitesForExternalUsers = bool.Parse(Config.Instance.GetAppSetting("ChildSitesForExternalUsers", "false"));

        #region Internal Properties

        /// <summary>
        /// Identifier used as the security token for per-site permission checks; both attach paths
        /// fill it from the remote server's Guid, upper-cased with the invariant culture, rather
        /// than from the id the caller passed.
        /// </summary>
        internal string Id { get; set; }

        internal string Name { get; set; }

        internal string Description { get; set; }

        internal DateTime LastModified { get; set; }

        internal DateTime LastStatusHandshake { get; set; }

        internal SiteType SiteType { get; set; }

        internal SiteState ConnectionState { get; set; }

        /// <summary>
        /// Candidate endpoints of the site; GetServerAddress prefers the entry of type Both and
        /// otherwise takes the first one for audit entries.
        /// </summary>
        internal ServerAddress[] Addresses { get; set; }

        internal DateTime MarkedInconsistent { get; set; }

        internal string MasterSiteId { get; set; }

        internal string Version { get; set; }

        /// <summary>
        /// AttachMasterSite stores the translated account (machine account or bare user name),
        /// while AttachSlaveSite stores the account string exactly as the slave reported it.
        /// </summary>
        internal string ServiceAccount { get; set; }

        /// <summary>
        /// Both attach paths create new sites with the value 0.
        /// </summary>
        internal Int32 SynchronizationStatus { get; set; }

        internal CustomProperty[] CustomProperties { get; set; }

        internal string[] RelatedSlaveSiteIds { get; set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns the slave sites the caller may read, using the component's parameterless query
        /// and then the per-site GENERIC_READ filter.
        /// </summary>
        internal static Site[] QuerySlaveSites(IGeminiRequestContext requestContext)
        {
            // no slave sites for basic users (or external Kerberos users, unless a flag is set)
            if (requestContext.IsBasicUser || (requestContext.IsExternalVmsUser && !_childSitesForExternalUsers))
                return new Site[0];

            // The component is disposed before filtering, so the permission lookups run without
            // holding it open.
            Site[] sitesArray = null;
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                sitesArray = siteComponent.QuerySlaveSites();
            }

            return FilterSitesBasedOnPermissions(requestContext, sitesArray);
        }

        /// <summary>
        /// Same user-type gate as the parameterless overload, but the query is scoped by siteId
        /// through QuerySlaveSitesInternal.
        /// </summary>
        internal static Site[] QuerySlaveSites(IGeminiRequestContext requestContext, string siteId)
        {
            // no slave sites for basic users (or external Kerberos users, unless a flag is set)
            if (requestContext.IsBasicUser || (requestContext.IsExternalVmsUser && !_childSitesForExternalUsers))
                return new Site[0];

            return QuerySlaveSitesInternal(requestContext, siteId);
        }

        /// <summary>
        /// Performs no user-type gate of its own; callers must apply it before reaching here.
        /// </summary>
        private static Site[] QuerySlaveSitesInternal(IGeminiRequestContext requestContext, string siteId)
        {
            Site[] sitesArray = null;
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                sitesArray = siteComponent.QuerySlaveSites(siteId);
            }

            return FilterSitesBasedOnPermissions(requestContext, sitesArray);
        }

        /// <summary>
        /// Looks up specific sites by id; ids the caller cannot read are removed silently, so the
        /// result can be shorter than the input array.
        /// </summary>
        internal static Site[] QuerySites(IGeminiRequestContext requestContext, string[] ids)
        {
            // no sites for basic users (or external Kerberos users, unless a flag is set)
            if (requestContext.IsBasicUser || (requestContext.IsExternalVmsUser && !_childSitesForExternalUsers))
                return new Site[0];

            return QuerySitesInternal(requestContext, ids);
        }

        /// <summary>
        /// Unlike QuerySites, this variant ignores the ChildSitesForExternalUsers setting and
        /// always returns an empty array for external users.
        /// </summary>
        internal static Site[] QuerySitesLegacy(IGeminiRequestContext requestContext, string[] ids)
        {
            if (requestContext.IsBasicUser || requestContext.IsExternalVmsUser)
                return new Site[0];

            return QuerySitesInternal(requestContext, ids);
        }

        /// <summary>
        /// Shared by QuerySites and QuerySitesLegacy; the order of the returned sites follows the
        /// component's result, filtered in place.
        /// </summary>
        private static Site[] QuerySitesInternal(IGeminiRequestContext requestContext, string[] ids)
        {
            Site[] sitesArray = null;
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                sitesArray = siteComponent.QuerySlaveSitesByIds(ids);
            }

            return FilterSitesBasedOnPermissions(requestContext, sitesArray);
        }

        /// <summary>
        /// Requires the CONNECT application permission; the home site itself is not put through the
        /// per-object GENERIC_READ filter.
        /// </summary>
        internal static Site QueryHomeSite(IGeminiRequestContext requestContext)
        {
            // check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "CONNECT");

            return QueryHomeSiteNoSecurity(requestContext);
        }


        /// <summary>
        /// Performs no permission check, so a caller using it directly is responsible for any
        /// access rules.
        /// </summary>
        internal static Site QueryHomeSiteNoSecurity(IGeminiRequestContext requestContext)
        {
            Site site = null;
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                site = siteComponent.QueryHomeSite();
            }
            return site;
        }


        /// <summary>
        /// Retrieves the list of slave site ids of the specified home or master site.
        /// </summary>
        /// <param name="requestContext"> The gemini request context.</param>
        /// <param name="siteId"> The home or master site id. Can be set to null to retrieve all slave site ids for all home sites.  A non-null value restricts the returned list to the 'related' home site plus the child sites (if recorder 8.0+). </param>
        /// <returns> Array of site ids. </returns>
        internal static string[] QuerySlaveSiteIds(IGeminiRequestContext requestContext, string siteId)
        {
            // no slave sites for basic users (or external Kerberos users, unless a flag is set)
            if (requestContext.IsBasicUser || (requestContext.IsExternalVmsUser && !_childSitesForExternalUsers))
                return new string[0];

            // The id list goes through FilterSiteIdsBasedOnPermissions, which keeps only ids the
            // caller can read.
            return QuerySlaveSiteIdsInternal(requestContext, siteId);
        }

        /// <summary>
        /// Like QuerySitesLegacy, external users are always refused here, whatever the
        /// configuration flag says.
        /// </summary>
        internal static string[] QuerySlaveSiteIdsLegacy(IGeminiRequestContext requestContext, string siteId)
        {
            // no slave sites for basic users (or external Kerberos users)
            if (requestContext.IsBasicUser || requestContext.IsExternalVmsUser)
                return new string[0];

            return QuerySlaveSiteIdsInternal(requestContext, siteId);
        }

        /// <summary>
        /// Internal rather than private, so it can be reached without any user-type gate; it still
        /// applies the per-id GENERIC_READ filter.
        /// </summary>
        internal static string[] QuerySlaveSiteIdsInternal(IGeminiRequestContext requestContext, string siteId)
        {
            string[] siteIdsArray = null;
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                siteIdsArray = siteComponent.QuerySlaveSiteIds(siteId);
            }
            return FilterSiteIdsBasedOnPermissions(requestContext, siteIdsArray);

        }

        /// <summary>
        /// Retrieves information on the master site.
        /// </summary>
        /// <param name="requestContext">
        /// The gemini request context.
        /// </param>
        /// <returns>Site containing information about the master site.</returns>
        internal static Site QueryMasterSite(IGeminiRequestContext requestContext)
        {
            // The permission check is made only after the query, because the master's id is needed
            // as the security token.
            Site masterSite = null;
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                masterSite = siteComponent.QueryMasterSite();
            }

            // When there is no master, null is returned with no object permission check.
            if (masterSite != null)
            {
                IGeminiSecurityNamespace idMappingSecurityNamespace =
                    requestContext.GetSecurityManagerService().GetSecurityNamespaceFromToken(
                        requestContext, masterSite.Id);

                // The result of this call is not inspected, so a denial has to surface from the
                // call itself before the site is returned.
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, idMappingSecurityNamespace.NamespaceInfo.NamespaceGuid,
                    "GENERIC_READ", masterSite.Id);
            }

            return masterSite;
        }

        internal static Site QuerySite(IGeminiRequestContext requestContext, string siteId)
        {
            // The permission check uses siteId as given, before validation; the query below uses
            // the validated copy sId.
            IGeminiSecurityNamespace idMappingSecurityNamespace =
                requestContext.GetSecurityManagerService().GetSecurityNamespaceFromToken(
                    requestContext, siteId);

            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext, idMappingSecurityNamespace.NamespaceInfo.NamespaceGuid,
                "GENERIC_READ", siteId);

            #region Argument validation
            string sId = siteId;
            // sId is a separate copy passed by reference, so any normalization done by validation
            // affects only the query and not the permission token above.
            Validation.CheckObjectId(ref sId, "siteId", false);
            #endregion

            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                return siteComponent.QuerySite(sId);
            }
        }

        /// <summary>
        /// Registers a master site to this site.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="masterSiteId">Id of the master site.</param>
        /// <param name="masterSiteAddresses">Addresses of the master site.</param>
        /// <param name="masterSiteVersion"></param>
        /// <returns></returns>
        internal static Site AttachMasterSite(IGeminiRequestContext requestContext, string masterSiteId, ServerAddress[] masterSiteAddresses, string masterSiteVersion)
        {
            // Both the feature license and the ADMIN_FEDERATED_HIERARCHY permission are checked
            // before any remote connection is made.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "AddToFederatedHierarchy");

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_FEDERATED_HIERARCHY");

            // Declared outside the try so the finally block can dispose the remote client whatever
            // step throws.
            IVmoClient masterSiteVmoClient = null;
            Site masterSite = null;

            try
            {
                Site homeSite = null;
                string exceptionMessage;
                Site foundSite;
                // An empty or null version string gives a default ServerVersion instead of
                // parsing.
                ServerVersion serverVersion = string.IsNullOrEmpty(masterSiteVersion) ? new ServerVersion() : new ServerVersion(masterSiteVersion);
                RemoteSite remoteSite = new RemoteSite(masterSiteId, masterSiteAddresses, serverVersion);
                Uri serverAddress;
                Version serverVersionObject;

                // The home site and the duplicate check each use their own short-lived component,
                // which is disposed before the remote connection starts.
                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                {
                    homeSite = FindHomeSite(requestContext, siteComponent);
                }

                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                {
                    // FindSite turns any query failure into null, so a failing lookup is treated
                    // as "not yet attached" and the attach continues.
                    foundSite = FindSite(requestContext, siteComponent, masterSiteId);
                }
                if (foundSite != null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Master site '{0}'' already added to home site", masterSiteId);
                    GeminiTrace.Warning(TraceType.General, "AttachMasterSite: {0}", exceptionMessage);
                    throw new SiteAlreadyAttachedException(exceptionMessage, null);
                }

                // ConnectToSite throws on failure, so past this point both the server address and
                // the VmoClient are set; the client is owned here and disposed in finally.
                ISiteConnectionResult siteConnectionResult = ConnectToSite(homeSite, remoteSite);
                serverAddress = siteConnectionResult.ServerAddress;
                masterSiteVmoClient = siteConnectionResult.VmoClient;

                // The version is read from the address the connection actually used, not from the
                // caller's address list.
                serverVersionObject = SitesUtil.GetServerVersionFromSite(serverAddress);
                if (serverVersionObject == null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Cannot get server version from master site '{0}'", serverAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachMasterSite: {0}", exceptionMessage);
                    throw new InvalidServerVersionException(exceptionMessage, null);
                }
                // A missing server information answer is reported as an unauthorized-access
                // exception rather than a version error.
                ServerInformationOld serverInformation = SitesUtil.GetServerInformationFromSite(serverAddress);
                if (serverInformation == null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Cannot get server information from master site '{0}'", serverAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachMasterSite: {0}", exceptionMessage);
                    throw new VmoUnauthorizedAccessException(exceptionMessage, null);
                }

                string serviceAccount = null;
                // Starts as the reported account and is replaced only by the two translations
                // below; any other form is stored unchanged.
                string serviceAccountToUse = serverInformation.ServiceAccount;
                try
                {
                    // The reported account is first tried as a SID string; a value that is not a
                    // SID makes the constructor throw ArgumentException, handled by the catch
                    // below.
                    SecurityIdentifier ident = new SecurityIdentifier(serverInformation.ServiceAccount);

                    // Example: for the Network Service SID on computer "SRV1" in domain "CORP" the
                    // stored account becomes "CORP\SRV1$", or "SRV1$" when no domain name is
                    // reported.
                    if (ident.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                    {
                        // We need to translate "Network Service" to its corresponding Machine$ NT account
                        if (string.IsNullOrEmpty(serverInformation.DomainName))
                            serviceAccount = string.Format(CultureInfo.InvariantCulture, "{0}$", serverInformation.ComputerName);
                        else
                            serviceAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$", serverInformation.DomainName, serverInformation.ComputerName);

                        serviceAccountToUse = serviceAccount;
                    }
                }
                catch (ArgumentException)
                {
                    // Probably a NT Account with "some domain\username" format
                    // Compare NT account with the name of the computer to find out if it is the same machine
                    // Otherwise it could be some user running the process in the remote machine for unknown reasons. Ignore this case.
                    string[] ids = serverInformation.ServiceAccount.Split('\\');
                    // Example: "srv1\svc" on computer "SRV1" becomes "svc" because the prefix
                    // matches the computer name ignoring case; "CORP\svc" or a value without
                    // exactly one backslash is kept as reported.
                    if (ids.Length == 2 && string.Compare(ids[0], serverInformation.ComputerName, StringComparison.OrdinalIgnoreCase) == 0)
                        serviceAccountToUse = ids[1];
                }
                // Create the site
                masterSite = new Site
                {
                    Id = masterSiteVmoClient.ManagementServer.Id.ToString().ToUpper(CultureInfo.InvariantCulture),
                    Name = masterSiteVmoClient.ManagementServer.Name,
                    Description = masterSiteVmoClient.ManagementServer.Description,
                    Version = serverVersionObject.ToString(4),
                    ServiceAccount = serviceAccountToUse,
                    SynchronizationStatus = 0
                };

                // Each remote address is copied with its type cast to ServerAddressType, so the
                // two enumerations must share numeric values.
                List<ServerAddress> addressList = new List<ServerAddress>();
                foreach (Address address in masterSiteVmoClient.ManagementServer.Addresses)
                {
                    addressList.Add(new ServerAddress(address.ServerUrl.OriginalString, (ServerAddressType)address.AddressType));
                }
                masterSite.Addresses = addressList.ToArray();

                // The stored site is written and then re-read in the same component, so the
                // returned object is the persisted form rather than the one built above.
                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                {
                    //Save the master site locally
                    siteComponent.AttachMasterSite(masterSite);
                    // Query the master site to get fully configured site
                    masterSite = FindMasterSite(requestContext, siteComponent);
                }
            }
            finally
            {
                // Dispose connection to remote site
                if (masterSiteVmoClient != null)
                    masterSiteVmoClient.Dispose();
            }
            // Returns null only if FindMasterSite finds no master after the save; failures before
            // that point propagate as exceptions.
            return masterSite;
        }

        /// <summary>
        /// Attaches a remote site as a slave of this home site after license, permission,
        /// connection, version, mutual administrator and hierarchy checks, then persists, audits,
        /// fires an event and starts a synchronization.
        /// </summary>
        internal static Site AttachSlaveSite(IGeminiRequestContext requestContext, string slaveSiteId, ServerAddress[] slaveSiteAddresses, string slaveSiteVersion)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "FederatedSites");

            // check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_FEDERATED_HIERARCHY");

            // Both remote clients are declared outside the try so the finally block can dispose
            // whichever connections were opened.
            IVmoClient homeSiteVmoClient = null;
            IVmoClient slaveSiteVmoClient = null;
            Site slaveSite = null;

            try
            {
                Site homeSite = null;
                string exceptionMessage;
                ServerVersion serverVersion = string.IsNullOrEmpty(slaveSiteVersion) ? new ServerVersion() : new ServerVersion(slaveSiteVersion);
                RemoteSite remoteSite = new RemoteSite(slaveSiteId, slaveSiteAddresses, serverVersion);

                // Connect to slave site
                // Query home site

                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                {
                    homeSite = FindHomeSite(requestContext, siteComponent);
                }
                // The home site is also wrapped as a RemoteSite so it can be reached through the
                // same connection path as the slave, giving the address used for its server
                // queries below.
                RemoteSite homeSiteAsRemoteSite = new RemoteSite(homeSite.Id, homeSite.Addresses, new ServerVersion(homeSite.Version));

                // The slave is connected first so its license can be checked before a second
                // connection to the home site is opened.
                ISiteConnectionResult slaveConnectionResult = ConnectToSite(homeSite, remoteSite);
                Uri slaveSiteServerAddress = slaveConnectionResult.ServerAddress;
                slaveSiteVmoClient = slaveConnectionResult.VmoClient;

                //Test licensing
                if (slaveSiteVmoClient.ServerConnection.ServerVersion < new ServerVersion(8, 0, 0))
                {
                    if (slaveSiteVmoClient.ManagementServer.IsFeatureLicensed("PreventAddToFederatedHierarchy"))
                        throw new FeatureNotLicensedException();
                }
                else
                    // Ignore Legacy LAC SC setting
                    if (!slaveSiteVmoClient.ManagementServer.IsFeatureLicensed("AddToFederatedHierarchy"))
                    throw new FeatureNotLicensedException();

                ISiteConnectionResult homeConnectionResult = ConnectToSite(homeSite, homeSiteAsRemoteSite);
                Uri homeSiteServerAddress = homeConnectionResult.ServerAddress;
                homeSiteVmoClient = homeConnectionResult.VmoClient;

                // Obtain home site version
                if (SitesUtil.GetServerVersionFromSite(homeSiteServerAddress) == null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Cannot get server version from home site '{0}'", homeSiteServerAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    throw new InvalidServerVersionException(exceptionMessage, null);
                }
                Version serverVersionObject = SitesUtil.GetServerVersionFromSite(slaveSiteServerAddress);
                if (serverVersionObject == null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Cannot get server version from slave site '{0}'", slaveSiteServerAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    throw new InvalidServerVersionException(exceptionMessage, null);
                }
                // Verify service accounts
                ServerInformationOld homeSiteServerInformation = SitesUtil.GetServerInformationFromSite(homeSiteServerAddress);
                if (homeSiteServerInformation == null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Cannot get server information from home site '{0}'", homeSiteServerAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    throw new VmoUnauthorizedAccessException(exceptionMessage, null);
                }
                ServerInformationOld slaveSiteServerInformation = SitesUtil.GetServerInformationFromSite(slaveSiteServerAddress);
                if (slaveSiteServerInformation == null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Cannot get server information from slave site '{0}'", slaveSiteServerAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    throw new VmoUnauthorizedAccessException(exceptionMessage, null);
                }

                // The diagnostics below keep each intermediate value of the account translation so
                // a failed administrator check can be traced in the log.
                bool isWellKnownHomeAccount = false;
                SecurityIdentifier homeSiteIdent = null;
                string homeSiteMachineNSAccount = null; // If well known then replaced by the machine$ account
                string homeServiceAccountDomain = null; // Domain part of the account, compared with the machine name
                string computedHomeServiceAccount = homeSiteServerInformation.ServiceAccount;
                try
                {
                    // Same translation as in AttachMasterSite: a Network Service SID becomes the
                    // home computer's machine account, "DOMAIN\COMPUTER$" or "COMPUTER$".
                    homeSiteIdent = new SecurityIdentifier(homeSiteServerInformation.ServiceAccount);

                    if (homeSiteIdent.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                    {
                        isWellKnownHomeAccount = true;
                        // We need to translate "Network Service" to its corresponding Machine$ NT account
                        if (string.IsNullOrEmpty(homeSiteServerInformation.DomainName))
                            homeSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}$", homeSiteServerInformation.ComputerName);
                        else
                            homeSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$", homeSiteServerInformation.DomainName, homeSiteServerInformation.ComputerName);

                        computedHomeServiceAccount = homeSiteMachineNSAccount;
                    }
                }
                catch (ArgumentException)
                {
                    // Probably a NT Account with "some domain\username" format
                    // Compare NT account with the name of the computer to find out if it is the same machine
                    // Otherwise it could be some user running the process in the remote machine for unknown reasons. Ignore this case.
                    string[] ids = homeSiteServerInformation.ServiceAccount.Split('\\');
                    // homeServiceAccountDomain is recorded for tracing even when it does not match
                    // the computer name and the account is kept unchanged.
                    if (ids.Length == 2)
                    {
                        homeServiceAccountDomain = ids[0];
                        if (string.Equals(homeServiceAccountDomain, homeSiteServerInformation.ComputerName, StringComparison.OrdinalIgnoreCase))
                            computedHomeServiceAccount = ids[1];
                    }
                }

                // The slave account goes through the same translation as the home account, with
                // its own set of traced values.
                bool isWellKnownSlaveAccount = false;
                SecurityIdentifier slaveSiteIdent = null;
                string slaveSiteMachineNSAccount = null; // If well known then replaced by the machine$ account
                string slaveServiceAccountDomain = null; // Domain part of the account, compared with the machine name
                string computedSlaveAccount = slaveSiteServerInformation.ServiceAccount;
                try
                {
                    slaveSiteIdent = new SecurityIdentifier(slaveSiteServerInformation.ServiceAccount);

                    if (slaveSiteIdent.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                    {
                        isWellKnownSlaveAccount = true;
                        // We need to translate "Network Service" to its corresponding Machine$ NT account
                        if (string.IsNullOrEmpty(slaveSiteServerInformation.DomainName))
                            slaveSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}$", slaveSiteServerInformation.ComputerName);
                        else
                            slaveSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$", slaveSiteServerInformation.DomainName, slaveSiteServerInformation.ComputerName);

                        computedSlaveAccount = slaveSiteMachineNSAccount;
                    }
                }
                catch (ArgumentException)
                {
                    // Probably a NT Account with "some domain\username" format
                    // Compare NT account with the name of the computer to find out if it is the same machine
                    // Otherwise it could be some user running the process in the remote machine for unknown reasons. Ignore this case.
                    string[] ids = slaveSiteServerInformation.ServiceAccount.Split('\\');
                    if (ids.Length == 2)
                    {
                        slaveServiceAccountDomain = ids[0];
                        // Example: "SLAVE01\svc" on computer "slave01" becomes "svc"; any other
                        // domain prefix leaves the full account string in computedSlaveAccount.
                        if (string.Equals(slaveServiceAccountDomain, slaveSiteServerInformation.ComputerName, StringComparison.OrdinalIgnoreCase))
                            computedSlaveAccount = ids[1];
                    }
                }

                // Two things to verify
                // - slave IIS is SSC admin on home
                // - home SSC service is SSC admin on slave
                if (!SitesUtil.IsIISServerAccountAdminOnSite(homeSiteServerAddress, computedSlaveAccount))
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Slave IIS service account '{0}' is not administrator on home site '{1}'", computedSlaveAccount, homeSiteServerAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    GeminiTrace.Warning(TraceType.General, "                 slaveSiteServerInformation.ServiceAccount '{0}'", slaveSiteServerInformation.ServiceAccount);
                    GeminiTrace.Warning(TraceType.General, "                 slaveSiteServerInformation.DomainName '{0}'", slaveSiteServerInformation.DomainName);
                    GeminiTrace.Warning(TraceType.General, "                 slaveSiteServerInformation.ComputerName '{0}'", slaveSiteServerInformation.ComputerName);
                    GeminiTrace.Warning(TraceType.General, "                 slaveSiteIdent '{0}'", slaveSiteIdent);
                    GeminiTrace.Warning(TraceType.General, "                 slaveSiteMachineNSAccount '{0}'", slaveSiteMachineNSAccount);
                    GeminiTrace.Warning(TraceType.General, "                 slaveServiceAccountDomain '{0}'", slaveServiceAccountDomain);
                    GeminiTrace.Warning(TraceType.General, "                 isWellKnownSlaveAccount '{0}'", isWellKnownSlaveAccount);
                    throw new VmoUnauthorizedAccessException(exceptionMessage, null);
                }

                // The second direction of the mutual check: the translated home account must be an
                // administrator on the slave.
                if (!SitesUtil.IsIISServerAccountAdminOnSite(slaveSiteServerAddress, computedHomeServiceAccount))
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Home IIS service account '{0}' is not administrator on slave site '{1}'", computedHomeServiceAccount, slaveSiteServerAddress.OriginalString);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    GeminiTrace.Warning(TraceType.General, "                 homeSiteServerInformation.ServiceAccount '{0}'", homeSiteServerInformation.ServiceAccount);
                    GeminiTrace.Warning(TraceType.General, "                 homeSiteServerInformation.DomainName '{0}'", homeSiteServerInformation.DomainName);
                    GeminiTrace.Warning(TraceType.General, "                 homeSiteServerInformation.ComputerName '{0}'", homeSiteServerInformation.ComputerName);
                    GeminiTrace.Warning(TraceType.General, "                 homeSiteIdent '{0}'", homeSiteIdent);
                    GeminiTrace.Warning(TraceType.General, "                 homeSiteMachineNSAccount '{0}'", homeSiteMachineNSAccount);
                    GeminiTrace.Warning(TraceType.General, "                 homeServiceAccountDomain '{0}'", homeServiceAccountDomain);
                    GeminiTrace.Warning(TraceType.General, "                 isWellKnownHomeAccount '{0}'", isWellKnownHomeAccount);
                    throw new VmoUnauthorizedAccessException(exceptionMessage, null);
                }

                // Check slave doesn't have a master
                if (slaveSiteVmoClient.ManagementServer.MasterSite != null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Slave site already has the master site '{0}','{1}'", slaveSiteVmoClient.ManagementServer.MasterSite.Id, slaveSiteVmoClient.ManagementServer.MasterSite.Name);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    throw new SiteRemoteSiteHasMasterException(exceptionMessage, null);
                }
                // Check that the home site does not appear already as child of the slave site!
                ChildSite slaveSiteHomeSiteChild = null;
                try
                {
                    // Looks the home site up among the slave's child sites to reject a loop; new
                    // Guid throws FormatException if the stored home id is not a Guid string.
                    slaveSiteHomeSiteChild = slaveSiteVmoClient.Repositories.GetObjectById<ChildSite>(new Guid(homeSite.Id),
                                                                                        false);
                }
                catch (SiteNotFoundException)
                {
                }
                // A SiteNotFoundException is treated as absence, leaving the variable null and
                // letting the attach continue.
                if (slaveSiteHomeSiteChild != null)
                {
                    exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Slave site '{0}' already has the home site '{1}' in its hierarchy", slaveSiteVmoClient.ManagementServer.Name, homeSite.Name);
                    GeminiTrace.Warning(TraceType.General, "AttachSlaveSite: {0}", exceptionMessage);
                    throw new SiteRemoteSiteHasSiteAsChildException(exceptionMessage, null);
                }
                // Create the slave site
                slaveSite = new Site
                {
                    Id = slaveSiteVmoClient.ManagementServer.Id.ToString().ToUpper(CultureInfo.InvariantCulture),
                    Name = slaveSiteVmoClient.ManagementServer.Name,
                    Description = slaveSiteVmoClient.ManagementServer.Description,
                    Version = serverVersionObject.ToString(4),
                    ServiceAccount = slaveSiteServerInformation.ServiceAccount,
                    SynchronizationStatus = 0
                };

                // Address types are cast across enumerations, as in AttachMasterSite.
                List<ServerAddress> addressList = new List<ServerAddress>();
                foreach (Address address in slaveSiteVmoClient.ManagementServer.Addresses)
                {
                    addressList.Add(new ServerAddress(address.ServerUrl.OriginalString, (ServerAddressType)address.AddressType));
                }
                slaveSite.Addresses = addressList.ToArray();

                // The slave is saved and then re-read by its upper-cased Id, so the returned
                // object is the persisted record.
                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                {
                    siteComponent.AttachSlaveSite(slaveSite);
                    slaveSite = FindSite(requestContext, siteComponent, slaveSite.Id);
                }

                //Add audit log entry
                using (VmoLogManager vmoLogManager = new VmoLogManager(requestContext))
                {
                    // The audit entry records the address actually used for the connection, not
                    // the caller's list.
                    vmoLogManager.LogEntryAuditLogger.AuditSitesSlaveSiteCreated(slaveSiteVmoClient.ManagementServer.Id, slaveSiteVmoClient.ManagementServer.Name, slaveSiteServerAddress.OriginalString, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }
                // DRARIVEL event "Management.Site added"
                Integration.FireConfigurationChanged(requestContext, "Site", slaveSiteVmoClient.ManagementServer.Id.ToString(), EventAction.Added, slaveSiteVmoClient.ManagementServer.Name);

                // Synchronization starts only after the site is saved, audited and announced, so
                // it works on the stored record.
                GeminiApplicationCore.SiteManager.RunNowSync(requestContext, slaveSite);
            }
            finally
            {
                // Dispose connection to clients
                if (homeSiteVmoClient != null)
                    homeSiteVmoClient.Dispose();
                // Both clients are disposed here on success and on failure; the local site
                // component has already been disposed by its using block.
                if (slaveSiteVmoClient != null)
                    slaveSiteVmoClient.Dispose();
            }
            return slaveSite;
        }

        /// <summary>
        /// Connect to a remote management server.
        /// </summary>
        /// <param name="homeSite">
        /// The home Site
        /// </param>
        /// <param name="remoteSite">
        /// Remote site to connect to
        /// </param>
        static ISiteConnectionResult ConnectToSite(Site homeSite
                                                   , ISite remoteSite)
        {
            // The token cache store is disposed when this method returns, but the VmoClient inside
            // the returned result stays open and must be disposed by the caller.
            using (SiteTokenCacheStore siteTokenCacheStore = new SiteTokenCacheStore())
            {
                ISiteConnectionResult siteConnectionResult = new SiteConnectorFactory(siteTokenCacheStore, new ClientTokenSettings("GrantValidatorClient")).Create().GetSiteConnection(new SiteConnectionInfoWindows(remoteSite, true, true));
                // On failure the high-priority exception is thrown as it is if one was found;
                // otherwise a SiteToSiteConnectionFailureException carries the formatted message
                // with all collected exceptions.
                if (siteConnectionResult.IsFail)
                {
                    string exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Server-to-Server connection error. Failed to attach to site '{0}' from home site '{1}','{2}' using the target's configured addresses . Exception='{3}'",
                        remoteSite.Id, homeSite.Id, homeSite.Name, (siteConnectionResult.HighPriorityException?.ExceptionFound != null ? siteConnectionResult.HighPriorityException.ExceptionFound.ToString() : siteConnectionResult.FormatExceptions()));
                    GeminiTrace.Warning(TraceType.General, "ConnectToSite: {0}", exceptionMessage);
                    if (siteConnectionResult.HighPriorityException?.ExceptionFound != null)
                        throw siteConnectionResult.HighPriorityException.ExceptionFound;
                    else
                        throw new SiteToSiteConnectionFailureException(exceptionMessage, null);
                }

                // A successful result always carries both the server address and the VmoClient
                // used by the attach paths.
                return siteConnectionResult;
            }
        }


        /// <summary>
        /// Validates the arguments and GENERIC_WRITE permission first, then reads the old name,
        /// updates, re-reads the home and master sites and notifies the master, all within one
        /// component.
        /// </summary>
        internal static Site UpdateHomeSite(IGeminiRequestContext requestContext, string name, string description, ServerAddress[] addresses, CustomProperty[] customProperties)
        {
            UpdateHomeSiteValidation(requestContext, name, description, addresses);

            Site homeSite = null;
            string oldName = null;
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                // The old name must be read before the update so the rename audit below can
                // compare it with the new one.
                oldName = FindHomeSite(requestContext, siteComponent).Name;
                // Three arguments are passed as null, so only name, description, addresses and
                // custom properties are supplied by this call.
                siteComponent.UpdateHomeSite(name, description, addresses, null, null, null, customProperties);
                homeSite = FindHomeSite(requestContext, siteComponent);

                // If change notification, send events
                Site masterSite = FindMasterSite(requestContext, siteComponent);
                // Runs inside the using block so the master lookup and notification see the
                // updated home record from the same component.
                GeminiApplicationCore.SiteManager.NotifyMaster(requestContext, masterSite, homeSite);
            }

            // Check if name changed and log an entry in the audit log
            if (string.Compare(name, oldName, StringComparison.Ordinal) != 0)
            {
                using (VmoLogManager vmoLogManager = new VmoLogManager(requestContext))
                {
                    vmoLogManager.LogEntryAuditLogger.AuditSitesRenamed(new Guid(homeSite.Id), name, oldName, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }
            }
            // DRARIVEL event "Management.System redefined"
            Integration.FireConfigurationChanged(requestContext, "System", homeSite.Id, EventAction.Updated, homeSite.Name);

            return homeSite;
        }

        /// <summary>
        /// Argument checks run before the permission check, so the order in which failures are
        /// reported is argument first, then permission.
        /// </summary>
        internal static void UpdateHomeSiteValidation(IGeminiRequestContext requestContext, string name, string description, ServerAddress[] addresses)
        {
            #region Argument validation

            Validation.CheckName(name, "Name", true);
            Validation.CheckDescription(ref description, "Description", true);
            Validation.CheckServerAddressArray(addresses, "addresses", true);

            #endregion

            // check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
        }

        internal static void DeleteSite(IGeminiRequestContext requestContext, string siteId)
        {
            // Check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_FEDERATED_HIERARCHY");

            #region Argument validation

            // siteId itself is passed by reference here, so any normalization applies to the
            // delete, the audit and the event alike.
            Validation.CheckObjectId(ref siteId, "siteId", false);

            #endregion

            Site masterSite = null;
            Site homeSite = null;
            Site deleteSite = null;

            // Master, home and target records are read before the delete because the target can no
            // longer be looked up afterwards.
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                masterSite = FindMasterSite(requestContext, siteComponent);
                homeSite = FindHomeSite(requestContext, siteComponent);
                deleteSite = FindSite(requestContext, siteComponent, siteId);

                siteComponent.DeleteSite(siteId);

                // The master is notified after the delete, within the same component that
                // performed it.
                GeminiApplicationCore.SiteManager.NotifyMaster(requestContext, masterSite, homeSite);
            }

            //Add audit log entry
            using (VmoLogManager vmoLogManager = new VmoLogManager(requestContext))
            {
                // Equality is ordinal and case-sensitive, so the target is logged as the master
                // only when siteId matches the stored master id exactly; any other id is logged as
                // a slave removal.
                if (masterSite != null && siteId == masterSite.Id)
                {
                    // Master site removed
                    vmoLogManager.LogEntryAuditLogger.AuditSitesMasterSiteDeleted(new Guid(siteId), deleteSite.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }
                else
                {
                    // Slave site removed
                    vmoLogManager.LogEntryAuditLogger.AuditSitesSlaveSiteDeleted(new Guid(siteId), deleteSite.Name, GetServerAddress(deleteSite.Addresses).URL, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }
            }

            // DRARIVEL event "Management.Site removed"
            Integration.FireConfigurationChanged(requestContext, "Site", siteId, EventAction.Deleted, deleteSite.Name);
        }

        /// <summary>
        /// Requires ADMIN_FEDERATED_HIERARCHY and a valid id; the component marks the site
        /// inconsistent and nothing else is notified or audited.
        /// </summary>
        internal static void MarkInconsistent(IGeminiRequestContext requestContext, string siteId)
        {
            // Check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_FEDERATED_HIERARCHY");

            #region Argument validation

            string sId = siteId;
            Validation.CheckObjectId(ref sId, "siteId", false);

            #endregion

            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                siteComponent.MarkInconsistent(sId);
            }
        }

        /// <summary>
        /// Before authorizing, SitesUtil checks that the master lists this home site among its
        /// slaves; the authorization is stored and the master notified in the same component.
        /// </summary>
        internal static Site AuthorizeMaster(IGeminiRequestContext requestContext)
        {
            // Check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_FEDERATED_HIERARCHY");

            Site masterSite = null;

            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                masterSite = FindMasterSite(requestContext, siteComponent);
                Site homeSite = FindHomeSite(requestContext, siteComponent);
                SitesUtil.CheckIfMasterSiteHasHomeSiteAsSlave(masterSite, homeSite);

                siteComponent.AuthorizeMaster();
                GeminiApplicationCore.SiteManager.NotifyMaster(requestContext, masterSite, homeSite);
            }

            //Add audit log entry
            using (VmoLogManager vmoLogManager = new VmoLogManager(requestContext))
            {
                // The audit entry uses the preferred address chosen by GetServerAddress.
                vmoLogManager.LogEntryAuditLogger.AuditSitesMasterSiteAuthorized(new Guid(masterSite.Id), masterSite.Name, GetServerAddress(masterSite.Addresses).URL, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return masterSite;
        }

        /// <summary>
        /// Starts a synchronization run for one site; an id that is not a Guid, or a site that
        /// cannot be found, ends the call silently with no error.
        /// </summary>
        internal static void SyncronizeSite(IGeminiRequestContext requestContext, string siteIdStr)
        {
            // Check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_FEDERATED_HIERARCHY");

            Guid siteId;
            if (Guid.TryParse(siteIdStr, out siteId))
            {
                // Passing null makes FindSite open and dispose its own component; the original
                // string, not the parsed Guid, is used for the lookup.
                Site sitedto = FindSite(requestContext, null, siteIdStr);
                if (sitedto != null)
                {
                    GeminiApplicationCore.SiteManager.RunNow(requestContext, sitedto);
                }
            }
        }

        
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Returns the site or null; every exception from creating the component or from the query
        /// is swallowed and reported as null.
        /// </summary>
        internal static Site FindSite(IGeminiRequestContext requestContext, ISiteComponent siteComponent, string siteId)
        {
            // Tracks ownership: only a component created here is disposed, so a component passed
            // in by the caller stays open for its later calls.
            bool requestClose = false;
            try
            {
                if (siteComponent == null)
                {
                    siteComponent = requestContext.CreateSiteComponent();
                    requestClose = true;
                }
                return siteComponent.QuerySite(siteId);
            }
            catch
            {
                return null;
            }
            finally
            {
                if (requestClose)
                {
                    siteComponent.Dispose();
                }
            }
        }

        /// <summary>
        /// Unlike FindSite, exceptions from the query propagate to the caller; the same ownership
        /// rule decides whether the component is disposed.
        /// </summary>
        internal static Site FindHomeSite(IGeminiRequestContext requestContext, ISiteComponent siteComponent)
        {
            bool requestClose = false;
            try
            {
                if (siteComponent == null)
                {
                    siteComponent = requestContext.CreateSiteComponent();
                    requestClose = true;
                }
                return siteComponent.QueryHomeSite();
            }
            finally
            {
                if (requestClose)
                {
                    siteComponent.Dispose();
                }
            }
        }

        /// <summary>
        /// Same ownership rule as FindHomeSite; exceptions propagate, and the result is whatever
        /// the component's master query returns.
        /// </summary>
        internal static Site FindMasterSite(IGeminiRequestContext requestContext, ISiteComponent siteComponent)
        {
            bool requestClose = false;
            try
            {
                if (siteComponent == null)
                {
                    siteComponent = requestContext.CreateSiteComponent();
                    requestClose = true;
                }
                return siteComponent.QueryMasterSite();
            }
            finally
            {
                if (requestClose)
                {
                    siteComponent.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns null for a null or empty array; otherwise the first entry of type Both, or index
        /// 0 when none has that type.
        /// </summary>
        static ServerAddress GetServerAddress(ServerAddress[] addresses)
        {
            if (addresses == null || addresses.Length == 0)
            {
                return null;
            }

            foreach (ServerAddress address in addresses)
            {
                // Example: for [Internal, Both] the second entry is returned; for two entries
                // where neither is Both, the first one is returned.
                if (address.Type == ServerAddressType.Both)
                {
                    // Primary address found

                    return address;
                }
            }
            // Primary address not found, return first instead
            return addresses[0];
        }

        #endregion Private Methods

        /// <summary>
        /// Needs only GENERIC_READ, so any reader can start a synchronization of all sites.
        /// </summary>
        internal static void TriggerFullSiteSynchronization(IGeminiRequestContext requestContext)
        {
            // Check permission
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            // report all items so if "out of sync" can have UI sync...
            GeminiApplicationCore.SiteManager.SynchronizeAllSites(requestContext, false);
        }

        /// <summary>
        /// Keeps the input order and drops sites the caller cannot read without raising an error;
        /// each site costs one namespace lookup and one permission check.
        /// </summary>
        static Site[] FilterSitesBasedOnPermissions(IGeminiRequestContext requestContext, Site[] sitesArray)
        {
            List<Site> result = new List<Site>();
            foreach (Site site in sitesArray)
            {
                IGeminiSecurityNamespace idMappingSecurityNamespace =
                    requestContext.GetSecurityManagerService().GetSecurityNamespaceFromToken(
                        requestContext, site.Id);

                // HasObjectPermission returns a flag, so a denied site is skipped instead of
                // failing the whole query.
                if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext,
                    idMappingSecurityNamespace.NamespaceInfo.NamespaceGuid,
                    "GENERIC_READ", site.Id))
                {
                    result.Add(site);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Same filtering as FilterSitesBasedOnPermissions, applied to bare ids, each id serving as
        /// its own security token.
        /// </summary>
        static string[] FilterSiteIdsBasedOnPermissions(IGeminiRequestContext requestContext, string[] siteIdsArray)
        {
            List<string> result = new List<string>();
            foreach (string siteId in siteIdsArray)
            {
                IGeminiSecurityNamespace idMappingSecurityNamespace =
                    requestContext.GetSecurityManagerService().GetSecurityNamespaceFromToken(
                        requestContext, siteId);

                if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext,
                    idMappingSecurityNamespace.NamespaceInfo.NamespaceGuid,
                    "GENERIC_READ", siteId))
                {
                    result.Add(siteId);
                }
            }

            return result.ToArray();
        }
    }
}
