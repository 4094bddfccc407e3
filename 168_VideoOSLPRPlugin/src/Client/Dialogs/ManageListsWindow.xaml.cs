/*
 * Window for browsing and editing license plate lists, using the shared
 * ConfigurationSettingsCache. While the window is loaded it listens for cache changes and refills
 * the list combo box. The box shows only lists that are not the unregistered plate list and whose
 * site grants read access. Choosing a list loads it into the plate management user control, with
 * editing allowed by the site's write access. The ServerCommunication property has to be set
 * before the user selects a list, because each selection builds a new
 * ClientLicensePlateListManager from it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
    /// <summary>
    /// Manage Lists Window.
    /// </summary>
    public partial class ManageListsWindow
    {
        /// <summary>
        /// Manage Lists Window.
        /// </summary>
        public ManageListsWindow()
        {
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);

            InitializeComponent();

            // The owner comes from the WPF main window if there is one, otherwise from the first
            // open Windows Forms form by its handle.
            if (Application.Current.MainWindow != null)
            {
                this.Owner = Application.Current.MainWindow;
            }
            else
            {
                var ownerForm = System.Windows.Forms.Application.OpenForms[0];

                if (ownerForm != null)
                {
                    var owner = new WindowInteropHelper(this);
                    owner.Owner = ownerForm.Handle;
                }

            }
        }

        /// <summary/>
        public ServerCommunication ServerCommunication { get; set; }

        private void ManageListsWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The subscription is paired with the unsubscribe in OnUnloaded, so the cache does not
            // keep raising events on a window that has gone.
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent += InstanceConfigurationSettingsChangedEvent;

            _plateListLicensePlatesManagementUserControl.Clear();

            UpdateLPRLists();
        }

        private void ManageListsWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent -= InstanceConfigurationSettingsChangedEvent;
        }

        private void InstanceConfigurationSettingsChangedEvent(object sender, EventArgs e)
        {
            // The cache event may arrive on a thread other than this window's; in that case the
            // handler queues itself again on the window's Dispatcher and returns.
            if (!System.Windows.Threading.Dispatcher.CurrentDispatcher.Equals(Dispatcher))
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Threading.ThreadStart(() => InstanceConfigurationSettingsChangedEvent(sender, e)));
                return;
            }

            UpdateLPRLists();
        }

        private void UpdateLPRLists()
        {
            // Clearing the selection first raises SelectionChanged with no item, which empties the
            // plate control before the item source is replaced.
            ListsComboBox.SelectedItem = null;

            // A missing or empty cache is shown as still loading; a later change event fills the
            // box.
            if (ConfigurationSettingsCache.Instance.LicensePlateLists == null || !ConfigurationSettingsCache.Instance.LicensePlateLists.Any())
            {
                ListsComboBox.ItemsSource = null;
                ListTooltipTextBlock.Text = ClientStrings.Loading;
                return;
            }

            // The filter is lazy, so it is evaluated when the combo box enumerates it, and the
            // access checks run at that moment.
            ListsComboBox.ItemsSource =
                ConfigurationSettingsCache.Instance.LicensePlateLists
                    .Where(x => x.ListId != Constants.UnregisteredPlateId && LPRPluginDefinition.HasListsReadAccess(x.SiteId));

            ListTooltipTextBlock.Text = ClientStrings.ManageListsSelect;
        }

        private void ListsComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listModel = ListsComboBox.SelectedItem as ListModel;
            // A null selection covers both a cleared selection and an item that is not a
            // ListModel.
            if (listModel is null)
            {
                _plateListLicensePlatesManagementUserControl.Clear();
                ListTooltipTextBlock.Text = ClientStrings.ManageListsSelect;
            }
            else
            {
                // The last argument decides whether the control allows editing, based on write
                // access at the list's site.
                _plateListLicensePlatesManagementUserControl.Update(
                    listModel.ListId,
                    listModel.ListName,
                    listModel.PropertyDefinition,
                    new ClientLicensePlateListManager(ServerCommunication),
                    LPRPluginDefinition.HasListsWriteAccess(listModel.SiteId));

                ListTooltipTextBlock.Text = string.Empty;
            }
        }
    }
}
