/*
 * Hosts a modal dialog whose list box offers three sections: system information,
 * interconnected-products jobs and, when a connected server supports it, evidence lock search.
 * Each list item carries its section's control in DataContext. The constructor builds the controls
 * and list items, then ShowDialog picks which item starts selected and blocks until the window
 * closes. The window size comes from the NotificationDialogState before display. Once content
 * renders, that size is recorded without being marked as changed, and it is saved for real when
 * the window closes. Closing also calls Close on the status and jobs controls.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewController;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.ServerCommands;
using VideoOS.RemoteClient.Application.Types;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// Interaction logic for NotificationWindow.xaml
    /// </summary>
    public partial class NotificationWindow : Window
    {
        /// <summary>
        /// ListViewItem for SystemInformation
        /// </summary>
        private ListViewItem _statusNode;

        /// <summary>
        /// ListViewItem for InterconnectedProductsJobs
        /// </summary>
        private ListViewItem _jobsNode;

        /// <summary>
        /// ListViewItem for EvidenceLockSearch
        /// </summary>
        private ListViewItem _evidenceLockNode;

        /// <summary>
        /// Defines an instance of ControllerManager.
        /// </summary>
        private IControllerManager _controllerManager;

        /// <summary>
        /// Defines an instance of StatusControl.
        /// </summary>
        private StatusControl _statusControl;

        /// <summary>
        /// Defines an instance of JobsControl.
        /// </summary>
        private JobsControl _jobsControl;

        /// <summary>
        /// Defines an instance of EvidenceLockSearchControl.
        /// </summary>
        private EvidenceLockSearchControl _evidenceLockSearchControl;

        /// <summary>
        /// Routes the Help command to the same handler as the Help button. Marking the event
        /// handled stops the routed command from being processed further up the element tree.
        /// </summary>
        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            HandleHelp();
            e.Handled = true;
        }

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllerManager">IControllerManager instance</param>
        public NotificationWindow(IControllerManager controllerManager)
        {
            // Must run first, because _listBox and the other XAML elements are null until
            // InitializeComponent creates them.
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;

            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            controllerManager.ThemeController.AddWpfControl(_listBox, true);

            // Runs before the window is shown, so a remembered size applies from the first layout
            // pass.
            LoadWindowStates();

            _controllerManager = controllerManager;

            _statusControl = new StatusControl(_controllerManager);
            _jobsControl = new JobsControl(_controllerManager);

            // The Evidence Lock node will be shown only if at least one of the connected Servers supports Evidence Lock.
            EnumOption option = _controllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.MultipleServerSupport) as EnumOption;
            // Evidence lock is only looked for when multiple server support is Available. The loop
            // stops at the first connected server whose options have EvidenceLock set, so at most
            // one EvidenceLockSearchControl is created. None is created if no server has the flag
            // or every lookup returns null options.
            if (option != null && (VideoOS.Common.SharedComponent.Options.OptionAvailable)option.Value == VideoOS.Common.SharedComponent.Options.OptionAvailable.Available)
            {
                foreach (Guid server in _controllerManager.ServerCommandController.ConnectedServerIds)
                {
                    ServerOptions serverOptions = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(server);
                    if (serverOptions != null && serverOptions.EvidenceLock)
                    {
                        _evidenceLockSearchControl = new EvidenceLockSearchControl(_controllerManager);
                        break;
                    }
                }
            }

            _statusNode = new ListViewItem();
            _statusNode.Content = resources.Strings.SystemInformation;
            _statusNode.DataContext = _statusControl;
            _statusNode.IsEnabled = true;
            // The status item starts selected, so the dialog opens on system information unless
            // ShowDialog selects another item.
            _statusNode.IsSelected = true;
            _listBox.Items.Add(_statusNode);

            _jobsNode = new ListViewItem();
            _jobsNode.Content = resources.Strings.InterconnectedProductsJobs;
            _jobsNode.DataContext = _jobsControl;
            _jobsNode.IsEnabled = true;
            _listBox.Items.Add(_jobsNode);

            // _evidenceLockNode stays null when no evidence lock control was created, and
            // ShowDialog relies on that null.
            if (_evidenceLockSearchControl != null)
            {
                _evidenceLockNode = new ListViewItem();
                _evidenceLockNode.Content = EvidenceLock.resources.Strings.EvidenceLockSearch;
                _evidenceLockNode.DataContext = _evidenceLockSearchControl;
                _listBox.Items.Add(_evidenceLockNode);
            }
        }

        /// <summary>
        /// Shows the window with a selected section.
        /// </summary>
        /// <param name="selectedSection">Defines which window section/tab is shown by default.</param>
        public void ShowDialog(NotificationWindowSection selectedSection)
        {
            // If EvidenceLocks is requested but there is no evidence lock item, selectedNode stays
            // null and the selection is left alone. After construction that leaves the status item
            // selected. Status and any unlisted value fall to the default branch.
            ListViewItem selectedNode = null;

            switch (selectedSection)
            {
                case NotificationWindowSection.Jobs:
                    {
                        selectedNode = _jobsNode;
                        break;
                    }
                case NotificationWindowSection.EvidenceLocks:
                    {
                        selectedNode = _evidenceLockNode;
                        break;
                    }
                case NotificationWindowSection.Status:
                default:
                    {
                        selectedNode = _statusNode;
                        break;
                    }
            }

            if (selectedNode != null)
            {
                selectedNode.IsSelected = true;
            }

            // Blocks until the window closes; the dialog result is discarded.
            base.ShowDialog();
        }

        #endregion

        #region Callbacks

        private void Button_OK(object sender, RoutedEventArgs e)
        {
            Close();
            
        }

        /// <summary>
        /// ContentRendered fires after the first render. Passing false writes the current size into
        /// the state but marks it non-dirty, so the size is recorded without counting as a change.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
           SaveStates(false);
        }

        private void Button_Help(object sender, RoutedEventArgs e)
        {
            HandleHelp();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _statusControl.Close();
            _jobsControl.Close();
            // Passing true stores the state through SetState, so the size at close is what
            // LoadWindowStates finds next time.
            SaveStates(true);// remember size!
        }

        #endregion

        #region private methods

        private void LoadWindowStates()
        {
            var stateManager = Application.ControllerManager.ApplicationController.StateManager;

            DialogState state = stateManager.GetState(StateTypes.NotificationDialogState) as DialogState;
            if (state != null)
            {
                // A zero width or height is treated as no saved size, which leaves the XAML
                // defaults in place. The int casts drop fractions, so a saved width of 812.6
                // becomes 812.
                if (state.WindowSize.Height != 0 && state.WindowSize.Width != 0)
                {
                    Width = (int)state.WindowSize.Width;
                    Height = (int)state.WindowSize.Height;
                }
            }
        }

        private void SaveStates(bool allowSaving)
        {
            var stateManager = Application.ControllerManager.ApplicationController.StateManager;

            DialogState state = stateManager.GetState(StateTypes.NotificationDialogState) as DialogState;
            // If no DialogState is registered for this dialog, nothing is recorded.
            if (state != null)
            {
                state.WindowSize = new Size(Width, Height);

                if (allowSaving)
                    stateManager.SetState(state);
                else
                    stateManager.SetStateAsNonDirty(state);
            }
        }

        private void HandleHelp()
        {
            // Both the Help button and the Help command end here, opening help for the fixed topic
            // number this dialog passes.
            ApplicationController.ShowHelp(16);
        }

        #endregion
    }
}
