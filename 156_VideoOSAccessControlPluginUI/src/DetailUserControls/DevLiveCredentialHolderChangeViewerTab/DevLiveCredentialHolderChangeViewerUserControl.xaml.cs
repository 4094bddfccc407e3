using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.UI;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevLiveCredentialHolderChangeViewerTab
{
    /// <summary>
    /// Integration sample for DevLiveCredentialHolderChange Viewer
    /// </summary>
    public partial class DevLiveCredentialHolderChangeViewerUserControl : UserControl, IDetailUserControl
    {
        /// <summary>
        /// Row shown in the credential holder change grid. Invalidation markers use the same type,
        /// with a null holder and a descriptive Name.
        /// </summary>
        private class CredentialHolderInfo
        {
            public System.Windows.Media.ImageSource PictureImageSource { get; set; }

            public string Name { get; set; }

            public string Roles { get; set; }

            public int PropertiesCount { get; set; }

            public VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolder AccessControlCredentialHolder { get; set; }
        }

        private AccessControlSystemManager _accessControlSystemManager = null;
        private AccessControlClient _accessControlClient = null;
        private ObservableCollection<CredentialHolderInfo> _accessControlCredentialHolderInfos = new ObservableCollection<CredentialHolderInfo>();

        /// <summary>
        /// Event for plugin manager to listen to, to see if any configuration changes happened
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = delegate { };

        /// <summary>
        /// Event for plugin manager to listen to, to signal to force save configuration
        /// </summary>
        public event EventHandler ForceSaveConfiguration = delegate { };

        /// <summary>
        /// Constructor
        /// </summary>
        public DevLiveCredentialHolderChangeViewerUserControl()
        {
            InitializeComponent();
            _credentialHoldersDataGrid.ItemsSource = _accessControlCredentialHolderInfos;
        }

        /// <summary>
        /// Get the user control for adding in an WPF Element Host
        /// </summary>
        public UserControl WPFUserControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Get or set the flag that a configuration change is pending
        /// </summary>
        public bool SomeConfigarationChangesPending { get; set; }

        /// <summary>
        /// Init method
        /// </summary>
        /// <param name="accessControlSystemManager">AccessControlSystemManager object</param>
        /// <param name="accessControlClient">AccessControlClient object</param>
        /// <param name="accessControlClientExtendedTimeout">AccessControlClient object that has a longer timeout</param>
        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            if (accessControlClient == null)
            {
                throw new ArgumentNullException(nameof(accessControlClient));
            }

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;

            // Each handler is removed before it is added, so a repeated Init never
            // double-subscribes and doubles the rows.
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersChanged -= AccessControlSystemConfigurationManager_CredentialHoldersChanged;
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersChanged += AccessControlSystemConfigurationManager_CredentialHoldersChanged;
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersInvalidated -= AccessControlSystemConfigurationManager_CredentialHoldersInvalidated;
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersInvalidated += AccessControlSystemConfigurationManager_CredentialHoldersInvalidated;
        }

        /// <summary>
        /// Close method, called when the object is no longer used
        /// </summary>
        public void Close()
        {
            // Both handlers must be removed, or the singleton keeps raising into a closed control.
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersChanged -= AccessControlSystemConfigurationManager_CredentialHoldersChanged;
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersInvalidated -= AccessControlSystemConfigurationManager_CredentialHoldersInvalidated;

            _accessControlCredentialHolderInfos.Clear();

            _accessControlSystemManager = null;
        }

        /// <summary>
        /// Verify that the configuration in the UserControl is valid.
        /// </summary>
        /// <returns>true if the configuration is valid</returns>
        public bool ValidateConfiguration()
        {
            return true;
        }

        /// <summary>
        /// Apply the updated configuration to the device, if some unrecoverable error is found 
        /// when applying the configuration to the device, a System.ApplicationException needs 
        /// to be thrown, with a message that will be shown to the user
        /// </summary>
        public void ApplyConfigurationToAccessControlSystemItem()
        {
        }

        private void AccessControlSystemConfigurationManager_CredentialHoldersChanged(object sender, AccessControlSystemConfigurationManager.CredentialHoldersChangedEventArgs e)
        {
            // Change events may arrive off the UI thread. The collection bound to the grid must
            // only be changed on the dispatcher thread, so the call is re-posted there.
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                //Acquire the context that belongs to the UI thread through Dispatcher.BeginInvoke() and execute the desired action
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { AccessControlSystemConfigurationManager_CredentialHoldersChanged(sender, e); }));
                return;
            }

            // Can be null when a queued call runs after Close, or before Init.
            if (_accessControlSystemManager == null)
            {
                return;
            }

            // One change notification can carry holders from several systems. Only holders of the
            // current system are shown, each inserted at index 0, so the last one in the
            // dictionary ends up on top.
            foreach (var accessControlCredentialHolder in e.ChangedCredentialHolders.Values)
            {
                if (_accessControlSystemManager.Id == accessControlCredentialHolder.AccessControlSystemId)
                {
                    var credentialHolderInfo = new CredentialHolderInfo();

                    // Holders without a picture get a null image source, which leaves the cell
                    // empty.
                    credentialHolderInfo.PictureImageSource = accessControlCredentialHolder.GetPicture() != null ? accessControlCredentialHolder.GetPicture().ConvertImageToImageSource() : null;
                    credentialHolderInfo.Name = accessControlCredentialHolder.Name;
                    credentialHolderInfo.Roles = string.Join(", ", accessControlCredentialHolder.CredentialHolderRoles);
                    credentialHolderInfo.PropertiesCount = accessControlCredentialHolder.Properties.Length;
                    credentialHolderInfo.AccessControlCredentialHolder = accessControlCredentialHolder;

                    _accessControlCredentialHolderInfos.Insert(0, credentialHolderInfo);
                }
            }
        }

        private void AccessControlSystemConfigurationManager_CredentialHoldersInvalidated(object sender, AccessControlSystemConfigurationManager.CredentialHoldersInvalidatedEventArgs e)
        {
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                //Acquire the context that belongs to the UI thread through Dispatcher.BeginInvoke() and execute the desired action
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { AccessControlSystemConfigurationManager_CredentialHoldersInvalidated(sender, e); }));
                return;
            }

            if (_accessControlSystemManager == null)
            {
                return;
            }
            // Invalidations for other access control systems are ignored.
            if (e.AccessControlSystem.Id != _accessControlSystemManager.Id)
            {
                return;
            }

            // An empty id list means the whole set was invalidated. One "<All invalidated>" row is
            // added instead of one row per id.
            if (e.InvalidatedCredentialHolderIds.Any())
            {
                foreach (var accessControlCredentialHolderId in e.InvalidatedCredentialHolderIds)
                {
                    var credentialHolderInfo = new CredentialHolderInfo();

                    credentialHolderInfo.PictureImageSource = null;
                    credentialHolderInfo.Name = "<Id '" + accessControlCredentialHolderId + "' invalidated>";
                    credentialHolderInfo.Roles = string.Empty;
                    credentialHolderInfo.PropertiesCount = 0;
                    // A null holder marks this as an invalidation row. The selection handler
                    // checks for it and shows no properties.
                    credentialHolderInfo.AccessControlCredentialHolder = null;

                    _accessControlCredentialHolderInfos.Insert(0, credentialHolderInfo);
                }
            }
            else
            {
                var credentialHolderInfo = new CredentialHolderInfo();

                credentialHolderInfo.PictureImageSource = null;
                credentialHolderInfo.Name = "<All invalidated>";
                credentialHolderInfo.Roles = string.Empty;
                credentialHolderInfo.PropertiesCount = 0;
                credentialHolderInfo.AccessControlCredentialHolder = null;

                _accessControlCredentialHolderInfos.Insert(0, credentialHolderInfo);
            }
        }

        private void _credentialHoldersDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var credentialHolderInfo = _credentialHoldersDataGrid.SelectedItem as CredentialHolderInfo;
            // Invalidation rows have no holder, so they clear the properties pane just as an empty
            // selection does.
            if (credentialHolderInfo != null && credentialHolderInfo.AccessControlCredentialHolder != null)
            {
                _propertiesDataGrid.ItemsSource = credentialHolderInfo.AccessControlCredentialHolder.Properties;
            }
            else
            {
                _propertiesDataGrid.ItemsSource = null;
            }
        }
    }
}
