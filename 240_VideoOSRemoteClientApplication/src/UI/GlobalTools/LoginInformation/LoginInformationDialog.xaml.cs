/*
 * Shows the master server and its slave servers as a tree with connection icons and labels,
 * explains the recorded error of a selected non-master server, and lets the user load that
 * server's configuration. The tree is rebuilt from the master server info when the dialog opens,
 * when the application raises its system-information-changed event, and after each load finishes.
 * A Connect click opens a modal progress window and starts the load on a worker task, which hands
 * control back to the UI dispatcher to close the window and refresh. A load that leaves the server
 * with a configuration sets a flag, and closing the dialog then reloads the multi-window view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.WebService.Common;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.LoginInformation
{
    /// <summary>
    ///     Interaction logic for LoginInformationDialog.xaml
    /// </summary>
    public partial class LoginInformationDialog : VideoOSDialog
    {
        #region Members

        /// <summary>
        /// Used for servers whose info reports a configuration, with IconDisconnected for all
        /// others (see AddItem); being static, the icon sources are shared by every dialog
        /// instance.
        /// </summary>
        private static readonly VideoOSIconBuiltInSource IconConnected = new VideoOSIconBuiltInSource
        {
            Icon = VideoOSIconBuiltInSource.Icons.Logininformation
        };
        private static readonly VideoOSIconBuiltInSource IconDisconnected = new VideoOSIconBuiltInSource
        {
            Icon = VideoOSIconBuiltInSource.Icons.NoConnection
        };

        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Root of the tree; re-read from MasterServerInfo on each system-information change so
        /// InitTree rebuilds from the controller's current master rather than the one captured at
        /// construction.
        /// </summary>
        private IServerInfo _serverInfo;
        /// <summary>
        /// Non-null while a load is running: _connectButton_OnClick uses it as a guard so only one
        /// load starts at a time, and LoadConfigurationEnded clears it.
        /// </summary>
        private ReloadConfigurationProgressWindow _progressWindow;
        /// <summary>
        /// Written on the worker task in LoadConfigurationThread and read on the UI thread in
        /// Close_OnClick, hence volatile; once set it stays true for the dialog's lifetime.
        /// </summary>
        private volatile bool _configurationWasLoaded;

        #endregion Members

        #region Construction

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="controllerManager">The controller manager</param>
        public LoginInformationDialog(IControllerManager controllerManager)
        {
            InitializeComponent();
            _controllerManager = controllerManager;
            _serverInfo = _controllerManager.ServerCommandController.MasterServerInfo;
            _treeView.SelectedItemChanged += _treeView_SelectedItemChanged;
            // Both handlers are detached again in Close_OnClick, which has to stay in step with
            // these subscriptions.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _errorLabel.Text = Strings.LoginInformationNoError;
            InitUnsecurePanel();
            InitTree();
        }

        #endregion Construction

        #region Event handlers

        /// <summary>
        ///     Close button pressed
        /// </summary>
        private void Close_OnClick(object sender, EventArgs e)
        {
            _treeView.SelectedItemChanged -= _treeView_SelectedItemChanged;
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;

            // The view is reloaded only if at least one load ended with the server reporting a
            // configuration; otherwise closing leaves the current view as it is.
            if (_configurationWasLoaded)
            {
                Application.ControllerManager.MultiWindowController.ReloadView();
            }

            Close();
        }

        /// <summary>
        ///     Handle Help Button if available.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Help_OnClick(object sender, EventArgs e)
        {
            HandleHelp();
        }

        /// <summary>
        /// Command-binding route to the same help action as the button; setting Handled stops the
        /// routed command from being processed further up the element tree.
        /// </summary>
        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            HandleHelp();
            e.Handled = true;
        }

        private void HandleHelp()
        {
            ApplicationController.ApplicationController.ShowHelp(22);
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            _serverInfo = _controllerManager.ServerCommandController.MasterServerInfo;
            InitTree();
        }

        private void _treeView_SelectedItemChanged(object sender, RoutedEventArgs e)
        {
            // Reset first so every early return below leaves the no-error text; the Connect button
            // is only changed past the master check, so those returns keep its previous state.
            _errorLabel.Text = Strings.LoginInformationNoError;

            VideoOSTreeView vosTreeView = sender as VideoOSTreeView;
            if (!(vosTreeView.SelectedItem is LoginInformationItem loginInformationItem))
            {
                return;
            }

            if (loginInformationItem.Id == null)
            {
                return;
            }

            IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(loginInformationItem.Id);
            if (serverInfo == null)
            {
                return;
            }

            // Selecting the master server shows no error and leaves the Connect button untouched.
            if (serverInfo.Id == _controllerManager.ServerCommandController.MasterServerInfo.Id)
            {
                return;
            }

            // Enabled for every listed error; only LoginNotAccepted and the default branch (any
            // value without its own case) disable it again.
            _connectButton.IsEnabled = true;
            // For example, a slave with VersionTooOld shows the not-supported text and keeps
            // Connect enabled, while LoginNotAccepted shows the not-accepted text and disables
            // Connect.
            switch (serverInfo.Error)
            {
                case ServerInfo.ErrorTypes.MasterSlaveNotSupported:
                    _errorLabel.Text = Strings.LoginInformationServerNotSupported;
                    break;

                case ServerInfo.ErrorTypes.VersionTooOld:
                    _errorLabel.Text = Strings.LoginInformationServerNotSupported;
                    break;

                case ServerInfo.ErrorTypes.MaximumClientReached:
                    _errorLabel.Text = Strings.LoginInformationMaximumClientReached;
                    break;

                case ServerInfo.ErrorTypes.NoServerFound:
                    _errorLabel.Text = Strings.LoginInformationNoServerFound;
                    break;

                case ServerInfo.ErrorTypes.NotSupported:
                    _errorLabel.Text = Strings.LoginInformationServerNotSupported;
                    break;

                case ServerInfo.ErrorTypes.UnauthorizedAccess:
                    _errorLabel.Text = Strings.LoginInformationUnauthorizedAccess;
                    break;

                case ServerInfo.ErrorTypes.UnauthorizedAccessDueToTimeProfile:
                    _errorLabel.Text = Strings.LoginInformationUnauthorizedAccessDueToTimeProfile;
                    break;

                case ServerInfo.ErrorTypes.VMOConnectFailed:
                    _errorLabel.Text = Strings.LoginInformationVMOConnectFailed;
                    break;

                case ServerInfo.ErrorTypes.LoginNotAccepted:
                    _errorLabel.Text = Strings.LoginInformationAuthorizationFailedNotAccepted;
                    _connectButton.IsEnabled = false;
                    break;

                case ServerInfo.ErrorTypes.LoginNotRequired:
                    _errorLabel.Text = Strings.LoginInformationAuthorizationFailedNoCredentials;
                    break;

                case ServerInfo.ErrorTypes.NotMemberOfSupportedUserGroup:
                    _errorLabel.Text = Strings.LoginInformationAuthorizationFailedNotMember;
                    break;

                case ServerInfo.ErrorTypes.NotMatchingUserGroup:
                    _errorLabel.Text = Strings.LoginInformationAuthorizationFailedNotMember;
                    break;

                case ServerInfo.ErrorTypes.CompactAccountLocked:
                    _errorLabel.Text = Strings.LoginInformationAuthorizationFailedAccountLocked;
                    break;

                case ServerInfo.ErrorTypes.CompactAccountPasswordChangeRequired:
                    _errorLabel.Text = Strings.LoginInformationAuthorizationFailedPasswordChangeRequired;
                    break;

                case ServerInfo.ErrorTypes.ClientLimitReachedWaitingForExpiry:
                    _errorLabel.Text = string.Empty;
                    break;

                case ServerInfo.ErrorTypes.Unknown:
                    _errorLabel.Text = Strings.LoginInformationUnknown;
                    break;

                default:
                    _errorLabel.Text = Strings.LoginInformationNoError;
                    _connectButton.IsEnabled = false;
                    break;
            }
        }

        private void _clearAutoUnsecureButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Forgets the stored permission and disables the button; InitUnsecurePanel never hides
            // the panel, so it stays visible.
            LoginManager.ClearRememberedUnsecureConnectionAllowed();
            _clearAutoUnsecureButton.IsEnabled = false;
        }

        private void _connectButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Acts on whichever node is selected at the moment of the click.
            if (!(_treeView.SelectedItem is LoginInformationItem loginInformationItem))
            {
                return;
            }

            IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(loginInformationItem.Id);
            if (serverInfo == null)
            {
                return;
            }

            if (_progressWindow == null)
            {
                _progressWindow = new ReloadConfigurationProgressWindow
                {
                    Owner = this
                };
                // The load starts before ShowDialog because ShowDialog blocks this handler until
                // the window closes; the worker closes it through the dispatcher, which ends the
                // modal loop.
                Task.Run(async () => { await LoadConfigurationThread(serverInfo.Id); });
                _progressWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Load the configuration in a separate thread to keep UI responsible.
        /// </summary>
        private async Task LoadConfigurationThread(Guid serverId)
        {
            // Runs on a thread-pool task; ConfigureAwait(false) keeps the continuation off the UI
            // thread, so all UI work is left to LoadConfigurationEnded, which the finally block
            // invokes on the dispatcher whether the load succeeds or throws.
            try
            {
                // Load the configuration based on the provided server ID
                await _controllerManager.ServerCommandController.LoadSingleConfigurationAsync(serverId, CancellationToken.None)
                    .ConfigureAwait(false);

                // Check if the configuration was loaded, and update platform login settings if so
                IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);
                // Success is judged by the server info read after the load, not by the awaited
                // call; only then are platform login settings updated and the close-time view
                // reload armed.
                if (serverInfo.HasConfiguration)
                {
                    ((SCConfiguration)VideoOS.Platform.Configuration.Instance).UpdatePlatformLoginSettings(serverInfo);
                    _configurationWasLoaded = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Always execute the cleanup code
                System.Windows.Application.Current.Dispatcher.Invoke(LoadConfigurationEnded);
            }
        }


        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke; closing the window returns control from
        /// ShowDialog in _connectButton_OnClick, and nulling the field lets the next Connect click
        /// start another load.
        /// </summary>
        private void LoadConfigurationEnded()
        {
            if (_progressWindow != null)
            {
                _progressWindow.Close();
                _progressWindow = null;
            }

            // Update view
            InitUnsecurePanel();
            // Rebuilt from _serverInfo so icons and labels follow HasConfiguration as the server
            // info now reports it.
            InitTree();
        }

        #endregion Event handlers

        #region Helper methods

        /// <summary>
        /// Only ever shows the panel and enables the clear button; when nothing is remembered it
        /// changes nothing.
        /// </summary>
        private void InitUnsecurePanel()
        {
            if (LoginManager.IsRememberedUnsecureConnectionAllowed())
            {
                _autoUnsecurePanel.Visibility = Visibility.Visible;
                _clearAutoUnsecureButton.IsEnabled = true;
            }
        }
        
        private void InitTree()
        {
            // Does nothing until both the tree control and a master server info exist; in that
            // case the current items stay as they are.
            if ((_treeView != null) && (_serverInfo != null))
            {
                // Holds a single root, the master server; slaves are nested beneath it by AddItem.
                List<LoginInformationItem> source = new List<LoginInformationItem>();

                // Intialize the treeview
                _treeView.ItemDataPropertyName = "Text";
                // These property names, with Text set just above, must match LoginInformationItem
                // exactly, since the control looks them up by string.
                _treeView.ItemIconSourcePropertyName = "Icon";
                _treeView.ItemChildrenPropertyName = "Children";
                _treeView.ItemIsExpandedPropertyName = "IsExpanded";
                _treeView.ItemIsSelectedPropertyName = "IsSelected";
                _treeView.ItemIsEnabledPropertyName = "IsEnabled";

                // Populate the treeview
                bool isOnline = !_controllerManager.ApplicationController.IsOffline;
                // The online state is read once and passed down, so every node's label is built
                // from the same value.
                AddItem(source, _serverInfo, isOnline);

                // Items are created with IsSelected false, so a rebuild does not carry the
                // previous selection over.
                _treeView.ItemsSource = source;
            }
        }

        /// <summary>
        /// Recursive: a node's children are added before the node joins root, so master M with
        /// slaves A and B yields one root M holding A then B in Slaves order; Children stays null
        /// for a server without slaves.
        /// </summary>
        private void AddItem(ICollection<LoginInformationItem> root, IServerInfo serverInfo, bool isOnline)
        {
            VideoOSIconSourceBase icon = serverInfo.HasConfiguration ? IconConnected : IconDisconnected;
            string text = BuildText(serverInfo, isOnline);
            LoginInformationItem item = new LoginInformationItem
            {
                Id = serverInfo.Id,
                Text = text,
                Icon = icon,
                IsExpanded = true,
                IsSelected = false,
                IsEnabled = true
            };
            if (serverInfo.Slaves.Any())
            {
                item.Children = new List<LoginInformationItem>();
                foreach (IServerInfo slave in serverInfo.Slaves)
                {
                    AddItem(item.Children, slave, isOnline);
                }
            }

            root.Add(item);
        }

        /// <summary>
        /// Picks one of three templates: not connected when offline or without configuration,
        /// secure only when the stored credentials use OAuthSecure, unsecure for any other
        /// credentials or none; e.g. online, configured, non-OAuth credentials give the unsecure
        /// template filled with the server name.
        /// </summary>
        private string BuildText(IServerInfo serverInfo, bool isOnline)
        {
            string template = Strings.LoginInformationNotConnectedServerNodeText;
            if (isOnline && serverInfo.HasConfiguration)
            {
                var credentials = Application.ControllerManager.ServerCommandController.GetCredentials(serverInfo.Id);
                template = credentials != null && credentials.ServerAuthentication == ServerAuthentication.OAuthSecure
                    ? Strings.LoginInformationSecureServerNodeText
                    : Strings.LoginInformationUnsecureServerNodeText;
            }

            return string.Format(CultureInfo.CurrentCulture, template, serverInfo.Name);
        }

        #endregion Helper methods
    }
}
