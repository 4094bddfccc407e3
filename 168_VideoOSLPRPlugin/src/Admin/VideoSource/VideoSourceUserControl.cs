/*
 * Hosts four tab controls (info, recognition settings, plate list, country module) and passes each
 * call on to all of them in that order. FillContent loads an item into every tab, then enables the
 * control and shows the coloured tab icons. ClearContent empties every tab, disables the control
 * and shows the gray icons. ValidateContent checks the tabs in order and selects the first one
 * that fails. A change or preview request from any tab is raised again as this control's own
 * event, with this control as the sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.WebService;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    public partial class VideoSourceUserControl : UserControl
    {
        /// <summary>
        /// Comes only from the info tab; the other tabs do not affect it.
        /// </summary>
        internal string DisplayName
        {
            get { return ucInfoTab.DisplayName; }
        }

        internal event EventHandler ConfigurationChangedByUser;

        public event EventHandler ShowTestPreview;

        /// <summary>
        /// The connection and client managers go only to the country module tab. Every tab's two
        /// events are wired to the same two handlers, so a change in any tab reaches subscribers
        /// the same way.
        /// </summary>
        public VideoSourceUserControl(ConnectionManager serverConnectionManager, PluginCommandClientManager clientManager)
        {
            InitializeComponent();

            ucCountryModuleTab.ServerConnectionManager = serverConnectionManager;
            ucCountryModuleTab.ClientManager = clientManager;
            ucInfoTab.ConfigurationChangedByUser += OnUserChange;
            ucInfoTab.ShowTestPreview += OnShowTestPreview;
            ucRecognitionSettingsTab.ConfigurationChangedByUser += OnUserChange;
            ucRecognitionSettingsTab.ShowTestPreview += OnShowTestPreview;
            ucPlateListTab.ConfigurationChangedByUser += OnUserChange;
            ucPlateListTab.ShowTestPreview += OnShowTestPreview;
            ucCountryModuleTab.ConfigurationChangedByUser += OnUserChange;
            ucCountryModuleTab.ShowTestPreview += OnShowTestPreview;
        }

        /// <summary>
        /// Passes the same item to each tab's UpdateItem in tab order; nothing here checks the item
        /// or the tabs' results.
        /// </summary>
        internal void UpdateItem(VideoSourceItem item)
        {
            ucInfoTab.UpdateItem(item);
            ucRecognitionSettingsTab.UpdateItem(item);
            ucPlateListTab.UpdateItem(item);
            ucCountryModuleTab.UpdateItem(item);
        }

        /// <summary>
        /// The license handler is assigned before any FillContent call, so it is already in place
        /// when the info and country module tabs fill. The other two tabs never receive it.
        /// </summary>
        internal void FillContent(VideoSourceItem item, LicenseHandler licenseHandler)
        { 
            ucInfoTab.LicenseHandler = licenseHandler;
            ucCountryModuleTab.LicenseHandler = licenseHandler;
            ucInfoTab.FillContent(item);
            ucRecognitionSettingsTab.FillContent(item);
            ucPlateListTab.FillContent(item);
            ucCountryModuleTab.FillContent(item);
            // Restores the coloured icon set that ClearContent swapped for the gray one.
            tcVideoSourceTabs.ImageList = ilTabIcons;
            Enabled = true;
        }

        internal bool ValidateContent()
        {
            // This order matches the order in which the tab pages are added to tcVideoSourceTabs,
            // so index i is also the tab page to select. Validation stops at the first failing
            // tab, and later tabs are not checked.
            IVideoSourceTab[] vsTabs = new IVideoSourceTab[]{ucInfoTab, ucRecognitionSettingsTab, ucPlateListTab, ucCountryModuleTab};

            for (int i = 0; i < vsTabs.Length; i++)
            {
                if (!vsTabs[i].ValidateContent())
                {
                    tcVideoSourceTabs.SelectedIndex = i;
                    return false;
                }
            }
            return true;
        }

        internal void ClearContent()
        {
            ucInfoTab.ClearContent();
            ucRecognitionSettingsTab.ClearContent();
            ucPlateListTab.ClearContent();
            ucCountryModuleTab.ClearContent();
            // Gray icons, together with Enabled false, mark the control as having no item loaded
            // until FillContent runs again.
            tcVideoSourceTabs.ImageList = ilDisabledTabIcons;
            Enabled = false;
        }

        /// <summary>
        /// Drops the tab's own sender and arguments and raises a fresh EventArgs with this control
        /// as sender. It does nothing when there are no subscribers.
        /// </summary>
        private void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
            {
                ConfigurationChangedByUser(this, new EventArgs());
            }
        }

        private void OnShowTestPreview(object sender, EventArgs e)
        {
            if (ShowTestPreview != null)
            {
                ShowTestPreview(this, new EventArgs());
            }
        }
    }
}
