using System;
using System.Runtime.InteropServices;
using System.Resources;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Security.Principal;
using System.Windows.Interop;
using System.Globalization;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;
using Microsoft.Win32;

using VideoOS.Management.VmoClient;
using VideoOS.Management.Common;

using VideoOS.Administration.AddIn;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;

using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent;

using VideoOS.Common.Controls;
using VideoOS.Administration.Handlers;

namespace VideoOS.Administration
{
    public partial class FormMain : Form
    {
        #region Sites Events

        /// <summary>
        /// Authorize site button on click callback.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Button node information.</param>
        private void Sites_OnAuthorizeSite(object sender, SitesUserControl.SiteNodeEventArgs e)
        {
            // The names and message start empty, not null, so the outer catch and the log calls
            // can use them even when a failure comes before they are set.
            string slaveSiteName = "";
            string masterSiteName = "";
            string errorMessage = "";
            // This stays null until the status thread is created, so the catch and finally blocks
            // stop it only through a null-conditional call.
            StatusDialogThread statusDialog = null;

            try
            {
                UltraTreeNode siteNode = _siteUserControl.FindSiteNode(e.NodeId);
                if (siteNode == null)
                    return;

                // save configuration first since it may affect the current site
                if (!SaveConfiguration())
                {
                    return;
                }

                slaveSiteName = siteNode.Text;

                // When wanting to authorize a home site the master site as the parent may be unknown by the client at that point in time but is still the "local" MS that we are connected to
                masterSiteName = siteNode == _siteUserControl.HomeSiteNode
                                     ? StaticApp.App.VmoClient.ManagementServer.MasterSite != null
                                           ? StaticApp.App.VmoClient.ManagementServer.MasterSite.Name
                                           : null
                                     : siteNode.Parent.Text;
                if (masterSiteName == null)
                {
                    return;
                }

                string question = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxAuthorizeSiteQuestion, masterSiteName);

                // Button2 is the default, so pressing Enter does not start the authorization.
                if (DialogResult.Yes != Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, question, MessageBoxDefaultButton.Button2, this))
                {
                    return;
                }

                App.Logger.LogInfo("Authorize site '{0}' under master site '{1}'", slaveSiteName, masterSiteName);
                statusDialog = new StatusDialogThread();
                var siteInfo = (SiteInfo)siteNode.Tag;
                // The form is disabled while the status dialog runs. Every exit path sets Enabled
                // back to true, and the finally block does it again as a backstop.
                Enabled = false;
                statusDialog.StartStatusThread(string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxAuthorizingSite, masterSiteName), Screen.FromControl(this));

                // The slave is reached with the home site's connection info, so the same
                // credentials are used there.
                var slaveSiteConnectionResult = _siteEventHandler.GetSiteConnectionResult(siteInfo.SiteBase, siteInfo.Name, StaticApp.App.HomeSiteConnectionInfo);

                if (slaveSiteConnectionResult.IsFail)
                {
                    // The most relevant underlying exception is rethrown as is, so the outer catch
                    // can turn it into a specific message through GetSiteExceptionMessage. Without
                    // one, a generic connection failure names the slave.
                    if (slaveSiteConnectionResult.HighPriorityException?.ExceptionFound != null)
                    {
                        throw slaveSiteConnectionResult.HighPriorityException.ExceptionFound;
                    }
                    else
                    {
                        throw new ConnectionFailureException(slaveSiteName);
                    }
                }
                var slaveSiteConnection = slaveSiteConnectionResult.VmoClient;

                App.Logger.LogInfo("  got connected Management Server to slave site '{0}'", slaveSiteName);

