/*
 * Shows the client message controller's messages in a list box, newest first, and turns clicks on
 * them into controller, export and retrieval actions. Initialize must run before the panel is
 * used. It stores the window and controller managers and subscribes to the controller's added,
 * removed, updated and expanded events and to time zone changes. It then copies the controller's
 * current messages into _messages and only then binds that collection to the list box. Changes to
 * _messages, its order, its items' time zone and the panel's visibility all go through
 * Dispatcher.InvokeOrCall. Dispose detaches the handlers Initialize attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    public partial class ClientMessageAreaPanel : UserControl, IDisposable
    {
        /// <summary>
        /// Observable collection for event triggered items
        /// </summary>
        private readonly ObservableCollection<IClientMessage> _messages = new ObservableCollection<IClientMessage>();


        [NotNull] private IWindowManager _windowManager;

        [NotNull] private IControllerManager _controllerManager;

        /// <summary>
        /// The message under the last right-click, read by the Copy text menu item. It is null when
        /// the click hit no message, and it is reset after the context menu closes.
        /// </summary>
        private IClientMessage _rightClickedMessage;

        /// <summary>
        /// Create the client message area panel
        /// </summary>
        public ClientMessageAreaPanel()
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            InitializeComponent();

            if (_clientMessageListBox != null)
            {
                // ApplyTemplate builds the list box's template now. Without it, Template.FindName
                // could not find the part named Bd before the control is loaded, and its padding
                // would not be removed.
                _clientMessageListBox.ApplyTemplate();
                object border = _clientMessageListBox.Template.FindName("Bd", _clientMessageListBox);
                if (border != null && border is Border)
                {
                    ((Border)border).Padding = new Thickness(0);
                }
            }
        }
         

        /// <summary>
        /// Initialize this message area
        /// </summary>
        /// <param name="windowManager"></param>
        public void Initialize([NotNull] IWindowManager windowManager)
        {
            windowManager.NullCheck();
            _windowManager = windowManager;
            _controllerManager = _windowManager.ControllerManager;
            _controllerManager.ThemeController.AddWpfControl(this, false);

            // Message events are wired only when the configuration enables the panel. The time
            // zone subscription below is made either way.
            if (Shared.ClientApplicationConfiguration.EnableClientMessagePanel)
            {
                // Subscribe to client messages
                _controllerManager.ClientMessageController.ClientMessageAdded += ClientMessageController_ClientMessageAdded;
                _controllerManager.ClientMessageController.ClientMessageRemoved += ClientMessageController_ClientMessageRemoved;
                _controllerManager.ClientMessageController.ClientMessageUpdated += ClientMessageController_ClientMessageUpdated;
                _controllerManager.ClientMessageController.ClientMessageAreaExpanded += ClientMessageController_ClientMessageAreaExpanded;
            }

            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged +=
                TimeZoneManager_SelectedTimeZoneChanged;

            // Existing messages are copied after subscribing, and null entries are skipped.
            Dispatcher.InvokeOrCall(() =>
            {
                foreach (var message in _controllerManager.ClientMessageController.ClientMessages)
                {
                    if (message == null)
                        continue;

                    _messages.Add(message);
                }

            });

            // ItemsSource is assigned last, after the copied messages have been sorted and
            // visibility has been computed.
            SortMessages();
            UpdateVisibility();

            _clientMessageListBox.ItemsSource = _messages;
        }


        #region Dispose

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls return at once. All five handlers are removed
        /// even when the configuration kept the message handlers from being attached; removing a
        /// handler that was never added leaves the event unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            _controllerManager.ClientMessageController.ClientMessageAdded -= ClientMessageController_ClientMessageAdded;
            _controllerManager.ClientMessageController.ClientMessageRemoved -= ClientMessageController_ClientMessageRemoved;
            _controllerManager.ClientMessageController.ClientMessageUpdated -= ClientMessageController_ClientMessageUpdated;
            _controllerManager.ClientMessageController.ClientMessageAreaExpanded -= ClientMessageController_ClientMessageAreaExpanded;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -=
                TimeZoneManager_SelectedTimeZoneChanged;
        }
        #endregion

        /// <summary>
        /// Sets the new zone on every message currently in the panel's list. This changes the
        /// items, not the collection, so order and visibility stay as they were.
        /// </summary>
        private void UpdateTimeZone(TimeZoneInfo newTimeZone)
        {
            foreach (var clientMessage in _messages)
            {
                clientMessage.TimeZone = newTimeZone;
            }
        }


        private delegate void UpdateTimeZoneDelegate(TimeZoneInfo newTimeZone);

        /// <summary>
        /// The delegate type declared above lets InvokeOrCall receive UpdateTimeZone with the zone
        /// as its argument, at Normal priority.
        /// </summary>
        private void RefreshTimestamps(TimeZoneInfo newTimeZone)
        {
            Dispatcher.InvokeOrCall(
                new UpdateTimeZoneDelegate(UpdateTimeZone),
                System.Windows.Threading.DispatcherPriority.Normal,
                newTimeZone);
        }

        /// <summary>
        /// Adds the given messages when addMessage is true and removes them when it is false,
        /// matching by MessageId rather than by reference. Adding skips nulls and any id already
        /// listed, then re-sorts. Removing drops the listed item with the same id and keeps the
        /// existing order. Visibility is re-evaluated in both cases, so removing the last message
        /// collapses the panel.
        /// </summary>
        private void UpdateList(IList<IClientMessage> messages,
            bool addMessage)
        {
            if (addMessage)
            {
                Dispatcher.InvokeOrCall(() =>
                {

                    foreach (var clientMessage in messages)
                    {
                        if (clientMessage == null)
                            continue;

                        // A duplicate id is ignored, so the same message raised twice is added
                        // once.
                        var existingMessage = _messages.FirstOrDefault(x => x.MessageId.Equals(clientMessage.MessageId));
                        if (existingMessage == null)
                            _messages.Add(clientMessage); //Add all messages

                    }

                });

                SortMessages();
            }
            else
            {
                Dispatcher.InvokeOrCall(() =>
                {

                    foreach (var clientMessage in messages)
                    {
                        if (clientMessage == null)
                            continue;

                        // The instance removed is the one already in the list, which can differ
                        // from the instance carried by the event.
                        var existingMessage = _messages.FirstOrDefault(x => x.MessageId.Equals(clientMessage.MessageId));
                        if (existingMessage != null)
                            _messages.Remove(existingMessage); //Remove all messages

                    }

                });
            }

            UpdateVisibility();
        }

        /// <summary>
        /// The panel is visible only when it holds at least one message, the controller reports the
        /// area as expanded, and the window manager is an IMainWindowManager. Any other window
        /// manager always collapses it.
        /// </summary>
        private void UpdateVisibility()
        {
            Dispatcher.InvokeOrCall(() =>
            {
                if (_messages.Count > 0 && _controllerManager.ClientMessageController.IsExpanded && _windowManager is IMainWindowManager)
                    Visibility = Visibility.Visible;
                else
                    Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Reorders _messages in place, newest first, using Move so the collection raises move
        /// notifications instead of being replaced. Example: [A 10:00, B 11:00, C 09:00] sorts to
        /// [B, A, C]. At i = 0, B moves from index 1 to 0, and then A and C are already at 1 and 2.
        /// </summary>
        private void SortMessages()
        {
            Dispatcher.InvokeOrCall(() =>
            {
                var sortedList = _messages
                                 .OrderBy(x => x, new ClientMessageComparer<IClientMessage>())
                                 .ToList();
                for (var i = 0; i < sortedList.Count; i++)
                {
                    _messages.Move(_messages.IndexOf(sortedList[i]), i);
                }
                _clientMessageListBox.UpdateLayout();
                // Making AlternationCount larger than the item count gives each item a distinct
                // AlternationIndex, with 0 for the top item. With 3 items the count is 4 and the
                // indexes are 0, 1 and 2.
                _clientMessageListBox.AlternationCount = _clientMessageListBox.Items.Count + 1;
            });
        }

        /// <summary>
        /// Add one or many messages to our collection
        /// </summary>
        private void ClientMessageController_ClientMessageAdded(object sender, ClientMessageEventArgs args)
        {
            if (args != null)
                UpdateList(args.ClientMessages, true);
        }

        /// <summary>
        /// Remove one or many messages from our collection
        /// </summary>
        private void ClientMessageController_ClientMessageRemoved(object sender, ClientMessageEventArgs args)
        {
            if (args != null)
                UpdateList(args.ClientMessages, false);
        }

        /// <summary>
        /// An update only re-sorts the list; the event's messages are neither added nor removed.
        /// </summary>
        private void ClientMessageController_ClientMessageUpdated(object sender, ClientMessageEventArgs args)
        {
            SortMessages();
        }

        private void ClientMessageController_ClientMessageAreaExpanded(object sender, ClientMessageAreaExpandedEventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Remove single message from our collection
        /// </summary>
        private void RemoveSingleMessage_Click(object sender, RoutedEventArgs e)
        {
            // Removal goes through the controller. The item leaves this list when the controller
            // raises ClientMessageRemoved, which is handled by UpdateList.
            if (sender is Button button)
            {
                if (button.DataContext is IClientMessage message)
                    _controllerManager.ClientMessageController.RemoveMessage(message);
            }
        }

        private void CloseRetrieval_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (button.DataContext is RetrievalClientMessage message)
                    message.Close();
            }
        }

        /// <summary>
        /// Remove all messages from our collection
        /// </summary>
        private void MenuItemRemoveAll_Click(object sender, RoutedEventArgs e)
        {
            _controllerManager.ClientMessageController.RemoveAll(true);
        }

        private void MenuItemCopyText_Click(object sender, RoutedEventArgs e)
        {
            if (_rightClickedMessage != null)
                Clipboard.SetText($"{_rightClickedMessage.CreateTime} {_rightClickedMessage.Text}");
        }

        /// <summary>
        /// Copy text is enabled only when the right-clicked element's DataContext is a message; any
        /// other target clears the stored message and disables the item.
        /// </summary>
        private void StackPanelListBoxItem_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement element)
            {
                _rightClickedMessage = element.DataContext as IClientMessage;
                if (_rightClickedMessage != null)
                {
                    _copyTextMenuItem.IsEnabled = true;
                    return;
                }
            }
            _rightClickedMessage = null;
            _copyTextMenuItem.IsEnabled = false;
        }

        private void ClientMessageListBox_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            // Deferred so a menu item click that closes the menu still sees the message.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _rightClickedMessage = null;
                _copyTextMenuItem.IsEnabled = false;
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            RefreshTimestamps(e.NewTimeZone);
        }
        /// <summary>
        /// Opens the export job details only for export messages that carry details. The dialog is
        /// owned by the main window and gets RestoreExportList for this message as its restore
        /// callback.
        /// </summary>
        private void Details_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (button.DataContext is ExportClientMessage exportClientMessage)
                {
                    ExportDetails exportDetails = exportClientMessage.ExportDetails;
                    if (exportDetails != null)
                        _controllerManager.ApplicationController.ExportManager.ShowExportJobDetailsDialog(exportDetails,
                                                                                                           exportClientMessage.IsRestoreExportListButtonVisible,
                                                                                                           () => RestoreExportList(exportClientMessage),
                                                                                                           System.Windows.Application.Current.MainWindow);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation first, with No as the default button. Only Yes cancels the export
        /// job; any other result leaves it running.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (button.DataContext is ExportClientMessage exportClientMessage)
                {
                    var result = VideoOS.Platform.UI.Controls.VideoOSMessageBox.Show(
                        System.Windows.Window.GetWindow(this),
                        OemResourceController.Instance.ProductNameString,
                        Data.Export.resources.Strings.CancelExportTitle,
                        Data.Export.resources.Strings.CancelExport,
                        VideoOS.Platform.UI.Controls.VideoOSMessageBox.Buttons.YesNo,
                        VideoOS.Platform.UI.Controls.VideoOSMessageBox.ResultButtons.No,
                        new VideoOS.Platform.UI.Controls.VideoOSIconBuiltInSource { Icon = VideoOS.Platform.UI.Controls.VideoOSIconBuiltInSource.Icons.warning_right},
                        false,
                        new VideoOS.Platform.UI.Controls.VideoOSMessageBox.Options
                        {
                            YesButtonText = Data.Export.resources.Strings.CancelExportTitle,
                            NoButtonText = Data.Export.resources.Strings.ContinueExportButton
                        });

                    if (result.Button == VideoOS.Platform.UI.Controls.VideoOSMessageBox.ResultButtons.Yes)
                    {
                        exportClientMessage.CancelJob();
                    }
                }
            }
        }

        private void StopRetrieval_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is RetrievalClientMessage retrievalMessage)
                retrievalMessage.Stop();
        }

        /// <summary>
        /// Confirms with the user, then removes the message, restores its export data, switches to
        /// the export workspace and records a telemetry event, in that order. Returns true only
        /// when OK was chosen, and this result is what the details dialog's callback receives.
        /// </summary>
        private bool RestoreExportList([NotNull] ExportClientMessage message)
        {
            message.NullCheck();
            // The cast runs before the dialog is shown, so any export data that is not an
            // ExportData throws InvalidCastException even if the user would cancel.
            ExportData exportData = (ExportData)message.ExportDetails.ExportData;

            var dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
            // The confirmation is owned by the window of the currently active window context,
            // which is not necessarily this panel's window.
            var resultWindow = dialogController.GetWindowFromWindowContext(dialogController.GetWindowContextFromActiveWindow());
            var result = VideoOS.Platform.UI.Controls.VideoOSMessageBox.Show(resultWindow,
                OemResourceController.Instance.ProductNameString,
                null,
                resources.Strings.RestoreExportListConfirmationMessage,
                VideoOS.Platform.UI.Controls.VideoOSMessageBox.Buttons.OKCancel,
                VideoOS.Platform.UI.Controls.VideoOSMessageBox.ResultButtons.Cancel);

            if (result.Button == VideoOS.Platform.UI.Controls.VideoOSMessageBox.ResultButtons.OK)
            {
                _controllerManager.ClientMessageController.RemoveMessage(message);
                _controllerManager.ApplicationController.ExportManager.RestoreExportData(exportData);
                _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace();
                SendTelemetryRestoreExportList(exportData);

                return true;
            }

            return false;
        }

        private void RestoreExportList_Click(object sender, RoutedEventArgs e)
        {
            // Sender and DataContext are cast directly, so this handler expects a Button bound to
            // an ExportClientMessage. The boolean result is not used.
            var exportClientMessage = (ExportClientMessage)((Button)sender).DataContext;
            RestoreExportList(exportClientMessage);
        }

        private void MessageButtonClick(object sender, RoutedEventArgs args)
        {
            // Only a ClientMessage DataContext gets its button action; any other DataContext is
            // ignored.
            if (sender is Button button && button.DataContext is ClientMessage message)
                message.ButtonClicked();
        }


        /// <summary>
        /// Sends one event whose only property is the export job's telemetry id.
        /// </summary>
        private void SendTelemetryRestoreExportList(ExportData exportData)
        {
            var properties = new Dictionary<string, string>()
            {
                { "Export job id", exportData.TelemetryJobId }
            };
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(
                "Restore export list button",
                properties);
        }
    }
}
