/*
 * Connects the administration client to management servers in a federated site hierarchy, keeps
 * the toolbar in step with the selected node, and carries out rename, detach and error handling
 * from the site tree. ConnectToSite and GetVmoClientForSite build and connect a client for a URL,
 * choosing an OAuth token cache or a legacy credential client after IdP discovery. The tree
 * handlers each obtain a connection through _siteEventHandler.GetSiteConnectionResult, call the
 * remote ManagementServer, and only then update _siteUserControl. Credentials come from
 * StaticApp.App.HomeSiteConnectionInfo, toolbar tools are addressed by string key in
 * ToolbarsManager, and failures are turned into user messages through GetSiteExceptionMessage and
 * HandleSiteFailedConnectError.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using VideoOS.Administration.Class;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.Controls.SiteDetailsPanel;
using VideoOS.Administration.Dialogs.SiteDetailsPanel;
using VideoOS.Administration.Handlers;
using VideoOS.Administration.Interfaces;
using VideoOS.Administration.Properties;
using VideoOS.Administration.Subjects;
using VideoOS.Administration.Subjects.AnalyticsEvents;
using VideoOS.Administration.Subjects.Bookmarks;
using VideoOS.Administration.Subjects.Centrals;
using VideoOS.Administration.Subjects.Cameras;
using VideoOS.Administration.Subjects.DataProtection;
using VideoOS.Administration.Subjects.EdgeStorage;
using VideoOS.Administration.Subjects.EventService;
using VideoOS.Administration.Subjects.LogsReport;
using VideoOS.Administration.Subjects.Microphones;
using VideoOS.Administration.Subjects.MobileEvents;
using VideoOS.Administration.Subjects.Speakers;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Vmo;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Utilities;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Vmo.AccessControl;
using VideoOS.Management.VmoClient.Vmo.AnalyticsEvents;
using VideoOS.Management.VmoClient.Vmo.Bookmarks;
using VideoOS.Management.VmoClient.Vmo.Cameras;
using VideoOS.Management.VmoClient.Vmo.Centrals;
using VideoOS.Management.VmoClient.Vmo.Dialogs;
using VideoOS.Management.VmoClient.Vmo.DataProtection;
using VideoOS.Management.VmoClient.Vmo.EventService;
using VideoOS.Management.VmoClient.Vmo.IT;
using VideoOS.Management.VmoClient.Vmo.Hardware;
using VideoOS.Management.VmoClient.Vmo.LogsReport;
using VideoOS.Management.VmoClient.Vmo.Microphones;
using VideoOS.Management.VmoClient.Vmo.Rules;
using VideoOS.Management.VmoClient.Vmo.Security;
using VideoOS.Management.VmoClient.Vmo.Speakers;
using VideoOS.Management.VmoClient.Vmo.Views;
using VideoOS.Management.VmoClient.Vmo.MobileEvents;
using VideoOS.Management.VmoClient.Vmo.EdgeStorage;
using VideoOS.Management.VmoClient.Vmo.EdgeDevice;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Microsoft.Extensions.DependencyInjection;
using ClientTokenSettings = VideoOS.Common.Integration.ClientTokenSettings;
using IVmoClientFactory = VideoOS.Common.Integration.Vmo.IVmoClientFactory;

namespace VideoOS.Administration
{
    /// <summary>
    /// Main form of the application.
    /// The main form consists of a navigation tree and a work space.
    /// </summary>
    public partial class FormMain : Form
    {
        #region Site Hierachy

        /// <summary>
        /// Connected to the server, after login has succeeded
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <returns></returns>
        private VmoClient ConnectToSite(Uri serverUrl)
        {
            // A null URL returns null without any connection attempt, so callers must handle a
            // null client.
            if (serverUrl == null)
                return null;

            // Only an HTTP 404 is retried, and the check is retryCount >= 0 before decrementing,
            // so the counter runs 3, 2, 1, 0, -1: four retries, five attempts in all, before the
            // sixth 404 would be rethrown.
            int retryCount = 3;
            while (true)
            {
                try
                {
                    VmoClient client = null;
                    // Only Basic and Windows authentication go ahead; any other type throws
                    // InvalidOperationException, which the catch below rethrows at once because it
                    // is not a WebException.
                    ConnectionAuthenticationType type =
                        StaticApp.App.HomeSiteConnectionInfo.AuthenticationType;
                    if (type == ConnectionAuthenticationType.Basic ||
                        type == ConnectionAuthenticationType.Windows)
                    {
                        // A new client is built on every pass, so each retry also repeats IdP
                        // discovery in GetVmoClientForSite.
                        client =
                            GetVmoClientForSite(serverUrl);
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid login type selected");
                    }

                    client.ServerConnection.Connect();
                    return client;
                }
                catch (Exception ex)
                {
                    // Looks at the exception itself and one level of InnerException, so a
                    // WebException wrapped deeper is not retried.
                    var webEx = ex as WebException ?? ex.InnerException as WebException;
                    if (webEx != null && IsHttpStatusCode(webEx, HttpStatusCode.NotFound) && retryCount >= 0)
                    {
                        retryCount--;
                        continue;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the correct <see cref="VmoClient"/> for the site based on the authentication time and the endpoint
        /// </summary>
        /// <param name="serverAddress">The server to connect to</param>
        /// <returns>The <see cref="VmoClient"/></returns>
        private VmoClient GetVmoClientForSite(Uri serverAddress)
        {
            // Create a user credentials based on the HomeSiteConnectionInfo
            NetworkCredential CreateUserCredentials()
            {
                // Builds a fresh credential from the home site's user name, password and domain
                // each time; both the OAuth token cache and the legacy client use it.
                return new NetworkCredential(StaticApp.App.HomeSiteConnectionInfo.UserName,
                    StaticApp.App.HomeSiteConnectionInfo.Password,
                    StaticApp.App.HomeSiteConnectionInfo.DomainName);
            }

            // Read once and used twice: for the scheme check and again to decide whether a legacy,
            // non-OAuth client is allowed.
            bool allowNonSecureConnection = _siteEventHandler.GetAllowNonSecureConnection;

            // This is a sequence to determine if OAUTH is available on the target site
            var connector = VideoOS.Common.Integration.ServiceContainer.Instance.GetRequiredService<ISiteConnectorFactory>().Create();
            SiteConnector.ThrowExceptionIfProtocolIsNotAllowed(serverAddress.Scheme, allowNonSecureConnection);
            // Uri.Scheme is lowercase, so this matches only "https"; every other scheme, http
            // included, uses unsecure IdP discovery.
            IdpDiscoveryType discoveryType = serverAddress.Scheme.Equals(Uri.UriSchemeHttps)
                ? IdpDiscoveryType.Secure
                : IdpDiscoveryType.Unsecure;
            var idpServer = new IdpServerValidation(new HttpGet(), SiteConnector.IdpDiscoveryTimeout, discoveryType);
            // Blocks on the async discovery call; ConfigureAwait(false) lets the continuation run
            // without the calling thread's synchronization context, so blocking here on the UI
            // thread does not wait on itself.
            var retValue = idpServer.ValidateIdpServerAsync(serverAddress).ConfigureAwait(false).GetAwaiter().GetResult();
            var clientFactory = _serviceContainer.GetRequiredService<IVmoClientFactory>();
            if (retValue.IsOAuthSupported)
            {
                var cacheFactory = _serviceContainer.GetRequiredService<ITokenCacheFactory>();
                // ServerVersion is parsed with Version, which throws if the string is null or
                // malformed, so a bad IdP configuration fails here instead of falling back.
                var version = new Version(retValue.IdpConfiguration.ServerVersion);
                // Servers older than 22.1 get a separate token cache factory; for example "21.2"
                // compares below 22.1 and takes that branch, while "22.1" or "23.1" keeps the
                // injected factory.
                if (version.CompareTo(new Version(22, 1)) < 0)
                {
                    #pragma warning disable 612, 618
                    // The obsolete-member warnings are suppressed for this one construction, which
                    // replaces the injected factory with one built from the "GrantValidatorClient"
                    // settings.
                    cacheFactory = new TokenCacheFactory(new ClientTokenSettings("GrantValidatorClient"), false);
                    #pragma warning restore 612, 618
                }
                // The token cache is keyed by this server address, the home site authentication
                // type and the home site credentials, so every site is reached with the home site
                // identity.
                ITokenCache cache = cacheFactory.Create(serverAddress,
                    StaticApp.App.HomeSiteConnectionInfo.AuthenticationType, CreateUserCredentials());
                return clientFactory.CreateClient(serverAddress, cache);
            }

            // Without OAuth, the legacy client is only allowed when non-secure connections are
            // permitted, even if the address itself uses https.
            if (!allowNonSecureConnection)
                throw new UnsecureConnectionNotAllowedException("Unsecure connection is not allowed!");

            return clientFactory.CreateLegacyClient(serverAddress, CreateUserCredentials());
        }

        /// <summary>
        /// Updates enabled/disabled of toolbar actions 
        /// if otherOwner == null, then this means "Site Hierarchy"
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <param name="prevNavigationId">Previously selected node id.</param>
        /// <param name="navigationTreeFocused">true=navigation tree focused; false=site browser focused</param>
        private void TreeNavigationUpdateHomeActionMenu(UltraTreeNode node, string prevNavigationId,
            bool navigationTreeFocused)
        {
            // The comparisons are case-insensitive, and the early return happens only when ROOT is
            // reselected while the site browser has focus.
            if (prevNavigationId != null && string.Equals(prevNavigationId, "ROOT",
                    StringComparison.OrdinalIgnoreCase) && node != null && node.Key != null
                && string.Equals(node.Key, "ROOT", StringComparison.OrdinalIgnoreCase)
                && navigationTreeFocused == false)
            {
                //In this case we don't clear up the menu.
                //To reload the menu, we need to re-select the node in the tree.
                return;
            }

            // The home site is the top-level navigation node; a null node makes every site action
            // below hidden, while Refresh and SiteConnect stay available.
            bool homeSiteSelected = node != null && node.Parent == null;
            bool homeSiteNodeSelected = false;
            bool masterSiteAvailable = false;
            bool masterSiteAuthorized = false;
            bool adminSiteNodeExists = false;
            string serverId = "";

            // User can edit the Management server only when using basic or IDP authentication
            var canEditServer = StaticApp.App.HomeSiteConnectionInfo.AuthenticationType == ConnectionAuthenticationType.Basic
                                || StaticApp.App.HomeSiteConnectionInfo.AuthenticationType ==
                                ConnectionAuthenticationType.Windows;
            if (homeSiteSelected)
            {
                // The management server is refreshed before its Id and MasterSite are read, so the
                // flags reflect current server state; RefreshManagementServer may throw.
                if (StaticApp.App != null && StaticApp.App.VmoClient.ManagementServer != null)
                {
                    RefreshManagementServer();
                    // The Id is uppercased to match the form used for site tree keys, as
                    // FindSiteNode is also called with uppercase Guid strings elsewhere in this
                    // code.
                    serverId = StaticApp.App.VmoClient.ManagementServer.Id.ToString().ToUpperInvariant();

                    if (_siteUserControl.FindSiteNode(serverId) != null)
                        adminSiteNodeExists = true;
                    if (StaticApp.App.VmoClient.ManagementServer.MasterSite != null)
                    {
                        masterSiteAvailable = true;

                        // MasterSite is refreshed first, and only ConnectionState.Attached counts
                        // as authorized; a master in any other state makes Remove possible but not
                        // Authorize.
                        StaticApp.App.VmoClient.ManagementServer.MasterSite.Refresh();
                        if (StaticApp.App.VmoClient.ManagementServer.MasterSite.ConnectionState ==
                            ConnectionState.Attached)
                        {
                            masterSiteAuthorized = true;
                        }
                    }
                }

                // When ManagementServer is null, serverId stays empty and cannot match the home
                // site node key, so homeSiteNodeSelected stays false.
                if (_siteUserControl.HomeSiteNode != null && serverId == _siteUserControl.HomeSiteNode.Key)
                {
                    homeSiteNodeSelected = true;
                }
            }

            // Site tool bar
            // ActionRenameSite,ActionAddSlaveSite,ActionAuthorizeSite,ActionRemoveMasterSite,ActionProperties
            ToolbarsManager.Tools["ActionRenameSite"].SharedProps.Visible = homeSiteSelected;
            // Rename and Properties are shown for the home site but enabled only when the site
            // tree already has a node for this server.
            ToolbarsManager.Tools["ActionRenameSite"].SharedProps.Enabled = (homeSiteSelected && adminSiteNodeExists);

            // Adding a slave site depends on the FederatedSites license as well as on selection
            // and authentication type.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("FederatedSites"))
            {
                ToolbarsManager.Tools["ActionAddSlaveSite"].SharedProps.Visible = (homeSiteSelected && canEditServer);
                ToolbarsManager.Tools["ActionAddSlaveSite"].SharedProps.Enabled =
                    (homeSiteSelected && adminSiteNodeExists && canEditServer);
            }
            else
            {
                ToolbarsManager.Tools["ActionAddSlaveSite"].SharedProps.Visible = false;
                ToolbarsManager.Tools["ActionAddSlaveSite"].SharedProps.Enabled = false;
            }

            // Authorize appears only when a master site exists and is attached.
            ToolbarsManager.Tools["ActionAuthorizeSite"].SharedProps.Visible =
                (homeSiteSelected && masterSiteAuthorized && canEditServer);
            ToolbarsManager.Tools["ActionAuthorizeSite"].SharedProps.Enabled =
                (homeSiteSelected && masterSiteAuthorized && adminSiteNodeExists && canEditServer);
            // Removing the master needs the site tree's home node to be this very server, not only
            // a master site reference.
            ToolbarsManager.Tools["ActionRemoveMasterSite"].SharedProps.Visible =
                (homeSiteSelected && masterSiteAvailable && homeSiteNodeSelected && canEditServer);
            ToolbarsManager.Tools["ActionRemoveMasterSite"].SharedProps.Enabled =
                (homeSiteSelected && masterSiteAvailable && homeSiteNodeSelected && adminSiteNodeExists && canEditServer);
            ToolbarsManager.Tools["ActionProperties"].SharedProps.Visible = homeSiteSelected;
            ToolbarsManager.Tools["ActionProperties"].SharedProps.Enabled = (homeSiteSelected && adminSiteNodeExists);

            if (homeSiteSelected)
            {
                // Moves the site tree's context node to this server so its own menu matches the
                // toolbar.
                _siteUserControl.UpdateContextNode(serverId);
            }

            // Common Site/Navigation tool bar
            ToolbarsManager.Tools["ActionRefresh"].SharedProps.Visible = true;
            ToolbarsManager.Tools["ActionRefresh"].SharedProps.Enabled = true;

            ToolbarsManager.Tools["ActionSiteConnect"].SharedProps.Visible = true;
            ToolbarsManager.Tools["ActionSiteConnect"].SharedProps.Enabled = true;
        }

        private void RefreshManagementServer()
        {
            try
            {
                // Any failure is passed to HandleExpiredToken; if it reports the exception as
                // handled, the refresh failure is swallowed and callers go on with the server data
                // they already have, otherwise the original exception is rethrown with its stack
                // intact.
                StaticApp.App.VmoClient.ManagementServer.Refresh();
            }
            catch (Exception ex)
            {
                // Throw exception forward if the refresh failed for reaons other than encrypted token expiring
                if (!HandleExpiredToken(ex))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Shows the correct popup menu in the site tree
        /// </summary>
        private void TreeSites_ShowPopup(object sender, TreeShowPopupEventArgs e)
        {
            // The action state is computed for the clicked node before the shared "Action" popup
            // opens, so its items match that node.
            TreeSitesUpdateActionMenu(e.Node);
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        /// <summary>
        /// Updates the name of the site in the site tree
        /// </summary>
        private void TreeSites_NameChanged(object sender, NameChangedEventArgs e)
        {
            // The node lookup is not null-checked, and the tag check below throws
            // InvalidNodeException outside the try, so none of the message handlers catch it.
            UltraTreeNode node = _siteUserControl.FindSiteNode(e.Id);
            var siteInfo = node.Tag as SiteInfo;
            if (siteInfo == null)
            {
                throw new InvalidNodeException(
                    $"Node tag '{node.Tag}' is not {typeof(SiteInfo).Name}");
            }

            try
            {
                IVmoClient client;
                ISiteConnectionResult connectionResult;
                // The wait cursor covers only the connection attempt, not the rename or the
                // synchronization.
                using (new WaitCursor())
                {
                    connectionResult = _siteEventHandler.GetSiteConnectionResult(siteInfo.SiteBase,
                        siteInfo.Name, StaticApp.App.HomeSiteConnectionInfo);
                }

                // On failure the high-priority exception is thrown as it is; otherwise all
                // collected exceptions are wrapped in an AggregateException, which reaches the
                // handler at the end that also logs it.
                if (connectionResult.IsFail)
                {
                    if (connectionResult.HighPriorityException?.ExceptionFound != null)
                        throw connectionResult.HighPriorityException.ExceptionFound;
                    throw new AggregateException(
                        connectionResult.ExceptionsFound.Select(ef => ef.ExceptionFound));
                }

                client = connectionResult.VmoClient;

                // When RenameSite returns false, the tree names are resynchronized and the return
                // skips the final TreeSites.Refresh below.
                if (!_siteUserControl.RenameSite(client.ManagementServer, e.Name))
                {
                    // No site name change made (ex. name not allowed); re-synchronize the site tree name
                    _siteUserControl.UpdateHomeSiteSlaveCollection();
                    return;
                }
                else
                {
                    // Trigger a full synchronization on the server we just updated.
                    // This is done both to sync up with a potential name change on the slave sites recipe
                    // as well as to update the ConfigurationUpdateTime on the slave sites.
                    // The ConfigurationUpdateTime is used to make sure the slave site is updated when the master site
                    // comes online again.
                    client.ManagementServer.FullSiteSynchronization();
                }
            }
            catch (VideoOS.IdentityServer.Common.Exceptions.UnauthorizedException ex)
            {
                // The unauthorized, forbidden, VMO unauthorized-access and user name/password
                // cases all show the same missing-permissions message.
                var message = string.Format(CultureInfo.CurrentCulture,
                    Properties.Main.MsgBoxAccountMissingPermissions);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }
            catch(ForbiddenException ex)
            {
                var message = string.Format(CultureInfo.CurrentCulture,
                    Properties.Main.MsgBoxAccountMissingPermissions);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }
            catch (UnsecureConnectionNotAllowedException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, ex, this);
            }
            catch (ConnectionFailureException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, ex,
                    this);
            }
            catch (VmoUnauthorizedAccessException ex)
            {
                var message = string.Format(CultureInfo.CurrentCulture,
                    Properties.Main.MsgBoxAccountMissingPermissions);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }
            catch (UserNamePasswordException ex)
            {
                var message = string.Format(CultureInfo.CurrentCulture,
                    Properties.Main.MsgBoxAccountMissingPermissions);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }
            catch (VmoException)
            {
                // Any other VmoException shows a generic change-properties error with
                // siteInfo.Name, taken from the node tag and not from e.Name.
                var message = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxChangeSiteProperties,
                    siteInfo.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            catch (AggregateException aex)
            {
                var message = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxChangeSiteProperties,
                    siteInfo.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
                // Only the AggregateException path writes the full exception to the log.
                App.Logger.LogError(aex.ToString());
            }

            // Repaints the site tree after success or an error dialog; reached on every path
            // except the early return after a refused rename.
            _siteUserControl.TreeSites.Refresh();
        }

        /// <summary>
        /// Updates enabled/disabled of toolbar actions 
        /// if otherOwner != null, then this means is "site" tree
        /// </summary>
        private void TreeSitesUpdateActionMenu(UltraTreeNode node)
        {
            // When the active MDI child toolbar manager is not the site control's, Refresh is
            // hidden and disabled and the manager is switched; later calls skip this because the
            // manager already matches.
            if (ToolbarsManager.ActiveMdiChildManager != _siteUserControl.ToolBarsManager)
            {
                ToolbarsManager.Tools["ActionRefresh"].SharedProps.Visible = false;
                ToolbarsManager.Tools["ActionRefresh"].SharedProps.Enabled = false;
                ToolbarsManager.ActiveMdiChildManager = _siteUserControl.ToolBarsManager;
            }

            _siteUserControl.UpdateActionMenu(node);
        }

        /// <summary>
        /// Mark all sites that doesn't exist on slave but do exist on master.
        /// Password has been changed on the slave, but not updated on the master VMD
        /// </summary>
        private void CheckMarkedInconsistentSites()
        {
            // For each site marked inconsistent, connects to it and adds to the tree any of its
            // child sites the tree does not have yet; sites whose connection fails are skipped
            // without a message.
            foreach (var id in _siteUserControl.GetMarkedInconsistentSites())
            {
                var slaveNode = _siteUserControl.FindSiteNode(id);
                if (slaveNode != null)
                {
                    var siteInfo = slaveNode.Tag as SiteInfo;
                    if (siteInfo != null)
                    {
                        // Unlike the rename path, no HomeSiteConnectionInfo is passed to the
                        // connection call here.
                        var connectionResult =
                            _siteEventHandler.GetSiteConnectionResult(siteInfo.SiteBase, siteInfo.Name);
                        if (!connectionResult.IsFail)
                        {
                            var slaveAdminClient = connectionResult.VmoClient;
                            foreach (var slave in slaveAdminClient.ManagementServer.ChildSites)
                            {
                                // Child ids are uppercased to match the site tree keys.
                                var slaveNode2 = _siteUserControl.FindSiteNode(slave.Id.ToString().ToUpperInvariant());
                                if (slaveNode2 == null)
                                {
                                    // The missing child is added under the inconsistent site's
                                    // node, passing true as the third argument.
                                    _siteUserControl.AddSlaveSite(slaveNode.Key, slave, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Try to find the site, and mark it as "inconsistent"
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns>false = not found</returns>
        private bool MarkInconsistent(string siteId)
        {
            // Both maps are filled from the home management server, but only the id map is read;
            // Dictionary's default string comparer is case-sensitive, so siteId must be in the
            // same case as the keys it was filled with.
            Dictionary<string, ChildSite> ids = new Dictionary<string, ChildSite>();
            Dictionary<ChildSite, string> uris = new Dictionary<ChildSite, string>();
            _siteUserControl.GetServerSlaveSitesInfo(StaticApp.App.VmoClient.ManagementServer, ids, uris);
            if (ids.ContainsKey(siteId) == false)
            {
                // If site not present on this level, we can't mark it here 
                return false;
            }

            var siteConfig = ids[siteId];
            // Marks the child site record that was found, then reports success.
            siteConfig.SetMarkInconsistent();

            return true;
        }

        /// <summary>
        /// Deletes a slave site, called from site tree GUI
        /// </summary>
        /// <param name="slaveNode"></param>
        private void DeleteSlaveSiteOnMaster(UltraTreeNode slaveNode)
        {
            // The master is the parent node; a top-level node has no master and throws
            // NoMasterSiteException.
            var masterNode = slaveNode.Parent;
            if (masterNode == null)
                throw new NoMasterSiteException($"No master node for site '{slaveNode.Text}'");
            var siteInfo = masterNode.Tag as SiteInfo;
            if (siteInfo == null)
            {
                throw new InvalidNodeException(
                    $"Node tag '{slaveNode.Tag}' is not {typeof(SiteInfo).Name}");
            }

            // The detach runs on the master site, reached through the parent node's SiteInfo.
            var connectionResult = _siteEventHandler.GetSiteConnectionResult(siteInfo.SiteBase, siteInfo.Name);
            if (connectionResult.IsFail)
                throw new ServerException(string.Format(CultureInfo.CurrentCulture,
                    Properties.Main.MsgBoxSiteFailedConnect, siteInfo.Name));

            var masterClient = connectionResult.VmoClient;
            // The node key must be a Guid string; new Guid throws FormatException otherwise.
            var slaveSiteId = new Guid(slaveNode.Key);

            // The server and its child list are refreshed first (ChildSites.Refresh(true)) so the
            // indexer below looks the slave up in current server data.
            masterClient.ManagementServer.Refresh();
            masterClient.ManagementServer.ChildSites.Refresh(true);
            masterClient.ManagementServer.DetachChildSite(masterClient.ManagementServer.ChildSites[slaveSiteId]);

            // The tree node is removed only after the detach call returns; any exception above
            // leaves the tree unchanged.
            _siteUserControl.RemoveSite(slaveNode.Key, true);
        }

        /// <summary>
        /// Deletes a master site, called from site tree GUI
        /// </summary>
        /// <param name="slaveNode"></param>
        private void DeleteMasterSiteOnSlave(UltraTreeNode slaveNode)
        {
            // Unlike slave deletion, this connects to the slave node's own site and detaches its
            // master from that side.
            var siteInfo = slaveNode.Tag as SiteInfo;
            if (siteInfo == null)
            {
                throw new InvalidNodeException(
                    $"Node tag '{slaveNode.Tag}' is not {typeof(SiteInfo).Name}");
            }

            ISiteConnectionResult connectionResult = _siteEventHandler.GetSiteConnectionResult(siteInfo.SiteBase,
                siteInfo.Name);

            if (connectionResult.IsFail)
                throw new ServerException(string.Format(CultureInfo.CurrentCulture,
                    Properties.Main.MsgBoxSiteFailedConnect, slaveNode.Text));

            var slaveClient = connectionResult.VmoClient;

            // Refreshed before MasterSite is read, so a master detached elsewhere gives
            // NoMasterSiteException instead of a failed detach call.
            slaveClient.ManagementServer.Refresh();
            if (slaveClient.ManagementServer.MasterSite == null)
                throw new NoMasterSiteException($"No master site for site '{slaveNode.Text}'");

            slaveClient.ManagementServer.DetachMasterSite();

            // As with slave deletion, the tree is changed only after the server call succeeds.
            _siteUserControl.RemoveSite(slaveNode.Key, true);
        }

        /// <summary>
        /// User have focused/closed/opened the site tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Sites_OnFocus(object sender, SitesUserControl.FocusEventArgs e)
        {
            // Focus changes during form closing are ignored so toolbar state is not rebuilt while
            // the form is shutting down.
            if (_closing)
                return;
            // The focus flag is stored before either menu is updated; gaining focus builds the
            // site tree menu, losing it rebuilds the navigation tree menu for its current node.
            _sitesFocus = e.Focus;
            if (e.Focus)
            {
                TreeSitesUpdateActionMenu(_siteUserControl.ContextSiteNode);
            }
            else
            {
                TreeNavigationUpdateActionMenu(TreeNavigation.CurrentSelectedNode, true);
            }
        }

        /// <summary>
        /// If node not ok, synchronize site on master
        /// </summary>
        private void TriggerSiteSynchronizationOnMaster(string nodeId)
        {
            // A missing node, or a top-level node without a master, returns without doing
            // anything.
            var node = _siteUserControl.FindSiteNode(nodeId);
            if (node == null)
                return;
            if (node.Parent == null)
                return;

            // A direct cast, unlike the as-checks elsewhere, so a parent tag of another type
            // throws InvalidCastException.
            var info = (SiteInfo) node.Parent.Tag;
            ISiteConnectionResult connectionResult = _siteEventHandler.GetSiteConnectionResult(
                info.SiteBase, info.Name, StaticApp.App.HomeSiteConnectionInfo);

            // A failed connection to the master is ignored without any message.
            if (connectionResult.IsSuccess)
            {
                connectionResult.VmoClient.ManagementServer.FullSiteSynchronization();
            }
        }

        /// <summary>
        /// Return text string if exception is a warning or timeout. Otherwise return an empty string
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="site"></param>
        /// <returns></returns>
        private static string GetSiteExceptionMessage(Exception ex, string site)
        {
            // The checks run in order and the first match wins; InvalidServerVersionException is
            // tested before ServerException, so its own message is used even if it is a
            // ServerException.
            if (ex is InvalidServerAddressException)
                return
                    string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteFailedConnect, site);
            if (ex is InvalidServerIdException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteFailedConnect, site);
            }

            if (ex is ConnectionFailureException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteFailedConnect, site);
            }

            if (ex is VmoUnauthorizedAccessException)
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteInsufficientSecurityRights,
                    site);
            if (ex is VideoOS.Common.Integration.UnauthorizedException)
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteInsufficientSecurityRights,
                    site);
            if (ex is ServerSecurityException)
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteInsufficientSecurityRights,
                    site);
            // The timeout message does not include the site name.
            if (ex is VmoTimeoutException)
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxTimeout);
            if (ex is InvalidServerVersionException)
                return ex.Message;
            if (ex is ServerException)
                return ex.Message;
            // An empty string tells the caller that no type matched, and
            // HandleSiteFailedConnectError then falls back to the generic connect-failed text.
            return string.Empty;
        }

        private static Exception GetNewExceptionStackTrace(Exception exception)
        {
            try
            {
                // Throwing an existing exception object replaces its stack trace with one starting
                // here; the same instance is returned, not a copy.
                throw exception;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        private void HandleSiteFailedConnectErrorWithFullSynchronize(string nodeId, string siteName,
            Exception exception, StatusDialogThread statusThread)
        {
            // The error is shown first, and only then is a full synchronization asked of the
            // node's master site; that step may itself throw.
            HandleSiteFailedConnectError(siteName, exception, statusThread);
            TriggerSiteSynchronizationOnMaster(nodeId);
        }

        /// <summary>
        /// Error from a site, so show any errors and select the master site in the site tree
        /// </summary>
        /// <param name="siteName"></param>
        /// <param name="exception"></param>
        /// <param name="statusThread"></param>
        /// <param name="logErrorMessage"></param>
        private void HandleSiteFailedConnectError(string siteName, Exception exception, StatusDialogThread statusThread,
            bool logErrorMessage = false)
        {
            string exMessage = null;
            // The form is re-enabled and any status thread stopped before the message box is
            // shown.
            Enabled = true;
            statusThread?.StopStatusThread();

            // A ServerException whose inner exception is an unauthorized-access fault takes
            // priority over the type mapping and shows the user-not-authorized text.
            if (exception is ServerException && exception.InnerException != null &&
                ServerManager.IsUnauthorizedAccessFaultException(exception.InnerException))
            {
                exMessage = Properties.Main.MsgBoxUserNotAuthorized;
            }

            // Fallback chain: for example, a VmoTimeoutException gives the timeout text, while a
            // plain InvalidOperationException gets an empty string from GetSiteExceptionMessage
            // and then the generic connect-failed message with siteName.
            if (string.IsNullOrEmpty(exMessage))
            {
                exMessage = GetSiteExceptionMessage(exception, siteName);
                if (string.IsNullOrEmpty(exMessage))
                {
                    exMessage = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteFailedConnect, siteName);
                }
            }

            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, exMessage, exception, this);
            // After any connection error, selection returns to the home site node; HomeSiteNode is
            // used without a null check.
            _siteUserControl.HomeSiteNode.Selected = true;
            // The final message is logged with a two-space prefix only when the caller asks for
            // it.
            if (logErrorMessage)
                App.Logger.LogError("  {0}", exMessage);
        }

        private void ShowSiteTreeStateError(string siteName, SiteTreeState siteTreeState)
        {
            string msg = null;
            // None and PossiblyUnavailable give the not-attached text, Unauthorized and
            // WaitRemoteAuthorize give the needs-authorization text, and any other state leaves
            // msg null for the warning call.
            switch (siteTreeState)
            {
                case SiteTreeState.None:
                case SiteTreeState.PossiblyUnavailable:
                    msg = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteNotAttached, siteName);
                    break;
                case SiteTreeState.Unauthorized:
                case SiteTreeState.WaitRemoteAuthorize:
                    msg = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteConnectNeedAuthorization,
                        siteName);
                    break;
            }

            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, msg, this);
        }

        #endregion Site Hierachy
    }
}