                // A slave with no configured master has nothing to authorize. This is reported as
                // an error instead of being thrown.
                if (slaveSiteConnection.ManagementServer.MasterSite == null)
                {
                    Enabled = true;
                    statusDialog.StopStatusThread();
                    errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteNoMaster, slaveSiteName);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
                    App.Logger.LogError("  master site does not exist");
                    return;
                }

                try
                {
                    // Only these two failures get their own messages. Any other exception from
                    // Authorize falls through to the outer catch.
                    slaveSiteConnection.ManagementServer.MasterSite.Authorize();
                }
                catch (SiteToSiteConnectionFailureException ex)
                {
                    Enabled = true;
                    statusDialog.StopStatusThread();
                    errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteMasterConnection, masterSiteName, slaveSiteName, masterSiteName);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
                    App.Logger.LogError("  {0}", errorMessage);
                    App.Logger.LogError("  failed to authorize site '{0}' - Exception='{1}'", slaveSiteName, ex.ToString());
                    return;
                }
                catch (SiteMasterSiteDoesNotHaveHomeSiteAsChildException ex)
                {
                    Enabled = true;
                    statusDialog.StopStatusThread();
                    errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteMasterDoesNotHaveSiteAsChild, masterSiteName, slaveSiteName);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);

                    // do we have an inconsistency between master site not being able to connect to 
                    // slave anymore and slave thinking it is connected? Caused by security/trust
                    // issues
                    slaveSiteConnection.ManagementServer.FullSiteSynchronization();

                    App.Logger.LogError("  {0}", errorMessage);
                    App.Logger.LogError("  failed to authorize site '{0}' - Exception='{1}'", slaveSiteName, ex.ToString());
                    return;
                }
                // Get the master site's ID (home site).
                string homeSiteId = ((VmoObjectGuidBased)slaveSiteConnection.ManagementServer.MasterSite).Id.ToString().ToUpperInvariant();
                // Node keys are upper-case GUID strings, so the server ID is upper-cased before it
                // is compared. A mismatch means the tree's home node and the slave's master
                // differ.
                if (homeSiteId != _siteUserControl.HomeSiteNode.Key)
                {
                    MarkInconsistent(homeSiteId);
                }
                IVmoClient masterSiteConnection;
                try
                {
                    // The master is reached through the slave's MasterSite object, not through the
                    // tree.
                    var masterSiteConnectionResult = _siteEventHandler.GetSiteConnectionResult(slaveSiteConnection.ManagementServer.MasterSite, masterSiteName);
                    if (masterSiteConnectionResult.IsFail)
                    {
                        if (masterSiteConnectionResult.HighPriorityException?.ExceptionFound != null)
                        {
                            throw masterSiteConnectionResult.HighPriorityException.ExceptionFound;
                        }
                        else
                        {
                            throw new ConnectionFailureException(masterSiteName);
                        }
                    }
                    masterSiteConnection = masterSiteConnectionResult.VmoClient;
                }
                catch (Exception ex)
                {
                    // try again to have updated slave sites
                    _siteUserControl.WaitForSiteStatus(new Guid(siteNode.Key), SiteTreeState.Attached, _siteWaitTimeout);
                    _siteUserControl.UpdateHomeSiteSlaveCollection();
                    UpdateTreeNavigationRootNodeIcon();

                    Enabled = true;
                    statusDialog.StopStatusThread();
                    App.Logger.LogError("  failed to get connected Management Server to master site '{0}' - Exception='{1}'", masterSiteName, ex.ToString());
                    return;
                }

                App.Logger.LogInfo("  got connected Management Server to master site '{0}'", masterSiteName);

                // The wait on the local tree state runs only if the master itself reports the
                // slave as Attached within the timeout.
                if (_siteUserControl.WaitForSiteStatus(masterSiteConnection.ManagementServer, new Guid(siteNode.Key), SiteTreeState.Attached, _siteWaitTimeout))
                {
                    // Wait for the slave site connected to the master site changed state to running
                    _siteUserControl.WaitForSiteStatus(new Guid(siteNode.Key), SiteTreeState.Attached, _siteWaitTimeout);
                }

                _siteUserControl.UpdateHomeSiteSlaveCollection();
                UpdateTreeNavigationRootNodeIcon();

                // check if the connections to management servers are the same as the home server
                // if so skip a heavy refresh
                if (slaveSiteConnection.ManagementServer.Id == StaticApp.App.VmoClient.ManagementServer.Id ||
                    masterSiteConnection.ManagementServer.Id == StaticApp.App.VmoClient.ManagementServer.Id)
                {
                    Enabled = true;
                    statusDialog.StopStatusThread();
                    App.Logger.LogInfo("  site '{0}' authorized under master site '{1}' successfully", slaveSiteName, masterSiteName);
                    return;
                }

                // If slave site state changed to paused (Authorized) but home state did not change to running bring it back to paused (Authorized) state
                if (SitesUserControl.GetSlaveSiteStatus(masterSiteConnection, new Guid(siteNode.Key)) == SiteTreeState.Attached &&
                    SitesUserControl.GetSlaveSiteStatus(StaticApp.App.VmoClient, new Guid(siteNode.Key)) == SiteTreeState.AttachPending)
                {
                    _siteUserControl.UpdateSlaveSiteState(siteNode.Key, SiteTreeState.Unauthorized);
                }

                Enabled = true;
                statusDialog.StopStatusThread();
                App.Logger.LogInfo("  site '{0}' authorized under master site '{1}' successfully", slaveSiteName, masterSiteName);
            }
            catch (Exception ex)
            {
                Enabled = true;
                statusDialog?.StopStatusThread();
                // Message order: a message already set, then one mapped from the exception type,
                // then the generic authorize failure naming the master.
                if (String.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = GetSiteExceptionMessage(ex, slaveSiteName);

                    if (String.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxAuthorizeSite, masterSiteName);
                    }
                }
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
                App.Logger.LogError("  {0}", errorMessage);
                App.Logger.LogError("  Failed to authorize site '{0}' - Exception='{1}'", slaveSiteName, ex.ToString());
            }
            finally
            {
                // StopStatusThread is reached a second time on every path that already stopped it,
                // so it must accept repeated calls.
                Enabled = true;
                statusDialog?.StopStatusThread();
            }
        }

        /// <summary>
        /// Connect to site button on click callback.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Site node information.</param>
        private void Sites_OnConnectToSite(object sender, SitesUserControl.SiteNodeEventArgs e)
        {
            UltraTreeNode siteNode = _siteUserControl.FindSiteNode(e.NodeId);
            if (siteNode == null)
            {
                return;
            }

            // Connecting is offered only for remote sites.
            if (siteNode == _siteUserControl.HomeSiteNode)
            {
                // Do not allow to make a connect to the current site
                return;
            }

            var siteInfo = (SiteInfo)siteNode.Tag;
            // A true result means the error was already shown and the launch is skipped.
            if (CheckForFipsAndServerVersion(siteInfo))
            {
                return;
            }

            try
            {
                Uri uri;
                ISiteConnectionResult slaveSiteConnectionResult;

                using (new WaitCursor())
                {
                    // The wait cursor covers only the connection attempt, not the launch.
                    slaveSiteConnectionResult = _siteEventHandler.GetSiteConnectionResult(siteInfo.SiteBase, siteInfo.Name);
                }

                if (slaveSiteConnectionResult.IsFail)
                {
                    // If a direct connection fails, the launch falls back to the site's first
                    // External address. Without such an address the connection failure is reported.
                    uri = siteInfo.ServerAddresses.Where(x => x.AddressType == AddressType.External).Select(x => x.ServerUrl).FirstOrDefault() ?? throw new ConnectionFailureException(string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteFailedConnect, siteInfo.Name));
                }
                else
                {
                    // On success the address that actually answered is used.
                    uri = slaveSiteConnectionResult.ServerAddress;
                }

                //Launch connection to the the activated server

            var client = StaticApp.App.HomeSiteConnectionInfo;
            NetworkCredential loginCred;
            // Windows default authentication passes the process's own credentials. Other types
            // rebuild a credential from the stored user name, password and domain.
            if (client.AuthenticationType == Common.Interfaces.ConnectionAuthenticationType.WindowsDefault)
            {
                loginCred = (NetworkCredential)CredentialCache.DefaultCredentials;
            }
            else
            {
                loginCred = new NetworkCredential(
                    client.UserName,
                    client.Password,
                    client.DomainName);
            }

            // The management tool is launched against the other site with the home site's
            // authentication type and credentials.
            MCLauncher.LaunchLatestVersion(uri, StaticApp.App.HomeSiteConnectionInfo.AuthenticationType, loginCred, "", String.Empty);
            }
            catch (ConnectionFailureException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, ex, this);
            }
            catch (VmoUnauthorizedAccessException ex)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxAccountMissingPermissions);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }
            catch (VmoException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// Returns true, after showing an error, when the site cannot be logged into under FIPS.
        /// For example, a 20.2.0 server with FIPS-only algorithms enforced returns true, while a
        /// 20.3.0 server returns false.
        /// </summary>
        private bool CheckForFipsAndServerVersion(SiteInfo siteInfo)
        {
            //FIPS is not supported before 20.3
            if (siteInfo.ServerVersion < new ServerVersion(20, 3, 0) && CryptoConfig.AllowOnlyFipsAlgorithms)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, VideoOS.Administration.WpfControls.Login.resources.Strings.CannotLoginWhenFipsEnabled, this);
                return true;
            }

            return false;
        }

        private static bool IsOAuthSupportExpected(Version serverVersion)
        {
            // The check is inclusive: 21.1.0 gives true and 21.0.9 gives false.
            return serverVersion >= new Version(21, 1, 0);
        }

        private static string GetAddSlaveExceptionMessage(Exception ex, string slave, string master)
        {
            // Exceptions from the journey into 'Management-Client considers a site as an endpoint only'
            if (ex is UnsecureConnectionNotAllowedException || ex is InvalidServerAddressException || ex is InvalidServerIdException || ex is ConnectionFailureException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteFailedConnect, slave);
            }
            if (ex is SiteToSiteConnectionFailureException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteToSiteFailedConnect, slave, master);
            }
            if (ex is VmoUnauthorizedAccessException)
            {
                return ex.Message;
            }
            if (ex is SiteToSiteUnauthorizedAccessException || ex is UnauthorizedException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSitesInsufficientSecurityRights, slave, master);
            }
            if (ex is SiteRemoteSiteHasMasterException || ex is SiteRemoteSiteHasSiteAsChildException || ex is SiteAlreadyAttachedException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteAlreadyInHierarchy, slave);
            }
            if (ex is VmoTimeoutException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxTimeout);
            }
            if (ex is InvalidServerVersionException)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteInvalidVersion, slave);
            }

            return string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxAddSiteFailed, slave);
        }

        /// <summary>
        /// Add slave site button on click callback.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Local added site information.</param>
        private void Sites_OnAddSlaveSite(object sender, SitesUserControl.AddSlaveSiteEventArgs e)
        {
            bool delayedAuthorize = false;
            string masterSiteName = String.Empty;
            // The slave name starts as the URL host and is replaced by the server's own name once
            // connected, so messages before and after connecting can differ.
            string slaveSiteName = e.SlaveUrl.DnsSafeHost;
            string errorMessage = String.Empty;
            StatusDialogThread statusDialog = null;
            VmoClient newSiteManagementServer = null;
            VmoClient homeSiteManagementServer = null;
            try
            {
                UltraTreeNode masterNode = _siteUserControl.FindSiteNode(e.MasterNodeId);
                if (masterNode == null)
                {
                    return;
                }

                // A request raised from another thread only adds the already-known site to the
                // tree, with false as the third argument. The save, attach and authorize steps are
                // skipped.
                if (e.FromThread)
                {
                    _siteUserControl.AddSlaveSite(masterNode.Key, e.SlaveSite, false);
                    return;
                }

                // save configuration first since it may affect the current master or slave sites
                if (!SaveConfiguration())
                {
                    return;
                }

                // When wanting to attach to a home site: the master site as the parent may be unknown by the client
                // at that point in time but is still the "local" MS that we are connected to
                masterSiteName = masterNode.Text;


                // Attaching under the home node reuses the application's shared client. The
                // finally block must not disconnect that client.
                if (masterNode == _siteUserControl.HomeSiteNode)
                {
                    homeSiteManagementServer = StaticApp.App.VmoClient;
                }
                else
                {
                    var siteInfo = (SiteInfo)masterNode.Tag;

                    // The master node's Tag must hold a SiteInfo; the cast throws otherwise.
                    var slaveSiteConnectionResult = _siteEventHandler.GetSiteConnectionResult(siteInfo.SiteBase, siteInfo.Name, StaticApp.App.HomeSiteConnectionInfo);
                    if (slaveSiteConnectionResult.IsFail)
                    {
                        try
                        {
                            if (slaveSiteConnectionResult.HighPriorityException?.ExceptionFound != null)
                            {
                                // The message is set before the rethrow so the filtered catch can
                                // show it. Exceptions outside the filter reach the outer catch,
                                // which keeps this message because it is not empty.
                                errorMessage = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.Properties.Main.MsgBoxSiteFailedConnect, masterSiteName);
                                throw slaveSiteConnectionResult.HighPriorityException.ExceptionFound;
                            }
                            else
                            {
                                throw new ConnectionFailureException(masterSiteName);
                            }
                        }
                        catch (Exception ex) when (ex is ConnectionFailureException || ex is UnsecureConnectionNotAllowedException || ex is AggregateException)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, ex, this);
                        }
                        return;
                    }
                    homeSiteManagementServer = (VmoClient)slaveSiteConnectionResult.VmoClient;
                }

                App.Logger.LogInfo("Add site '{0}' under site '{1}'", slaveSiteName, masterSiteName);


                Enabled = false;

                // starting dialog thread with a status message and then start adding the site
                statusDialog = new StatusDialogThread();

                statusDialog.StartStatusThread(
                    string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.Properties.Main.MsgBoxAddingSite, slaveSiteName, masterSiteName),
                    Screen.FromControl(this));

                // connect to the new site
                Guid newSiteId = Guid.Empty;
                try
                {
                    newSiteManagementServer = ConnectToSite(e.SlaveUrl);
                    slaveSiteName = newSiteManagementServer.ManagementServer.Name;
                    newSiteId = newSiteManagementServer.ManagementServer.Id;
                    // check if site has already been added under the selected site somewhere in the hierarchy
                    if (_siteUserControl.FindSiteNode(newSiteId.ToString().ToUpperInvariant()) != null)
                    {
                        Enabled = true;
                        statusDialog.StopStatusThread();
                        errorMessage = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.Properties.Main.MsgBoxSiteAlreadyInHierarchy, slaveSiteName);
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
                        App.Logger.LogError("  {0}", errorMessage);
                        return;
                    }
                }
                catch (OutOfMemoryException)
                {
                    //Avoid recursion on OutOfMemoryException by throwing an unchanged exception
                    throw;
                }
                catch (Exception ex)
                {
                    Enabled = true;
                    statusDialog.StopStatusThread();
                    if (String.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = GetAddSlaveExceptionMessage(ex, slaveSiteName, masterSiteName);
                    }
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, ex, this);
                    App.Logger.LogError("  {0}", errorMessage);
                    App.Logger.LogError("  failed to get connected Management Server to slave site '{0}' - Exception='{1}'", slaveSiteName, ex.ToString());
                    return;
                }

                App.Logger.LogInfo("  got connected Management Server to slave site '{0}'", slaveSiteName);

                // update the dialog status message to new process phase.
                statusDialog.UpdateStatusMessage(
                    string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.Properties.Main.MsgBoxAddingSite, slaveSiteName, masterSiteName));

                // attach child site
                ChildSite newSite = null;
                try
                {
                    // The attach sends the new site's ID, its addresses and its version as a
                    // string, all read from the live connection to that site.
                    newSite = homeSiteManagementServer.ManagementServer.AttachChildSite(newSiteManagementServer.ManagementServer.Id, newSiteManagementServer.ManagementServer.Addresses, newSiteManagementServer.ManagementServer.Version.ToString());
                }
                catch (OutOfMemoryException)
                {
                    //Avoid recursion on OutOfMemoryException by throwing an unchanged exception
                    throw;
                }
                catch (Exception ex)
                {
                    Enabled = true;
                    statusDialog.StopStatusThread();
                    // Connection and licence failures get attach-specific messages. Other
                    // exceptions are mapped only if no message is set yet.
                    if (ex is SiteToSiteConnectionFailureException)
                    {
                        errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteToSiteFailedConnect, slaveSiteName, masterSiteName);
                    }
                    if (ex is FeatureNotLicensedException)
                    {
                        errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteAddLicenseError, slaveSiteName, masterSiteName);
                    }
                    if (String.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = GetAddSlaveExceptionMessage(ex, slaveSiteName, masterSiteName);
                    }
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, ex, this);
                    App.Logger.LogError("  failed to create slave site '{0}' - Exception='{1}'", slaveSiteName, ex.ToString());
                    return;
                }

                App.Logger.LogInfo("  create slave site '{0}' successful", slaveSiteName);

                // The true argument marks a site added by this workflow, as opposed to the thread
                // path above.
                _siteUserControl.AddSlaveSite(masterNode.Key, newSite, true);

                // Get the manager ID (home site).
                var homeSiteId = ((VmoObjectGuidBased)homeSiteManagementServer.ManagementServer).Id.ToString().ToUpperInvariant();
                if (homeSiteId != _siteUserControl.HomeSiteNode.Key)
                {
                    MarkInconsistent(homeSiteId);
                }

                // The expected sequence is: the home site sees the new site as
                // AttachPending, the new site is refreshed to see its master, the
                // master is authorized, and both sides then reach Attached. If the first wait times
                // out, authorization is not attempted.
                if (_siteUserControl.WaitForSiteStatus(homeSiteManagementServer.ManagementServer, newSiteId, SiteTreeState.AttachPending, _siteWaitTimeout))
                {
                    // since the status indicates that the slave site is not authorized, refreshing site properties navigate to the next authorization step
                    // This is necessary, since it is unknown if the MasterSite property has been refreshed before the send attach command.
                    // wait until the slave site has a master configured
                    newSiteManagementServer.ManagementServer.Refresh();
                    if (newSiteManagementServer.ManagementServer.MasterSite != null)
                    {
                        // wait until the authorize has been completed
                        try
                        {
                            newSiteManagementServer.ManagementServer.MasterSite.Authorize();
                            if (_siteUserControl.WaitForSiteStatus(homeSiteManagementServer.ManagementServer, newSiteId, SiteTreeState.Attached, _siteWaitTimeout))
                            {
                                // Wait for the slave site connected to the master site changed state to running
                                _siteUserControl.WaitForSiteStatus(newSiteId, SiteTreeState.Attached, _siteWaitTimeout);
                            }
                        }
                        catch
                        {
                            // Any authorization failure is downgraded. The attach stands, and a
                            // warning tells the user to authorize later.
                            delayedAuthorize = true;
                        }
                    }
                    else
                    {
                        // If no master is visible yet but the new site itself reports
                        // AttachPending, authorization is left for later.
                        if (_siteUserControl.WaitForSiteStatus(newSiteId, SiteTreeState.AttachPending, _siteWaitTimeout))
                        {
                            delayedAuthorize = true;
                        }
                    }
                }

                // update site information, the added site has connected to the master site. There is a new site, and this information must be updated
                _siteUserControl.UpdateAddedSiteInformation(homeSiteManagementServer, newSiteId.ToString());

                Enabled = true;
                statusDialog.StopStatusThread();
                if (delayedAuthorize)
                {
                    // the site was "attached" successfully, but it was not possible to authorize it by the master site
                    string information = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.Properties.Main.MsgBoxSiteAddNeedAuthorization, slaveSiteName);
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, information, this);
                    App.Logger.LogInfo("  could not authorize master site '{0}' at slave site '{1}'", masterSiteName, slaveSiteName);
                }

                App.Logger.LogInfo("  add slave site '{0}' successful", slaveSiteName);
            }
            catch (Exception ex)
            {
                Enabled = true;
                statusDialog?.StopStatusThread();
                if (String.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = GetAddSlaveExceptionMessage(ex, slaveSiteName, masterSiteName);
                }
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, ex, this);
                App.Logger.LogError("  {0}", errorMessage);
                App.Logger.LogError("  failed to add slave site '{0}' - Exception='{1}'", slaveSiteName, ex.ToString());
            }
            finally
            {
                Enabled = true;
                statusDialog?.StopStatusThread();
                // The connection to the new site is always private to this method and is closed
                // here on every path.
                if (newSiteManagementServer != null && newSiteManagementServer.ServerConnection.IsOpen)
                {
                    newSiteManagementServer.ServerConnection.Disconnect();
                    newSiteManagementServer = null;
                }
                // A home connection is closed only when it is not the application's shared client.
                if (homeSiteManagementServer != null && homeSiteManagementServer != StaticApp.App.VmoClient && homeSiteManagementServer.ServerConnection.IsOpen)
                {
                    homeSiteManagementServer.ServerConnection.Disconnect();
                    homeSiteManagementServer = null;
                }
            }
        }

        #endregion Sites Events
    }
}
