/*
 * Lets the user choose which country modules a video source uses, loading the list of installed
 * modules from the LPR server without blocking the UI thread. FillContent copies the item's saved
 * selection into a set, disables the list and queues a thread-pool fetch. The fetch posts its
 * result back through the SynchronizationContext captured in FillContent, where
 * UpdateCountryModules builds the checked list and re-enables the panel. UpdateItem writes the
 * checked entries back only once the panel is enabled, so a list that never loaded leaves the
 * item's saved modules untouched. User edits raise ConfigurationChangedByUser, except while the
 * list is being filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    /// <summary>
    /// A tab page to set the country module for each LPR module.
    /// </summary>
    public partial class CountryModuleTab : UserControl, IVideoSourceTab
    {
        /// <summary>
        /// True while UpdateCountryModules adds items, so change events raised by filling the list
        /// are not reported as user edits.
        /// </summary>
        private bool _updating;
        private Guid _serverId;
        /// <summary>
        /// Saved selection taken from the item. It is used when building the list, and by
        /// ValidateContent when the list has not loaded. Assigning it and building the list both
        /// take _listLock.
        /// </summary>
        private HashSet<string> _selectedCountryModules;
        /// <summary>
        /// Set only when a user change is reported, and reset by FillContent. It decides whether
        /// ValidateContent checks for an empty selection.
        /// </summary>
        private bool _isDirty;

        private object _listLock = new object();

        public ConnectionManager ServerConnectionManager { get; set; }
        public VideoOS.LPR.Plugin.WebService.PluginCommandClientManager ClientManager { get; set; }
        public LicenseHandler LicenseHandler { get; set; }

        public CountryModuleTab()
        {
            InitializeComponent();
        }

        #region IVideoSourceTab Members

        public event EventHandler ConfigurationChangedByUser;

        public event EventHandler ShowTestPreview;

        public void UpdateItem(VideoSourceItem item)
        {
            // The panel is enabled only after a successful load. Before that, CheckedItems is
            // empty or out of date, so the item keeps its existing CountryModules.
            if (pnlCountries.Enabled)
            {
                item.CountryModules = new List<string>(clbCountries.CheckedItems).ToArray();
            }
        }

        public void FillContent(VideoSourceItem item)
        {
            _isDirty = false;
            // The parent id is the LPR server that the background fetch queries.
            _serverId = item.FQID.ParentId;
            lock (_listLock)
            {
                _selectedCountryModules = new HashSet<string>(item.CountryModules);
            }
            // Initially empty
            pnlCountries.Enabled = false;
            clbCountries.Clear();
            int other;
            // The limit passed to the list adds the count returned through other to the free
            // licenses: for example, 2 free and 3 from this call give a max of 5.
            var otherUse = LicenseHandler.GetOtherUsedCountryModules(item.FQID.ObjectId, out other);
            int max = LicenseHandler.CountryModuleLicenseAvailable + other;
            clbCountries.SetLicense(otherUse, max);
            lblListFail.Text = Strings.CountryModules_Loading;
            lblListFail.Visible = true;
            // SynchronizationContext.Current is captured here on the UI thread so the worker can
            // post its result back. If it is null, the result is dropped and the loading text
            // stays shown.
            ThreadPool.QueueUserWorkItem(UpdateCountryModulesAsync, SynchronizationContext.Current);
        }

        public bool ValidateContent()
        {
            if (_isDirty)
            {
                // Checks for an empty selection, using the checked list if it has loaded and the
                // saved set otherwise. It only warns; the method still returns true.
                if (pnlCountries.Enabled && clbCountries.CheckedItems.Count == 0 || !pnlCountries.Enabled && _selectedCountryModules.Count == 0)
                {
                    // No right-to-left options unless the control itself is right-to-left.
                    MessageBoxOptions options = 0;
                    if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                        options = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
                    MessageBox.Show(Strings.NoCountryModulesSelected,
                                    Strings.ErrorDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button1, options);
                }
            }
            return true;
        }

        public void ClearContent()
        {
            lblListFail.Visible = true;
            lblListFail.Text = String.Empty;
            clbCountries.Clear();
        }

        #endregion


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Many exceptions can occur calling webservice, and we want to ignore them all.")]
        private void UpdateCountryModulesAsync(object state)
        {
            // Stays null when the server is not connected or a service fault is caught.
            // UpdateCountryModules treats null as offline and an empty collection as nothing
            // installed.
            Collection<string> countryModules = null;
            if (ServerConnectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient client = ClientManager.GetClient();
                    GetIntradaCountryModulesResp resp = client.GetIntradaCountryModules(_serverId, new GetIntradaCountryModulesParams() { ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id });
                    countryModules = resp.CountryModules != null ? new Collection<string>(resp.CountryModules) : new Collection<string>();
                }
                catch (ServiceFaultException e)
                {
                    // Only these error codes mark the connection as lost. Other service faults
                    // leave IsConnected as it is, and in both cases the list shows as offline.
                    if (e.ErrorCode == ErrorCode.InvalidAuthentication || e.ErrorCode == ErrorCode.CommunicationError || e.ErrorCode == ErrorCode.ServerNotConnected)
                    {
                        ServerConnectionManager.IsConnected = false;
                    }
                }
            }
            SynchronizationContext synchronizationContext = state as SynchronizationContext;

            if (synchronizationContext != null)
            {
                // Always called on the GUI thread
                synchronizationContext.Post(UpdateCountryModules, countryModules);
            }
        }

        private void UpdateCountryModules(object state)
        {
            clbCountries.Clear();
            Collection<string> countryModules = state as Collection<string>;
            if (countryModules == null)
            {
                // Not connected
                lblListFail.Text = Strings.CountryModules_ServerOffline;
                return;
            }
            if (countryModules.Count == 0)
            {
                // No country modules installed
                lblListFail.Text = Strings.CountryModules_NotInstalled;
                return;
            }

            _updating = true;
            lock (_listLock)
            {
                clbCountries.SuspendLayout();
                foreach (string countryModule in countryModules)
                {
                    // Display names come from client resources keyed by "CountryModule_" plus the
                    // module string.
                    string countryName = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("CountryModule_" + countryModule);
                    string id = countryModule;
                    if (countryName == null)
                    {
                        // Attempt to drop version numbers, to find match
                        id = LicenseHandler.CountryModuleLicenseId(countryModule);
                        // The saved set is matched against this fallback id, while the list entry
                        // keeps the full module string, which is what UpdateItem later stores. A
                        // name that is still missing becomes an empty string.
                        countryName = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("CountryModule_" + id) ?? "";
                    }
                    clbCountries.AddItem(countryModule, countryName, _selectedCountryModules.Contains(id));
                }
                // Runs after every item is added, so the license limits set in FillContent apply
                // to the whole list.
                clbCountries.DisableUnlicensedItems();
                clbCountries.ResumeLayout();
            }
            _updating = false;
            lblListFail.Visible = false;
            // An enabled panel marks the list as loaded, which UpdateItem and ValidateContent rely
            // on.
            pnlCountries.Enabled = true;
        }

        #region input change
        private void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
            {
                // The dirty flag is set only when something subscribes to the event.
                _isDirty = true;
                ConfigurationChangedByUser(this, new EventArgs());
            }
        }
        #endregion

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            clbCountries.SetAll(true);
        }

        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            clbCountries.SetAll(false);
        }

        private void btnTestSettings_Click(object sender, EventArgs e)
        {
            if (ShowTestPreview != null)
                ShowTestPreview(this, new EventArgs());
        }

        private void clbCountries_UserChangeEvent(object sender, EventArgs e)
        {
            // Ignores changes raised while UpdateCountryModules fills the list.
            if (_updating)
                return;
            OnUserChange(sender, e);
        }

    }
}
