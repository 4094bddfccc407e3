/*
 * Backs the tab strip and global toolbar of a main or detached client window. It mirrors the
 * window's workrooms as a list of workspace items, keeps the selected item in step with the
 * workroom controller, and exposes visibility flags, clock text and user details for bindings. The
 * constructor subscribes to workroom, view-selection, configuration, system-information,
 * privacy-mask and option events, and Dispose removes those subscriptions again. Most handlers
 * recompute the affected properties and raise PropertyChanged through one helper. A dispatcher
 * timer, created only for the main window, rewrites the clock text about three times a second, and
 * toolbar commands forward to dialogs, actions, telemetry or LoginLogoutEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Threading;

using Control = System.Windows.Controls.Control;
using MessageBox = System.Windows.MessageBox;
using TimeZone = VideoOS.RemoteClient.Application.Managers.TimeZone.TimeZoneManager;
using ResourceStrings = VideoOS.RemoteClient.Application.Managers.Resources.Strings;

using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.AboutBox;
using VideoOS.RemoteClient.Application.UI.GlobalTools.LoginInformation;
using VideoOS.RemoteClient.Application.UI.Settings;
using VideoOS.RemoteClient.Application.UI.WorkspaceTab.resources;
using VideoOS.Common.Login;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Telemetry;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;
using WorkroomController = VideoOS.RemoteClient.Application.Controllers.WorkroomController;

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    /// <summary>
    /// There is no finalizer, so Dispose must be called for the timer to stop and for the
    /// controllers' event lists to drop their references to this instance.
    /// </summary>
    public class WorkSpaceTabViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backing field for SelectedWorkSpace; the deferred step in its setter may write it
        /// straight back to the previous item when no workroom owns the new one.
        /// </summary>
        private IWorkSpaceItem _selectedWorkSpace;

        #region Constructor

        /// <summary>
        /// Subscriptions are made before the first refresh so that later changes are caught.
        /// UpdateVisibility runs before UpdateUserInformation because the tooltip built there reads
        /// ConnectionLost, which UpdateVisibility sets.
        /// </summary>
        public WorkSpaceTabViewModel([NotNull] IRegularWindowManager windowManager)
        {
            windowManager.NullCheck();

            _windowManager = windowManager;
            _applicationController = _windowManager.ControllerManager.ApplicationController;

            // Only an IMainWindowManager yields MainWindow; every other window manager type,
            // including the detached one, is treated as DetachedWindow.
            WorkspaceTabViewState =
                (_windowManager is IMainWindowManager) ? WorkspaceTabViewState.MainWindow : WorkspaceTabViewState.DetachedWindow;

            // WorkroomsCreated is handled once: its handler fills WorkSpaces and then unsubscribes
            // itself, so later additions arrive through WorkroomAdded.
            _windowManager.WorkroomController.WorkroomsCreated += WorkroomController_WorkroomsCreated;
            _windowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
            _windowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
            _windowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
            // Only a DetachedWindowManager raises linked-state changes, so this subscription
            // exists only for that type.
            if (_windowManager is DetachedWindowManager managerDetached)
            {
                managerDetached.IsLinkedWindowChangedEvent += DetachedWindowManager_IsLinkedWindowChangedEvent;
            }

            _windowManager.WindowViewSelection.SelectedViewChanged += WindowViewSelection_SelectedViewChanged;
            _applicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
            _applicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _applicationController.PrivacyMaskManager.RemovableMasksLiftPendingChanged +=
                PrivacyMaskManager_RemovableMasksLiftPendingChanged;
            _applicationController.PrivacyMaskManager.RemovableMasksLiftedChanged += PrivacyMaskManager_RemovableMasksLiftedChanged;
            
            _applicationController.OptionManager.OptionChanged += OptionManagerOnOptionChanged;

            _timeZoneManager = _windowManager.ControllerManager.ApplicationController.TimeZoneManager;
            // Sets clock visibility and the time-zone label at once; ClockText and DateTimeText
            // are written only by the timer's ticks.
            UpdateClock();
            if (WorkspaceTabViewState == WorkspaceTabViewState.MainWindow)
            {
                // SystemIdle priority lets each tick wait behind other dispatcher work, and 333 ms
                // gives roughly three ticks per second. Detached windows get no timer, so their
                // ClockText and DateTimeText are never set.
                _clockTimer = new DispatcherTimer(DispatcherPriority.SystemIdle) { Interval = TimeSpan.FromMilliseconds(333) };
                _clockTimer.Tick += ClockTimer_Tick;
                _clockTimer.Start();
            }

            UpdateVisibility();
            UpdateUserInformation();
            // Set once here from the offline flag; no handler in this class updates it afterwards.
            UserInformationVisibility = Application.ControllerManager.ApplicationController.IsOffline ? Visibility.Collapsed : Visibility.Visible;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes a second call return at once. Cleanup does not depend on the
        /// disposing argument, so it runs the same way from every caller.
        /// </summary>
        protected virtual void Dispose(
            bool disposing)
        {
            // check if this Dispose method has already been called.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // The timer is null for detached windows, which never create it.
            _clockTimer?.Stop();

            _applicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
            _applicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;

            if (_windowManager is DetachedWindowManager managerDetached)
            {
                managerDetached.IsLinkedWindowChangedEvent -= DetachedWindowManager_IsLinkedWindowChangedEvent;
            }

            _applicationController.PrivacyMaskManager.RemovableMasksLiftPendingChanged -=
                PrivacyMaskManager_RemovableMasksLiftPendingChanged;
            _applicationController.PrivacyMaskManager.RemovableMasksLiftedChanged -= PrivacyMaskManager_RemovableMasksLiftedChanged;

            _applicationController.OptionManager.OptionChanged -= OptionManagerOnOptionChanged;

            _windowManager.WindowViewSelection.SelectedViewChanged -= WindowViewSelection_SelectedViewChanged;
            // Removing a handler that WorkroomsCreated already removed has no effect, so this line
            // works whether or not that event has fired.
            _windowManager.WorkroomController.WorkroomsCreated -= WorkroomController_WorkroomsCreated;
            _windowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
            _windowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
            _windowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
            // Detaches the Enabled listener from each current workspace item and clears
            // WorkSpaces; when there are no workrooms the list keeps its value.
            if (_windowManager.WorkroomController.Workrooms.Any())
            {
                _windowManager.WorkroomController.Workrooms.ForEach(x => x.WorkSpaceItem.PropertyChanged -= WorkSpaceItem_PropertyChanged);
                WorkSpaces = null;
            }
        }

        /// <summary>
        /// Refreshes only the parts tied to each changed option, so one event carrying several
        /// options can run several updates. Help and video-tutorial visibility are recomputed
        /// inline with the same expressions that UpdateVisibility uses.
        /// </summary>
        private void OptionManagerOnOptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.ClockVisible) || e.HasOptionChanged(OptionId.ClockTimeZone))
            {
                UpdateClock();
            }

            if (e.HasOptionChanged(OptionId.MenuItemLogout))
            {
                UpdateLogoutButtonVisibility();
            }

            if (e.HasOptionChanged(OptionId.MenuItemSettings))
            {
                UpdateSettingsButtonVisibility();
            }

            if (e.HasOptionChanged(OptionId.MenuItemNotification))
            {
                UpdateNotificationButtonVisibility();
            }

            if (e.HasOptionChanged(OptionId.MenuItemTheme))
            {
                UpdateThemeButtonVisibility();
            }

            if (e.HasOptionChanged(OptionId.MenuItemEvidenceLock))
            {
                UpdateEvidenceLockButtonVisibility();
            }

            if (e.HasOptionChanged(OptionId.MenuItemHelp))
            {
                HelpVisibility = !ApplicationController.IsHelpAvailable 
                    ? Visibility.Collapsed : Visibility.Visible;
            }

            if (e.HasOptionChanged(OptionId.MenuItemVideoTutorials))
            {
                // Collapsed when the configured tutorials URL is null or empty, or when tutorials
                // are reported unavailable; both conditions must pass for Visible.
                VideoTutorialsVisibility = 
                    string.IsNullOrEmpty(OemResourceController.Instance.VideoTutorialsUrl) || 
                    !ApplicationController.IsVideoTutorialAvailable
                    ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// CanLinkToMainWindow, IsLinkedToMainWindow and LinkedWindowButtonVisibility are computed
        /// on each read and have no backing fields, so bindings re-read them only when these names
        /// are raised.
        /// </summary>
        private void DetachedWindowManager_IsLinkedWindowChangedEvent(object sender, EventArgs e)
        {
            FirePropChanged(nameof(CanLinkToMainWindow));
            FirePropChanged(nameof(IsLinkedToMainWindow));
            FirePropChanged(nameof(LinkedWindowButtonVisibility));
        }

        /// <summary>
        /// System-information and configuration changes get the same full refresh: clock, every
        /// visibility flag, then the user details, in that order so the tooltip sees the fresh
        /// ConnectionLost value.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateClock();
            UpdateVisibility();
            UpdateUserInformation();
        }

        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            UpdateClock();
            UpdateVisibility();
            UpdateUserInformation();
        }

        /// <summary>
        /// The toggle is disabled while a lift of removable masks is pending and enabled again once
        /// it is not; the setter raises PropertyChanged only on a real change.
        /// </summary>
        private void PrivacyMaskManager_RemovableMasksLiftPendingChanged(object sender, EventArgs e)
        {
            IsPrivacyMaskToggleButtonEnabled = !_windowManager.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLiftPending;
        }

        /// <summary>
        /// Mirrors the manager's lifted state; the setter's equality check suppresses repeated
        /// notifications for the same value.
        /// </summary>
        private void PrivacyMaskManager_RemovableMasksLiftedChanged(object sender, EventArgs e)
        {
            IsRemovableMasksLifted = Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted;
        }

        /// <summary>
        /// ConnectionLost ends up true only when a configuration exists and the server command
        /// controller reports unconnected servers; with no configuration it is false whatever the
        /// servers report. Its setter notifies on every call, even when the value is unchanged.
        /// </summary>
        private void UpdateConnectionLostState()
        {
            if (_windowManager.ControllerManager.ApplicationController.Configuration != null)
            {
                if (_windowManager.ControllerManager.ServerCommandController.HasUnconenctedServers)
                {
                    ConnectionLost = true;
                }
                else
                {
                    ConnectionLost = false;
                }
            }
            else
            {
                ConnectionLost = false;
            }
        }

        #endregion

        #region UI

        internal void ShowSettingsDialog()
        {
            // ShowDialog blocks until the dialog closes; no Owner is assigned here, unlike the
            // login-information and about dialogs.
            var settingsDialog = new SettingsDialog(_windowManager.ControllerManager);
            settingsDialog.ShowDialog();
        }

        internal void ShowLoginInformation()
        {
            // Owned by the application's main window, so the modal dialog is tied to that window
            // rather than to this one.
            var loginInformationDialog = new LoginInformationDialog(_windowManager.ControllerManager)
            {
                Owner = System.Windows.Application.Current.MainWindow
            };
            loginInformationDialog.ShowDialog();
        }

        internal void ShowServerJobsDialog()
        {
            // Dispatched by action type through ActionsManager, with no arguments.
            ActionsManager.Invoke(typeof(ShowServerJobsDialogAction));
        }

        internal void ShowEvidenceLockDialog()
        {
            // The telemetry event is recorded before the action runs, so it is counted even if the
            // action itself fails.
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Evidence list view from global tools button pressed");

            ActionsManager.Invoke(typeof(ShowEvidenceLockListAction));
        }

        internal void Logout()
        {
            // Only raises LoginLogoutEvent; what happens next is up to its subscribers, and with
            // none nothing happens.
            FireLoginLogoutEvent();
        }

        internal void Help()
        {
            _windowManager.ControllerManager.ApplicationController.ShowHelp();
        }

        internal void CreateWorkSpace()
        {
            // The window number is formatted with the invariant culture so the telemetry value
            // does not vary with the user's locale.
            _applicationController.TelemetryManager.TrackEvent(
                "Create views tab",
                new Dictionary<string, string>
                {
                    { "Window number", _windowManager?.WindowNumber.ToString(CultureInfo.InvariantCulture) }
                });

            ActionsManager.Invoke(typeof(TabCreateViewsAction));
        }

        /// <summary>
        /// Finds the workroom that owns the item. SingleOrDefault throws InvalidOperationException
        /// if two workrooms share the same item, and an item with no workroom is ignored with
        /// neither telemetry nor action.
        /// </summary>
        public void CloseWorkSpace(IWorkSpaceItem workSpaceItem)
        {
            ITabWorkroom workRoomForWsi =
                _windowManager.WorkroomController.Workrooms.SingleOrDefault(x => x.WorkSpaceItem == workSpaceItem);
            if (workRoomForWsi != null)
            {
                _applicationController.TelemetryManager.TrackEvent(
                    "Close tab",
                    new Dictionary<string, string>
                    {
                        { "Window number", _windowManager?.WindowNumber.ToString(CultureInfo.InvariantCulture) },
                        { "Workspace ID", workSpaceItem.Id.ToString() }
                    });

                // The action receives the workroom's Id, while telemetry records the workspace
                // item's Id.
                ActionsManager.Invoke(typeof(TabCloseAction), workRoomForWsi.Id);
            }
        }

        /// <summary>
        /// Shows the about box modally, owned by the application's main window.
        /// </summary>
        internal void About()
        {
            ISystemInformation systemInformation = Application.ControllerManager.ApplicationController.SystemInformation;

            var aboutBoxDialog = new AboutBoxDialog
                      {
                          Owner = System.Windows.Application.Current.MainWindow,
                      };
            aboutBoxDialog.ShowDialog();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handles the initial batch: attaches the Enabled listener to each created item, builds
        /// WorkSpaces from all current workrooms rather than only the created ones, then
        /// unsubscribes itself.
        /// </summary>
        private void WorkroomController_WorkroomsCreated(object sender, WorkroomController.WorkroomsCreatedEventArgs e)
        {
            foreach (var workroom in e.CreatedWorkrooms)
            {
                workroom.WorkSpaceItem.PropertyChanged += WorkSpaceItem_PropertyChanged;
            }
            WorkSpaces = _windowManager.WorkroomController.Workrooms.Select(x => x.WorkSpaceItem).ToList();

            _windowManager.WorkroomController.WorkroomsCreated -= WorkroomController_WorkroomsCreated;
        }

        private void WorkroomController_WorkroomAdded(object sender, WorkroomController.WorkroomAddedEventArgs e)
        {
            // WorkSpaces stays null until WorkroomsCreated has run, so earlier additions are
            // skipped here; the list built there still includes every workroom present at that
            // time.
            if (WorkSpaces == null)
            {
                return;
            }
            // The cast expects every added workroom to be an ITabWorkroom; any other type throws
            // InvalidCastException.
            var workroom = (ITabWorkroom)e.AddedWorkroom;
            workroom.WorkSpaceItem.PropertyChanged += WorkSpaceItem_PropertyChanged;

            // If anything bound to the list changes SelectedWorkSpace while it is replaced, the
            // saved item is written back. Writing the same item again does nothing, because the
            // setter ignores equal values.
            var tempWorkspace = SelectedWorkSpace;
            WorkSpaces = _windowManager.WorkroomController.Workrooms.Select(x => x.WorkSpaceItem).ToList();
            SelectedWorkSpace = tempWorkspace;
        }

        private void WorkroomController_WorkroomRemoved(object sender, WorkroomController.WorkroomRemovedEventArgs e)
        {
            if (WorkSpaces == null)
            {
                return;
            }
            var workroom = (ITabWorkroom)e.RemovedWorkroom;
            // Detaching stops a removed item's Enabled change from raising WorkspaceEnabledChanged
            // later.
            workroom.WorkSpaceItem.PropertyChanged -= WorkSpaceItem_PropertyChanged;

            var tempWorkspace = SelectedWorkSpace;
            WorkSpaces = _windowManager.WorkroomController.Workrooms.Select(x => x.WorkSpaceItem).ToList();
            SelectedWorkSpace = tempWorkspace;
        }

        /// <summary>
        /// Pushes the controller's new selection into SelectedWorkSpace. Unless the item is
        /// unchanged or the user is logged out, the setter's deferred step then looks up this
        /// workroom and calls SwitchWorkroom with it. The three link properties depend on the
        /// selected workroom, so they are raised again.
        /// </summary>
        private void WorkroomController_SelectedWorkroomChanged(object sender, WorkroomController.SelectedWorkroomChangedEventArgs e)
        {
            var selectedWorkroom = (ITabWorkroom)e.NewWorkroom;
            SelectedWorkSpace = selectedWorkroom.WorkSpaceItem;
            FirePropChanged(nameof(CanLinkToMainWindow));
            FirePropChanged(nameof(IsLinkedToMainWindow));
            FirePropChanged(nameof(LinkedWindowButtonVisibility));
        }

        /// <summary>
        /// The link properties depend on the selected view's type, so a view change must
        /// re-announce them.
        /// </summary>
        private void WindowViewSelection_SelectedViewChanged(object sender, SelectedViewChangedEventArgs selectedViewChangedEventArgs)
        {
            FirePropChanged(nameof(CanLinkToMainWindow));
            FirePropChanged(nameof(IsLinkedToMainWindow));
            FirePropChanged(nameof(LinkedWindowButtonVisibility));
        }

        /// <summary>
        /// Only the Enabled property is forwarded, as WorkspaceEnabledChanged with this view model
        /// as sender and null event args; every other item property change is ignored.
        /// </summary>
        private void WorkSpaceItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Enabled")
            {
                WorkspaceEnabledChanged?.Invoke(this, null);
            }
        }
        #endregion

        #region Event Firing

        /// <summary>
        /// A null value, the current value, or any value while logged out is ignored. Otherwise the
        /// field changes and PropertyChanged fires at once, while the workroom switch is queued
        /// with BeginInvoke and runs after the current dispatcher work.
        /// </summary>
        [NotNull]
        public IWorkSpaceItem SelectedWorkSpace
        {
            get {return _selectedWorkSpace;}
            set
            {
                if (_selectedWorkSpace != value &&
                    value != null &&
                    _windowManager.ControllerManager.ApplicationController.LoggedIn)
                {
                    var oldWorkspace = _selectedWorkSpace;
                    _selectedWorkSpace = value;
                    FirePropChanged(nameof(SelectedWorkSpace));

                    // The old and new items are passed as arguments, so the queued call compares
                    // against the values of this moment rather than later field changes.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action<IWorkSpaceItem, IWorkSpaceItem>(
                        (oldWSI, newWSI) =>
                        {
                            // A selection made before this callback runs, or a logout, makes the
                            // request stale and it is dropped. Example: selecting A and then B
                            // quickly queues two callbacks; A's sees _selectedWorkSpace equal to B
                            // and returns, and B's performs the switch.
                            if (_selectedWorkSpace != newWSI
                                || !_windowManager.ControllerManager.ApplicationController.LoggedIn)
                            {
                                return;
                            }
                            //The actually selected workroom
                            var workroom = _windowManager.WorkroomController.Workrooms.FirstOrDefault(i => i.WorkSpaceItem == _selectedWorkSpace);
                            if (workroom != null)
                            {
                                _windowManager.WorkroomController.SwitchWorkroom((ITabWorkroom)workroom);
                            }
                            else
                            {
                                // No workroom owns the item, so the field reverts to the previous
                                // item and PropertyChanged fires again so bound controls show it.
                                // Writing the field directly bypasses the setter, so no new
                                // callback is queued.
                                _selectedWorkSpace = oldWSI;
                                FirePropChanged(nameof(SelectedWorkSpace));
                            }
                        }), oldWorkspace, _selectedWorkSpace);
                }
            }
        }

        /// <summary>
        /// Visible only in a detached window that has workrooms, whose selected workroom's item Id
        /// equals WorkSpaceController.WsViewId, and whose selected view is not a SmartWall. A null
        /// selected view compares unequal to SmartWall, so that case counts as Visible. Otherwise
        /// the result is Hidden, which in WPF keeps the button's layout space.
        /// </summary>
        public Visibility LinkedWindowButtonVisibility
        {
            get
            {
                return ((_windowManager is IDetachedWindowManager) &&
                _windowManager.WorkroomController.Workrooms.Any() &&
                (_windowManager.WorkroomController.SelectedWorkroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId) &&
                _windowManager.WorkroomController.SelectedWorkroom.ViewSelector.SelectedView?.ViewType !=
                View.ViewTypes.SmartWall)
                    ? Visibility.Visible
                    : Visibility.Hidden;
            }
            // Any assignment, including one from a two-way binding, throws
            // InvalidOperationException.
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Fixed in the constructor from the window manager type; the setter notifies on every
        /// assignment.
        /// </summary>
        public WorkspaceTabViewState WorkspaceTabViewState
        {
            get { return _workspaceTabViewState; }
            set
            {
                _workspaceTabViewState = value;
                FirePropChanged(nameof(WorkspaceTabViewState));
            }
        }


        /// <summary>
        /// Indicates that one or more servers in the hierarchy has lost connection to the Management Server
        /// </summary>
        public bool ConnectionLost
        {
            get { return _connectionLost; }
            set
            {
                // Raised on every assignment, even an unchanged value, so each refresh re-notifies
                // bindings.
                _connectionLost = value;
                FirePropChanged(nameof(ConnectionLost));
            }
        }

        /// <summary>
        /// Null until WorkroomsCreated runs, and null again after Dispose when workrooms exist.
        /// Every update assigns a new list built with ToList rather than changing one in place, so
        /// bindings receive a new collection.
        /// </summary>
        public IEnumerable<IWorkSpaceItem> WorkSpaces
        {
            get { return _workSpaces; }
            private set
            {
                _workSpaces = value;
                FirePropChanged(nameof(WorkSpaces));
            }
        }

        /// <summary>
        /// Not assigned anywhere in this class, so unless set from outside it holds
        /// default(Visibility), which is Visible; the same holds for ServerJobsButtonVisibility.
        /// </summary>
        public Visibility WorkspaceTabsVisibility
        {
            get { return _workspaceTabsVisibility; }
            set
            {
                _workspaceTabsVisibility = value;
                FirePropChanged(nameof(WorkspaceTabsVisibility));
            }
        }

        public Visibility ServerJobsButtonVisibility
        {
            get { return _serverJobsButtonVisibility; }
            set
            {
                _serverJobsButtonVisibility = value;
                FirePropChanged(nameof(ServerJobsButtonVisibility));
            }
        }

        public Visibility SettingsButtonVisibility
        {
            get { return _settingsButtonVisibility; }
            set
            {
                _settingsButtonVisibility = value;
                FirePropChanged(nameof(SettingsButtonVisibility));
            }
        }

        public Visibility ThemeButtonVisibility
        {
            get { return _themeButtonVisibility; }
            set
            {
                _themeButtonVisibility = value;
                FirePropChanged(nameof(ThemeButtonVisibility));
            }
        }

        public Visibility NotificationButtonVisibility
        {
            get { return _notificationButtonVisibility; }
            set
            {
                _notificationButtonVisibility = value;
                FirePropChanged(nameof(NotificationButtonVisibility));
            }
        }

        public Visibility LogoutButtonVisibility
        {
            get { return _logoutButtonVisibility; }
            set
            {
                _logoutButtonVisibility = value;
                FirePropChanged(nameof(LogoutButtonVisibility));
            }
        }

        /// <summary>
        /// This setter and the ones below raise PropertyChanged only when the value actually
        /// changes, unlike the setters above.
        /// </summary>
        public bool IsPrivacyMaskToggleButtonEnabled
        {
            get { return _isPrivacyMaskToggleButtonEnabled; }
            set
            {
                if (_isPrivacyMaskToggleButtonEnabled != value)
                {
                    _isPrivacyMaskToggleButtonEnabled = value;
                    FirePropChanged(nameof(IsPrivacyMaskToggleButtonEnabled));
                }
            }
        }

        public bool IsRemovableMasksLifted
        {
            get { return _isRemovableMasksLifted; }
            set
            {
                if (_isRemovableMasksLifted != value)
                {
                    _isRemovableMasksLifted = value;
                    FirePropChanged(nameof(IsRemovableMasksLifted));
                }
            }
        }

        public Visibility EvidenceLockButtonVisibility
        {
            get { return _evidenceLockButtonVisibility; }
            set
            {
                if (_evidenceLockButtonVisibility != value)
                {
                    _evidenceLockButtonVisibility = value;
                    FirePropChanged(nameof(EvidenceLockButtonVisibility));
                }
            }
        }

        public Visibility UserInformationVisibility
        {
            get { return _userInformationVisibility; }
            set
            {
                if (_userInformationVisibility != value)
                {
                    _userInformationVisibility = value;
                    FirePropChanged(nameof(UserInformationVisibility));
                }
            }
        }

        public Visibility ClockVisibility
        {
            get { return _clockVisibility; }
            set
            {
                _clockVisibility = value;
                FirePropChanged(nameof(ClockVisibility));
            }
        }

        public Visibility PrivacyMaskToggleButtonVisibility
        {
            get { return _privacyMaskToggleButtonVisibility; }
            set
            {
                if (_privacyMaskToggleButtonVisibility != value)
                {
                    _privacyMaskToggleButtonVisibility = value;
                    FirePropChanged(nameof(PrivacyMaskToggleButtonVisibility));
                }
            }
        }

        public Visibility HelpVisibility
        {
            get { return _helpVisibility; }
            set
            {
                if (_helpVisibility != value)
                {
                    _helpVisibility = value;
                    FirePropChanged(nameof(HelpVisibility));
                }
            }
        }

        public Visibility VideoTutorialsVisibility
        {
            get { return _videoTutorialsVisibility; }
            set
            {
                if (_videoTutorialsVisibility != value)
                {
                    _videoTutorialsVisibility = value;
                    FirePropChanged(nameof(VideoTutorialsVisibility));
                }
            }
        }

        public Visibility UnsecureConnectionVisibility
        {
            get { return _unsecureConnectionVisibility; }
            set
            {
                if (_unsecureConnectionVisibility != value)
                {
                    _unsecureConnectionVisibility = value;
                    FirePropChanged(nameof(UnsecureConnectionVisibility));
                }
            }
        }

        /// <summary>
        /// Holds either the formatted time or, when the registry flag is on, a description of the
        /// focused control; both are written by ClockTimer_Tick.
        /// </summary>
        public string ClockText
        {
            get
            {
                return _clockText;
            }
            set
            {
                if (_clockText != value)
                {
                    _clockText = value;
                    FirePropChanged(nameof(ClockText));
                }
            }
        }

        public string DateTimeText
        {
            get
            {
                return _dateTimeText;
            }
            set
            {
                if (_dateTimeText != value)
                {
                    _dateTimeText = value;
                    FirePropChanged(nameof(DateTimeText));
                }
            }
        }

        /// <summary>
        /// The registry is read on the first tick and then every 21st tick. Trace: the count starts
        /// at int.MaxValue, passes the &gt; 20 test, is reset to 0 and incremented to 1; later
        /// ticks start at 2, 3 and so on, and the one starting at 21 reads again, about every seven
        /// seconds at 333 ms per tick.
        /// </summary>
        private void ClockTimer_Tick(object sender, EventArgs e)
        {
            if (_registryCheckCount > 20)
            {
                object obj = null;
                try
                {
                    // Registry.GetValue returns the supplied default 0 when the value is missing
                    // and null when the key is missing. A SecurityException is swallowed and
                    // leaves obj null; both outcomes turn the mode off.
                    obj = Microsoft.Win32.Registry.GetValue(
                    @"HKEY_CURRENT_USER\Software\Calbevia\Surveillance\SmartClient", "ShowFocusedControl", 0);
                }
                catch (SecurityException)
                {

                }

                // Only an integer value equal to 1 enables the mode; a string "1" or any other
                // number leaves it off.
                if ((obj is int) && (int)obj == 1)
                {
                    _showFocussedControl = true;
                }
                else
                {
                    _showFocussedControl = false;
                }
                _registryCheckCount = 0;
            }
            // Incremented after the check, so a freshly reset count of 0 becomes 1 here, and the
            // counter shown in the debug text is this incremented value.
            _registryCheckCount++;

            if (_showFocussedControl)
            {
                // Debug mode: ClockText shows the tick count and the focused WPF element with its
                // IsMouseOver flag, falls back to the WinForms control, and shows "[none]" when
                // neither exists.
                var wpfElem = VideoOS.RemoteClient.Application.Common.Utilities.GetWPFActiveControl();
                if (wpfElem != null)
                {
                    ClockText = _registryCheckCount + " - WPF - " + wpfElem + " (" + wpfElem.IsMouseOver + ")";
                }
                else
                {
                    var win32Wii = VideoOS.RemoteClient.Application.Common.Utilities.GetWindowsFormsActiveControl();
                    if (win32Wii != null)
                    {
                        ClockText = _registryCheckCount + " - WinForms - " + win32Wii;
                    }
                    else
                    {
                        ClockText = "[none]";
                    }
                }
            }
            else
            {
                // The selected zone is read on every tick, so a change of zone shows on the next
                // tick without a dedicated event.
                var timeZone = _timeZoneManager.SelectedTimeZone;
                var utcNow = DateTime.Now;
                var selectedTimeZoneTime = DateTimeFormatter.ConvertAndFormat("G", timeZone, utcNow, false, false);
                // Three lines: the time-zone mode label set by UpdateClock, the time in the "G"
                // format, and the zone's string form.
                DateTimeText = string.Format(CultureInfo.CurrentCulture, "{0}:\n{1}\n{2}", _timeZoneOptionText, selectedTimeZoneTime, timeZone);
                // True only when the selected zone's Id differs from the local zone's Id; it is
                // passed as the last flag of the short "T" format call.
                var showOption = timeZone.Id != System.TimeZoneInfo.Local.Id;
                ClockText = DateTimeFormatter.ConvertAndFormat("T", timeZone, utcNow, false, showOption);
            }
        }

        /// <summary>
        /// LoginLogoutEvent is raised only by Logout; WorkspaceEnabledChanged is raised with null
        /// event args.
        /// </summary>
        public event EventHandler LoginLogoutEvent;
        public event EventHandler WorkspaceEnabledChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        private Visibility _unsecureConnectionVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts enabled; only a pending-lift notification disables it.
        /// </summary>
        private bool _isPrivacyMaskToggleButtonEnabled = true;
        /// <summary>
        /// Starting at int.MaxValue makes the very first tick pass the &gt; 20 test and read the
        /// registry at once. The reset to 0 happens before the increment, so the counter never
        /// overflows.
        /// </summary>
        private int _registryCheckCount = int.MaxValue;

        protected virtual void FireLoginLogoutEvent()
        {
            if (LoginLogoutEvent != null)
            {
                LoginLogoutEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sets ClockVisibility from the ClockVisible option, where a missing option counts as
        /// available, and picks the label for the time-zone mode. If the option is missing, is not
        /// an EnumOption, or holds a value outside the four handled cases, the previous label is
        /// kept; before the first match that label is null.
        /// </summary>
        private void UpdateClock()
        {
            var clockAvailable = IsOptionAvailable(OptionId.ClockVisible);
            ClockVisibility = clockAvailable ? Visibility.Visible : Visibility.Collapsed;

            var timeZoneOption = _applicationController.OptionManager.GetOption(OptionId.ClockTimeZone) as EnumOption;
            if (timeZoneOption != null)
            {
                switch ((OptionTimeZone)timeZoneOption.Value)
                {
                    case OptionTimeZone.Local:
                        _timeZoneOptionText = ResourceStrings.OptionTimeZoneLocal;
                        break;
                    case OptionTimeZone.MasterServer:
                        _timeZoneOptionText = ResourceStrings.OptionTimeZoneMasterServer;
                        break;
                    case OptionTimeZone.Utc:
                        _timeZoneOptionText = ResourceStrings.OptionTimeZoneUtc;
                        break;
                    case OptionTimeZone.Custom:
                        _timeZoneOptionText = ResourceStrings.OptionTimeZoneCustom;
                        break;
                }
            }
        }

        /// <summary>
        /// UpdateConnectionLostState runs here, so callers that call UpdateUserInformation
        /// afterwards get a current ConnectionLost in the tooltip.
        /// </summary>
        private void UpdateVisibility()
        {
            UpdateLogoutButtonVisibility();
            UpdateSettingsButtonVisibility();
            UpdateThemeButtonVisibility();
            UpdateNotificationButtonVisibility();
            UpdateConnectionLostState();
            UpdateEvidenceLockButtonVisibility();
            HelpVisibility = !ApplicationController.IsHelpAvailable
                ? Visibility.Collapsed : Visibility.Visible;
            VideoTutorialsVisibility =
                string.IsNullOrEmpty(OemResourceController.Instance.VideoTutorialsUrl) ||
                !ApplicationController.IsVideoTutorialAvailable
                ? Visibility.Collapsed : Visibility.Visible;
            PrivacyMaskToggleButtonVisibility = Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLiftAllowed
                ? Visibility.Visible : Visibility.Collapsed;
            UpdateUnsecureConnectionVisibility();
        }

        /// <summary>
        /// Collapsed in offline mode even when the option makes logout available.
        /// </summary>
        private void UpdateLogoutButtonVisibility()
        {
            var logoutAvailable = IsOptionAvailable(OptionId.MenuItemLogout);
            LogoutButtonVisibility = _windowManager.ControllerManager.ApplicationController.IsOffline || !logoutAvailable
                ? Visibility.Collapsed : Visibility.Visible;
        }

        private void UpdateSettingsButtonVisibility()
        {
            var settingsAvailable = IsOptionAvailable(OptionId.MenuItemSettings);
            SettingsButtonVisibility = settingsAvailable ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UpdateThemeButtonVisibility()
        {
            var themeAvailable = IsOptionAvailable(OptionId.MenuItemTheme);
            ThemeButtonVisibility = themeAvailable ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UpdateNotificationButtonVisibility()
        {
            var notificationAvailable = IsOptionAvailable(OptionId.MenuItemNotification);
            NotificationButtonVisibility = !notificationAvailable ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Visible only when the option is available and at least one connected server's options
        /// have EvidenceLock set; the loop stops at the first such server. Missing system
        /// information or server configuration gives null options, and that server is skipped. With
        /// no connected servers the button is collapsed.
        /// </summary>
        private void UpdateEvidenceLockButtonVisibility()
        {
            var evidenceLockAvailable = IsOptionAvailable(OptionId.MenuItemEvidenceLock);
            if (evidenceLockAvailable)
            {
                foreach (Guid serverId in _windowManager.ControllerManager.ServerCommandController.ConnectedServerIds)
                {
                    var serverOptions = _windowManager.ControllerManager.ApplicationController.SystemInformation?.ServerConfiguration?.GetServerOptions(serverId);
                    if (serverOptions != null && serverOptions.EvidenceLock)
                    {
                        EvidenceLockButtonVisibility = Visibility.Visible;
                        return;
                    }
                }
            }

            EvidenceLockButtonVisibility = Visibility.Collapsed;
        }

        private void UpdateUnsecureConnectionVisibility()
        {
            // Starts Collapsed and flips to Visible at the first configured server that qualifies;
            // the break stops checking the remaining servers.
            var visibility = Visibility.Collapsed;
            if (!Application.ControllerManager.ApplicationController.IsOffline)
            {
                var servers = Application.ControllerManager.ApplicationController.SystemInformation?.ServerConfiguration.MasterServerInfo.Flatten();
                if (servers != null)
                {
                    foreach (IServerInfo serverInfo in servers.Values)
                    {
                        if (serverInfo.HasConfiguration)
                        {
                            var credentials = Application.ControllerManager.ServerCommandController.GetCredentials(serverInfo.Id);
                            // Any configured server whose credentials are missing or not OAuthSecure
                            // shows the warning. Servers without configuration are skipped.
                            // Offline mode never shows it.
                            if (credentials == null || credentials.ServerAuthentication != ServerAuthentication.OAuthSecure)
                            {
                                visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }

            UnsecureConnectionVisibility = visibility;
        }

        /// <summary>
        /// Defaults to available: a missing option, or one that is not an EnumOption, returns true.
        /// Otherwise only an EnumOption whose value equals OptionAvailable.Available returns true,
        /// and any other member hides the related control.
        /// </summary>
        private bool IsOptionAvailable(OptionId optionId)
        {
            var available = true;
            var option = _windowManager.ControllerManager.ApplicationController.OptionManager.GetOption(optionId) as EnumOption;
            if (option != null)
            {
                available = (OptionAvailable)option.Value == OptionAvailable.Available;
            }
            return available;
        }

        /// <summary>
        /// The single path through which every property in this class raises PropertyChanged;
        /// nothing is raised while no one is subscribed.
        /// </summary>
        private void FirePropChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        /// <summary>
        /// Flips the theme by assigning the theme controller's Theme property; this view model
        /// keeps no theme state of its own.
        /// </summary>
        internal void ToggleTheme()
        {
            // Any theme other than Light switches to Light.
            _windowManager.ControllerManager.ThemeController.Theme =
                _windowManager.ControllerManager.ThemeController.Theme == ThemeType.Light
                    ? ThemeType.Dark
                    : ThemeType.Light;
        }

        /// <summary>
        /// Gets a value indicating whether the IsLinkable property should be editable.
        /// </summary>
        public bool CanLinkToMainWindow
        {
            // Main window: always false. Detached window with no workrooms or no selected view:
            // true. Otherwise it is true only when the view is not a SmartWall and the selected
            // workroom's item Id equals WorkSpaceController.WsViewId; for example, a SmartWall
            // view in that workspace gives false.
            get
            {
                if (_windowManager is IMainWindowManager)
                {
                    return false;
                }

                if (!_windowManager.WorkroomController.Workrooms.Any() ||
                    _windowManager.WorkroomController.SelectedWorkroom.ViewSelector.SelectedView == null)
                {
                    return true;
                }
                var selectedView = _windowManager.WorkroomController.SelectedWorkroom.ViewSelector.SelectedView;
                return selectedView.ViewType != View.ViewTypes.SmartWall &&
                       (_windowManager.WorkroomController.SelectedWorkroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId);
            }
        }

        /// <summary>
        /// Gets and sets whether the workspace should be linked to the smart client windows main workspace view or not.
        /// </summary>
        public bool IsLinkedToMainWindow
        {
            // Linked means the selected workroom has a LinkedWorkroomParent; with no workrooms the
            // result is false, and SelectedWorkroom is not read.
            get
            {
                return _windowManager.WorkroomController.Workrooms.Any() &&
                    _windowManager.WorkroomController.SelectedWorkroom.LinkedWorkroomParent != null;
            }

            // Acts only on a real change. A request for true becomes false when
            // CanLinkToMainWindow is false, so the manager is told to unlink, and PropertyChanged
            // then lets the binding re-read the actual state. The cast requires a detached window
            // manager; any other manager throws InvalidCastException.
            set
            {
                if (IsLinkedToMainWindow != value)
                {
                    ((IDetachedWindowManager)_windowManager).IsLinkedWindow = value && CanLinkToMainWindow;
                    FirePropChanged(nameof(IsLinkedToMainWindow));
                }
            }
        }

        /// <summary>
        /// Builds the tutorial URL from the configured base, a fixed query and a language part,
        /// then opens it. Nothing happens when tutorials are reported unavailable.
        /// </summary>
        public void ShowVideoTutorials()
        {
            if (ApplicationController.IsVideoTutorialAvailable)
            {
                var baseUrl = OemResourceController.Instance.VideoTutorialsUrl;
                // Ensures exactly one separator before the query: a base already ending in "/" is
                // left as it is.
                if (!baseUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    baseUrl += "/";
                }
                var urlPath = "?id=46";
                string langPart;
                // The language is chosen by the first two letters of the selected culture name.
                // For example, "it-CH" becomes "IT-CH", matches IT, and gives "&lang=it-IT"; a
                // name matching none of DA, IT, DE, FR or ES falls back to English.
                var langSelect = LanguageControl.SelectedLanguage.Name.ToUpperInvariant();
                if (langSelect.StartsWith("DA", StringComparison.OrdinalIgnoreCase))
                {
                    langPart = "&lang=da";
                }
                else
                {
                    if (langSelect.StartsWith("IT", StringComparison.OrdinalIgnoreCase))
                    {
                        langPart = "&lang=it-IT";
                    }
                    else
                    {
                        if (langSelect.StartsWith("DE", StringComparison.OrdinalIgnoreCase))
                        {
                            langPart = "&lang=de";
                        }
                        else
                        {
                            if (langSelect.StartsWith("FR", StringComparison.OrdinalIgnoreCase))
                            {
                                langPart = "&lang=fr";
                            }
                            else
                            {
                                if (langSelect.StartsWith("ES", StringComparison.OrdinalIgnoreCase))
                                {
                                    langPart = "&lang=es";
                                }
                                else
                                {
                                    langPart = "&lang=en";
                                }
                            }
                        }
                    }
                }

                // Trim only removes surrounding whitespace; for a base "B", the fixed query and a
                // Danish culture the result is "B/" followed by the query and "&lang=da".
                var url = baseUrl.Trim() + urlPath.Trim() + langPart.Trim();
                // UseShellExecute with the "open" verb hands the URL to the shell, which opens it
                // with the default handler for that scheme.
                Process.Start(new ProcessStartInfo(url)
                {
                    UseShellExecute = true,
                    Verb = "open"
                });
            }
        }

        #region User Information properties for newUI

        public string UserInformation
        {
            get
            {
                return _userInformation;
            }
            set
            {
                _userInformation = value;
                FirePropChanged(nameof(UserInformation));
            }
        }

        public string UserType
        {
            get
            {
                return _userType;
            }
            set
            {
                _userType = value;
                FirePropChanged(nameof(UserType));
            }
        }

        public string ServerInformation
        {
            get
            {
                return _serverInformation;
            }
            set
            {
                _serverInformation = value;
                FirePropChanged(nameof(ServerInformation));
            }
        }

        public string UserInformationToolTip
        {
            get
            {
                return _userInformationToolTip;
            }
            set
            {
                _userInformationToolTip = value;
                FirePropChanged(nameof(UserInformationToolTip));
            }
        }

        /// <summary>
        /// Runs only when the server command controller, its master server info and the
        /// configuration all exist; otherwise every user property keeps its previous value. The
        /// tooltip uses ConnectionLost, so callers refresh that first.
        /// </summary>
        public void UpdateUserInformation()
        {
            if (Application.ControllerManager.ServerCommandController != null && Application.ControllerManager.ServerCommandController.MasterServerInfo != null &&
                Application.ControllerManager.ApplicationController.Configuration != null)
            {
                ServerInformation = Application.ControllerManager.ServerCommandController.MasterServerInfo.Name;
                UserInformation = Application.ControllerManager.ApplicationController.Configuration.UserId;
                // Maps the login's authentication type to a label: Basic, ExternalIDP, Windows or
                // WindowsDefault, and every other type gives the unknown-type text.
                var loginSettings = Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings;
                if (loginSettings.AuthenticationType == VideoOS.RemoteClient.Common.Login.AuthenticationType.Basic)
                {
                    UserType = Strings.BasicUser;
                }
                else if (loginSettings.AuthenticationType == VideoOS.RemoteClient.Common.Login.AuthenticationType.ExternalIDP)
                {
                    UserType = Strings.ExternalUser;
                }
                else
                {
                    if (loginSettings.AuthenticationType == VideoOS.RemoteClient.Common.Login.AuthenticationType.Windows ||
                        loginSettings.AuthenticationType == VideoOS.RemoteClient.Common.Login.AuthenticationType.WindowsDefault)
                    {
                        UserType = Strings.WindowsUser;
                    }
                    else
                    {
                        UserType = Strings.UnknownUserType;
                    }
                }

                // Check if we have lost connection to the Recording Server and display to the user
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(UserInformation);
                // The tooltip has two lines: the user id, then either the connection-lost text or
                // the master server name; with ConnectionLost false it reads the user id above the
                // server name.
                sb.Append(ConnectionLost ? Strings.UserInformationToolTipConnectionLost : ServerInformation);
                UserInformationToolTip = sb.ToString();            
            }
        }

        #endregion


        /// <summary>
        /// Set once in the constructor and read by the view to choose between the main and detached
        /// layouts.
        /// </summary>
        private WorkspaceTabViewState _workspaceTabViewState;
        private bool _isRemovableMasksLifted;


        #region readonly dependencies - workspeTabView
        /// <summary>
        /// Source of the workroom controller, the view selection and the controller manager; every
        /// computed link property reads through it.
        /// </summary>
        [NotNull]
        private readonly IRegularWindowManager _windowManager;

        /// <summary>
        /// Taken from the window manager's controller manager in the constructor and used for
        /// subscriptions, options and telemetry.
        /// </summary>
        [NotNull]
        private readonly IApplicationController _applicationController;
        #endregion

        #region readonly dependencies - main

        /// <summary>
        /// Supplies SelectedTimeZone to each clock tick.
        /// </summary>
        private readonly TimeZone _timeZoneManager;
        #endregion

        #region private fields - main

        /// <summary>
        /// Backing list for WorkSpaces; each workroom change replaces it with a new list rather
        /// than modifying it.
        /// </summary>
        private IEnumerable<IWorkSpaceItem> _workSpaces;

        /// <summary>
        /// Exists only for the main window; Dispose stops it.
        /// </summary>
        private DispatcherTimer _clockTimer;

        private bool _connectionLost;

        /// <summary>
        /// Datetime
        /// </summary>
        private string _clockText;
        private string _dateTimeText;
        /// <summary>
        /// Label for the time-zone mode shown on the first line of DateTimeText; it stays null
        /// until UpdateClock matches one of its four cases.
        /// </summary>
        private string _timeZoneOptionText;
        private bool _disposed;
        /// <summary>
        /// Refreshed from the registry every 21 ticks; when true, ClockText shows focused-control
        /// output instead of the time.
        /// </summary>
        private bool _showFocussedControl;
        private string _userInformation;
        private string _userType;
        private string _serverInformation;
        private string _userInformationToolTip;

        #endregion

        #region private fields - workspaceTabView

        private Visibility _workspaceTabsVisibility;
        private Visibility _notificationButtonVisibility;
        private Visibility _settingsButtonVisibility;
        private Visibility _serverJobsButtonVisibility;
        private Visibility _themeButtonVisibility;
        private Visibility _logoutButtonVisibility;
        private Visibility _clockVisibility;
        private Visibility _evidenceLockButtonVisibility;
        private Visibility _userInformationVisibility;
        private Visibility _privacyMaskToggleButtonVisibility;
        private Visibility _helpVisibility;
        private Visibility _videoTutorialsVisibility;


        #endregion
    }
}
