using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// PickerUserDefinedEventOnSite.
    /// </summary>
    public class PickerUserDefinedEventOnSite : VideoOS.Common.Integration.Rule.IPicker
    {
        private PickerType _pickerType = PickerType.Id;
        private Guid _siteId = Guid.Empty;

        /// <summary>
        /// PickerType
        /// </summary>
        public enum PickerType
        {
            /// <summary>
            /// Id
            /// </summary>
            Id = 0,
            /// <summary>
            /// Name
            /// </summary>
            Name = 1,
        }

        /// <summary>
        /// Constructor for <see cref="PickerUserDefinedEventOnSite"/> class.
        /// </summary>
        /// <param name="siteId">Site id of a site.</param>
        /// <param name="pickerType">Specify whether cached data items are the id or name of item selected in UI from a <see cref="PickerType"/> enum.</param>
        public PickerUserDefinedEventOnSite(Guid siteId, PickerType pickerType)
        {
            _siteId = siteId;
            _pickerType = pickerType;
        }

        private static VideoOS.Management.VmoClient.IVmoClient GetConnectedSite(Guid siteId)
        {
            VideoOS.Management.VmoClient.IVmoClient vmoClient = null;
            try
            {
                // An empty site id and the home management server's id both mean the already
                // connected client, which is reused rather than opened again.
                if (siteId == System.Guid.Empty || siteId == App.VmoClient.ManagementServer.Id)    // Home site
                {
                    // Connected directly
                    vmoClient = App.VmoClient;
                }
                else
                {
                    // Child sites are looked up first; the master site is only tried when no child
                    // site has this id.
                    VideoOS.Management.VmoClient.ISite site = App.VmoClient.Repositories.GetObjectById<ChildSite>(siteId);
                    VideoOS.Management.VmoClient.ISiteConnectionInfo siteConnectionInfo = null;

                    // Check master site
                    if (site == null && App.VmoClient.ManagementServer.MasterSite != null && App.VmoClient.ManagementServer.MasterSite.Id == siteId)
                    {
                        site = App.VmoClient.ManagementServer.MasterSite;
                    }
                    if (site != null)
                    {
                        var siteConnectorFactory = Common.Integration.ServiceContainer.Instance.GetRequiredService<ISiteConnectorFactory>();
                        var siteConnector = siteConnectorFactory.Create();

                        // The remote connection reuses the home site's credentials, and the
                        // insecure-connection option counts as false when it is unset.
                        siteConnectionInfo = new SiteConnectionInfo(site, Common.Integration.ServiceContainer.Instance.GetRequiredService<Common.Interfaces.ILocalUserOptions>().AllowInsecureConnections ?? false, App.HomeSiteConnectionInfo.Credentials);
                        vmoClient = siteConnector.GetSiteConnection(siteConnectionInfo).VmoClient;
                    }
                }

                // An unknown site id falls through with vmoClient still null, so callers get null
                // just as for a failed connection.
                return vmoClient;
            }
            catch (Exception)
            { }

            return null;
        }

        /// <summary>
        /// Starts the process of configuring and returning a selected user defined event from a site.
        /// </summary>
        /// <param name="selection">In, The initial/current configuration data for the element.
        /// Out, The new selection after user changes.</param>
        /// <returns>Selected moment.</returns>
        public string GetChoice(string selection)
        {
            VideoOS.Management.VmoClient.IVmoClient siteInfoClient = null;
            try
            {
                siteInfoClient = GetConnectedSite(_siteId);
                if (siteInfoClient == null)
                {
                    // With no connection the existing selection is returned unchanged, so the rule
                    // keeps its previous value.
                    Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, Properties.Pickers.VmoConnectionFailure);
                    return selection;
                }

                using (DialogUserDefinedEventsOnSite dlg = new DialogUserDefinedEventsOnSite(siteInfoClient))
                {
                    dlg.LoadTreeUserDefinedEventTree();

                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Whether the stored value is the event id or its name depends on the
                        // picker type passed to the constructor; the display and validation
                        // methods accept both forms.
                        switch (_pickerType)
                        {
                            case PickerType.Id:
                                selection = dlg.SelectedId;
                                break;
                            case PickerType.Name:
                                selection = dlg.SelectedName;
                                break;
                        }
                    }
                }
            }
            catch (Exception vmoException)
            {
                // Errors are shown to the user and the incoming selection is returned, leaving the
                // rule unchanged.
                Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, vmoException);
            }
            finally
            {
                // Only a client opened for another site is disconnected; the shared home client
                // must stay connected for the rest of the console.
                if (siteInfoClient != null && siteInfoClient.ManagementServer.Id != App.VmoClient.ManagementServer.Id)
                {
                    // Site was accessed via site navigation, not viewed in UI - disconnect the site.
                    siteInfoClient.ServerConnection.Disconnect();
                    siteInfoClient = null;
                }
            }

            return selection;
        }

        /// <summary>
        /// Text to display on screen and in the RuleEditor.
        /// Display string may come from a different site, fetch from that site.
        /// </summary>
        /// <param name="selection">The selection (a user defined event from a site saved in select value property) to display as Name.</param>
        /// <returns>The display string.</returns>
        public string GetDisplayString(string selection)
        {
            Guid selectedEventId = Guid.Empty;
            VideoOS.Management.VmoClient.IVmoClient siteInfoClient = null;
            try
            {
                siteInfoClient = GetConnectedSite(_siteId);
                if (siteInfoClient == null)
                {
                    return Properties.Pickers.VmoConnectionFailure;
                }

                // A selection that parses as a Guid is looked up by id, anything else by exact
                // name; with duplicate names the first match wins.
                var selectedUserDefinedEvent = Guid.TryParse(selection, out selectedEventId) 
                    ? siteInfoClient.Repositories.GetObjectById<UserDefinedEvent>(selectedEventId) 
                    : siteInfoClient.ManagementServer.UserDefinedEvents.FirstOrDefault(a => a.Name == selection);

                // A missing event, by id or by name, is shown as deleted rather than returning an
                // empty string.
                return selectedUserDefinedEvent?.Name ?? Properties.Pickers.DeletedUserDefinedEvent;
            }
            catch (VmoException)
            {
                // Only VmoException is caught here; other exceptions propagate after the finally
                // block disconnects a remote site.
                return Properties.Pickers.VmoException;
            }
            finally
            {
                if (siteInfoClient != null && siteInfoClient.ManagementServer.Id != App.VmoClient.ManagementServer.Id)
                {
                    // Site was accessed via site navigation, not viewed in UI - disconnect the site.
                    siteInfoClient.ServerConnection.Disconnect();
                    siteInfoClient = null;
                }
            }
        }

        /// <summary>
        /// Validate the selection.
        /// </summary>
        /// <param name="selection">The selection to validate as Name.</param>
        /// <returns>True if selection validated.</returns>
        public bool ValidateSelectionExists(string selection)
        {
            VideoOS.Management.VmoClient.IVmoClient siteInfoClient = null;
            try
            {
                // An unreachable site makes validation fail, so the selection counts as not
                // existing.
                siteInfoClient = GetConnectedSite(_siteId);
                if (siteInfoClient == null)
                {
                    return false;
                }

                Guid selectedEventId = Guid.Empty;
                UserDefinedEvent selectedUserDefinedEvent;
                if (Guid.TryParse(selection, out selectedEventId))
                {
                    selectedUserDefinedEvent = siteInfoClient.Repositories.GetObjectById<UserDefinedEvent>(selectedEventId);
                }
                else
                {
                    selectedUserDefinedEvent = siteInfoClient.ManagementServer.UserDefinedEvents.FirstOrDefault(a => a.Name == selection);
                }
                return selectedUserDefinedEvent != null;
            }
            catch (VmoException)
            { }
            finally
            {
                if (siteInfoClient != null && siteInfoClient.ManagementServer.Id != App.VmoClient.ManagementServer.Id)
                {
                    // Site was accessed via site navigation, not viewed in UI - disconnect the site.
                    siteInfoClient.ServerConnection.Disconnect();
                    siteInfoClient = null;
                }
            }
            return false;
        }
    }
}
