/*
 * Binds one workspace tab item to the workroom that shows it. It tracks the item's Normal/Setup
 * state, its side pane flag and its enabled flags, and re-raises the item's mode events and the
 * workroom's selection as its own. The constructor subscribes to workroom selection and option
 * changes, attaches the item through SetWorkSpaceItem, then runs SetupWorkspace. SetupWorkspace
 * calls the static UpdateWorkspaceState to compute Enabled, IsSetupSupported and Closable, then
 * assigns the initial state through the property setter. Later option changes repeat that
 * computation and force the state back to Normal when Setup is no longer supported. Close tears
 * down subscriptions and closes the item only if the lifetime helper accepts the move to Closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;

using Microsoft.Extensions.Logging;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.HomeController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.Users;
using VideoOS.RemoteClient.Application.Data.States;

using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Interface;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Workspace;
using VideoOS.RemoteClient.Application.Workspace.WorkSpaces.Monitor_1;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// Controller implementation of <see cref="IWorkSpaceController"/>.
    /// </summary>
    public partial class WorkSpaceController : IWorkSpaceController
    {
        /// <summary>
        /// Logs under the "Client" category; the state setter uses it to record each change
        /// together with the owning window id.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        #region Private fields

        /// <summary>
        /// Backing field for WorkSpaceState; every write in this class goes through the property,
        /// so events, playback stop and telemetry always accompany a change.
        /// </summary>
        private WorkSpaceState _workSpaceState;
        /// <summary>
        /// Assigned once by SetWorkSpaceItem from the null-checked constructor argument, so after
        /// construction it refers to the item passed in.
        /// </summary>
        [CanBeNull] private IWorkSpaceItem _workSpaceItem;
        /// <summary>
        /// Mirror of the side pane flag; the IsSidePaneVisible setter pushes changes to the item
        /// and to the persisted panel states.
        /// </summary>
        private bool _isSidePaneVisible = false;
        /// <summary>
        /// View item states given at construction; they are handed to SetSelectedView each time the
        /// workroom selects this workspace, not just the first time.
        /// </summary>
        [CanBeNull] private IList<string> _initialViewItemStates = null;
        /// <summary>
        /// Gates the Initialize, Close and Dispose transitions; Close acts only when the helper
        /// accepts the move to Closed.
        /// </summary>
        private LifetimeStateHelper _lifetimeStateHelper;

        #endregion

        #region Public events

        /// <inheritdoc />
        public event EventHandler<WorkSpaceItemEventArgs> WorkSpaceItemChangedEvent;

        /// <inheritdoc />
        public event EventHandler<WorkSpaceStateChangingEventArgs> WorkspaceStateChanging;

        /// <inheritdoc />
        public event EventHandler<WorkSpaceStateEventArgs> WorkSpaceStateChangedEvent;

        /// <inheritdoc />
        public event EventHandler IsSidePaneVisibleChangedEvent;

        /// <inheritdoc />
        public event EventHandler WorkspaceEnabledChanged;

        /// <inheritdoc />
        public event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChanging;

        /// <inheritdoc />
        public event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChanged;

        #endregion

        /// <inheritdoc />
        public WorkSpaceState WorkSpaceState
        {
            get => _workSpaceState;
            set
            {
                // Assigning the current state returns at once, so a no-op write raises no events,
                // stops no playback and sends no telemetry.
                if (value == _workSpaceState)
                {
                    return;
                }

                // Playback is stopped before the state changes, except when no view is selected or
                // the selected view is a Smart Wall view.
                if (Workroom.ViewSelector.SelectedView != null && Workroom.ViewSelector.SelectedView.ViewType != View.ViewTypes.SmartWall)
                {
                    Workroom.BrowseController.SetPlaybackMode(PlaybackModeType.Stop, true);
                }

                // Changing is raised while the field still holds the old state, so handlers
                // reading WorkSpaceState still see the previous value; Changed follows after the
                // write.
                FireWorkSpaceStateChanging(_workSpaceState, value);
                _workSpaceState = value;
                _logger.LogDebug("WorkSpaceController.WorkSpaceState for window id {WindowManagerWindowId} has changed to: {WorkSpaceState}", Workroom?.WindowManager.WindowId, _workSpaceState);
                FireWorkSpaceStateChanged(_workSpaceState);
                // Telemetry runs last, after subscribers to the changed event have run.
                SendTelemetryForWorkSpaceState(_workSpaceState);
                
            }
        }
        /// <summary>
        /// Any state other than Setup is reported as leaving setup mode; with the setter's early
        /// return, each real change sends exactly one of the two events.
        /// </summary>
        private void SendTelemetryForWorkSpaceState(WorkSpaceState workSpaceState)
        {
            if (workSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("User entered setup mode");
            }
            else
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("User exited setup mode");
            }
        }

        /// <inheritdoc />
        public IWorkSpaceItem WorkSpaceItem => _workSpaceItem;

        /// <summary>
        /// Owning workroom, set once in the constructor; ControllerManager and most checks reach
        /// the rest of the application through it.
        /// </summary>
        [NotNull]
        public IWorkroom Workroom { get; }


        /// <summary>
        /// Resolved through the workroom's window manager on every access rather than cached.
        /// </summary>
        [NotNull] private IControllerManager ControllerManager => Workroom.WindowManager.ControllerManager;

        /// <inheritdoc />
        public bool IsLiveOrPlayback => WorkSpaceItem != null && WorkSpaceItem.Id == WsViewId;

        /// <inheritdoc />
        public bool IsPlayback => WorkSpaceItem != null && WorkSpaceItem.Id == WsViewId && WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Playback;

        /// <inheritdoc />
        public bool IsLive => WorkSpaceItem != null && WorkSpaceItem.Id == WsViewId && WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live;

        /// <inheritdoc />
        public bool IsSidePaneVisible
        {
            get => _isSidePaneVisible;
            set
            {
                // Only a real change writes the item, raises the event and updates the stored
                // panel states; re-setting the same value does nothing.
                if (_isSidePaneVisible != value)
                {
                    _isSidePaneVisible = value;
                    if (WorkSpaceItem != null)
                        WorkSpaceItem.IsSidePaneVisible = value;
                    FireIsSidePaneVisibleChanged();
                    UpdateSidePaneVisibilityState();
                }
            }
        }

        /// <summary>
        /// Copies the side pane flag into the stored PanelStates, only for the view workspace; if
        /// the state manager returns something that is not PanelStates, nothing is written.
        /// </summary>
        private void UpdateSidePaneVisibilityState()
        {
            if (ControllerManager.ApplicationController.StateManager.GetState(StateTypes.PanelStates) is PanelStates panelStates &&
                WorkSpaceItem.Id == WsViewId)
            {
                panelStates.ShowPanel = IsSidePaneVisible;
                Application.ControllerManager.ApplicationController.StateManager.SetState(panelStates);
            }
        }

        /// <summary>
        /// Constructor for <see cref="WorkSpaceController"/>.
        /// </summary>
        public WorkSpaceController([NotNull] IWorkroom workroom,
            [NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] IList<string> viewItemStates)
        {
            // Both required arguments are validated before any field is set or any event is
            // subscribed.
            workroom.NullCheck();
            workSpaceItem.NullCheck();

            _lifetimeStateHelper = new LifetimeStateHelper(this);
            Workroom = workroom;
            _initialViewItemStates = viewItemStates;

            // These subscriptions are removed again in UnsubscribeEvents when Close runs.
            Workroom.SelectionChanged += Workroom_SelectionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            // The item must be attached before SetupWorkspace, because UpdateWorkspaceState and
            // the state setter read _workSpaceItem and Workroom.
            SetWorkSpaceItem(workSpaceItem);
            SetupWorkspace();
        }

        #region Methods

        /// <inheritdoc />
        public bool IsViewItemAttached(Guid viewItemId)
        {
            // Linear scan of the attached view's items by id; returns false when no view is
            // attached.
            if (WorkSpaceItem.AttachedView != null)
            {
                foreach (ViewItemBase viewItem in WorkSpaceItem.AttachedView.ViewItems)
                {
                    if (viewItem.Id == viewItemId)
                        return true;
                }
            }
            return false;
        }

        public void OpenInFloatingWindow(object param)
        {
            // Accepts either a System.Drawing.Rectangle or a WPF Rect; Rectangle(10, 20, 300, 200)
            // becomes Rect(10, 20, 300, 200). Any other argument leaves the empty Rect, and
            // nothing opens.
            Rect screenPosition = new Rect();
            if (param is Rectangle)
            {
                Rectangle r = (Rectangle)param;
                screenPosition = new Rect(r.X, r.Y, r.Width, r.Height);
            }
            else if (param is Rect)
            {
                screenPosition = (Rect)param;
            }
            // An empty Rect (0, 0, 0, 0) means no usable position was given, so a zero-size area
            // at the origin is treated the same as a missing one.
            if (screenPosition != new Rect())
            {
                IList<string> items = new List<string>();

                // Collects the state string of each view item's main-window content holder; items
                // without such a holder are skipped, and the list passes to the floating window.
                foreach (ViewItemBase viewItem in WorkSpaceItem.AttachedView.ViewItems)
                {
                    ContentHolderBase mainHolder = viewItem.GetMainWindowContentHolder();
                    if (mainHolder != null)
                    {
                        items.Add(mainHolder.BuildState(true));
                    }
                }
                // The floating window opens on this workspace's id with an unspecified mode, at
                // the screen area computed above.
                ControllerManager.MultiWindowController.OpenFloatingWindow(null, WorkSpaceItem.Id,
                    WorkSpaceMode.Unspecificed, screenPosition, items,
                    false, true, false);
            }
        }

        /// <summary>
        /// Get current/last Live/Playback selection as a mode/id tuple.
        /// </summary>
        /// <param name="workroom"></param>
        /// <returns></returns>
        public static (Guid WorkSpaceId, WorkSpaceMode WorkSpaceMode) GetLiveOrPlaybackSelection(
            IWorkroom workroom)
        {
            // When the workroom shows the view workspace, its id and current mode are returned;
            // any other workspace, such as Reporting, yields (WsViewId, Live).
            if (workroom.WorkSpaceItem.Id == WsViewId)
            {
                return (workroom.WorkSpaceItem.Id, workroom.WorkSpaceItem.WorkSpaceMode);
            }

            return (WsViewId, WorkSpaceMode.Live);
        }

        /// <inheritdoc />
        public IWorkSpaceController SetViewWorkSpaceMode(WorkSpaceMode workSpaceMode)
        {
            // A tab workroom on another workspace first switches to the view workspace's master
            // workroom, as the show live action does.
            IWorkroom workroom = Workroom;
            // Only a tab workroom inside a regular window manager can switch. Any other workroom
            // stays as it is and fails the next check when it is not on the view workspace.
            if (WorkSpaceItem?.Id != WsViewId && workroom is ITabWorkroom && workroom.WindowManager is IRegularWindowManager windowManager)
            {
                workroom = windowManager.WorkroomController.TrySwitchMasterWorkroom(WsViewId);
            }
            // A null workroom from the switch, or a workroom still on another workspace, makes the
            // method return null.
            if (workroom?.WorkSpaceItem == null || workroom.WorkSpaceItem.Id != WsViewId)
                return null;

            // The returned controller belongs to the workroom actually switched, which may differ
            // from this controller.
            workroom.WorkSpaceItem.SwitchMode(workSpaceMode, true);
            return workroom.WorkSpaceController;
        }
        public void UpdateWorkspaceState()
        {
            // Setup is allowed and closing is disallowed exactly when the workroom id equals the
            // item id; the two flags are always opposites here.
            UpdateWorkspaceState(_workSpaceItem, Workroom.WindowManager is IMainWindowManager, Workroom is ITabWorkroom,
                Workroom.Id == _workSpaceItem.Id, Workroom.Id != _workSpaceItem.Id, ControllerManager);
            FireWorkspaceEnabledChanged();
        }

        /// <summary>
        /// Static, so it needs only an item and context flags. It writes Enabled, IsSetupSupported
        /// and Closable on the item from Management Application security and the InitialWorkspace
        /// options.
        /// </summary>
        internal static void UpdateWorkspaceState(IWorkSpaceItem workSpaceItem,
            bool isMainWindow, 
            bool isTabWorkroom, bool allowSetup, bool isClosable, 
            IControllerManager controllerManager)
        {
            // Set Enabled state depending on security in Management Application:
            var systemInformation = controllerManager.ApplicationController.SystemInformation;
            SmartClientSecurity smartClientSecurity = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

            // All flags start enabled; only tab workrooms are narrowed by options and security, so
            // other workrooms keep every workspace enabled.
            var liveEnabled = true;
            var playbackEnabled = true;
            var centralizedSearchEnabled = true;
            var reportingEnabled = true;
            var alarmsEnabled = true;
            var transactEnabled = true;
            var exportEnabled = true;
            var defaultEnabled = true;

            // Missing options default to available for live, playback, centralized search and
            // setup, and to unavailable for reporting, alarms, Transact and the default case.
            if (isTabWorkroom)
            {
                liveEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceLive, true, controllerManager) &&
                              smartClientSecurity.SmartClientLive;
                playbackEnabled = TabIsAllowedByOption(OptionId.InitialWorkspacePlayback, true, controllerManager) &&
                                  smartClientSecurity.SmartClientBrowse;
                centralizedSearchEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceCentralizedSearch, true, controllerManager);
                reportingEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceReporting, false, controllerManager);
                alarmsEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceAlarms, false, controllerManager);
                transactEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceTransact, false, controllerManager);
                // Export ignores the InitialWorkspace options and follows only the export
                // manager's option.
                exportEnabled = controllerManager.ApplicationController.ExportManager.IsExportOptionEnabled;
                defaultEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceDefault, false, controllerManager);
            }

            // Setup is computed for every workroom: it needs the option, setup security, the main
            // window and allowSetup all true.
            var setupEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceSetup, true, controllerManager) && smartClientSecurity.SmartClientSetup && isMainWindow && allowSetup;

            // Items that match none of these branches keep their Enabled, IsSetupSupported and
            // Closable values unchanged.
            if (workSpaceItem.Id == WsViewId)
            {
                // The view tab stays enabled when either mode is; live false and playback true
                // still gives true.
                workSpaceItem.Enabled = liveEnabled | playbackEnabled; //Always shows the view tab, if any of live/playback is enabled 
                // IsSetupSupported is only ever ANDed here, so once it becomes false, later runs
                // of this method leave it false.
                workSpaceItem.IsSetupSupported = workSpaceItem.IsSetupSupported && setupEnabled;
                // Only the view workspace has Closable set; it mirrors the isClosable argument.
                workSpaceItem.Closable = isClosable;
            }
            else if (workSpaceItem.Id == WsCentralizedSearchId)
            {
                workSpaceItem.Enabled = centralizedSearchEnabled;
            }
            else if (workSpaceItem.Id == WsExportWorkSpaceId)
            {
                // The export tab is enabled only in the main window, even outside tab workrooms.
                workSpaceItem.Enabled = exportEnabled && isMainWindow;
            }
            else if (workSpaceItem.Id == WsReportingId)
            {
                workSpaceItem.Enabled = reportingEnabled;
            }
            else if (workSpaceItem.IsDrarivelWorkspace)
            {
                // Adjust enable for alarms and Transact, if user do not have access this new workspace will is going to be overwritten.
                if (workSpaceItem.Id == AlarmManagementWorkSpaceId)
                {
                    workSpaceItem.Enabled = workSpaceItem.Id == AlarmManagementWorkSpaceId ? alarmsEnabled : defaultEnabled;
                }
                else
                {
                    // The Transact id uses transactEnabled; every other DRARIVEL workspace, such
                    // as LPR, uses defaultEnabled, which is true outside tab workrooms.
                    workSpaceItem.Enabled = workSpaceItem.Id == TransactWorkSpaceId ? transactEnabled : defaultEnabled;
                }

                // A DRARIVEL tab supports setup only when its plug-in declares it. A Tag that is not a
                // WorkSpacePlugin means no setup.
                var isPluginSetupSupported = workSpaceItem.Tag is WorkSpacePlugin workSpacePlugin && workSpacePlugin.IsSetupStateSupported;
                // Setup needs three things at once: the item's existing flag, the plug-in's
                // declaration and the computed setup permission.
                workSpaceItem.IsSetupSupported = workSpaceItem.IsSetupSupported && isPluginSetupSupported && setupEnabled;
            }
        }

        /// <summary>
        /// Subscribes to the item's mode events so they can be re-raised by this controller; the
        /// matching removal is in UnsubscribeEvents.
        /// </summary>
        private void SetWorkSpaceItem(IWorkSpaceItem workSpaceItem)
        {
            _workSpaceItem = workSpaceItem;
            _workSpaceItem.WorkSpaceModeChangingEvent += WorkSpaceItem_WorkSpaceModeChangingEvent;
            _workSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

            if (_workSpaceItem.IsOpenInFloatingWindowSupported)
            {
                // The command is installed only for items that support floating windows. It calls
                // whatever controller the workroom holds when the command runs.
                _workSpaceItem.OpenInFloatingWindow = new DelegateCommand((o) =>
                {
                    Workroom.WorkSpaceController.OpenInFloatingWindow(o);
                });
            }
        }

        /// <summary>
        /// Refreshes the enabled and setup flags first, then assigns the initial state through the
        /// setter, so the early return, playback stop, events and telemetry all apply to it.
        /// </summary>
        private void SetupWorkspace()
        {
            UpdateWorkspaceState();
            var newSetState = WorkSpaceState.Normal;

            var systemInformation = ControllerManager.ApplicationController.SystemInformation;
            SmartClientSecurity smartClientSecurity = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

            var setupEnabled = TabIsAllowedByOption(OptionId.InitialWorkspaceSetup, true, ControllerManager) && smartClientSecurity.SmartClientSetup;
            WorkSpaceState = setupEnabled ? newSetState : WorkSpaceState.Normal;
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Only changes to these InitialWorkspace options trigger a recalculation of the
            // enabled and setup flags.
            if (e.HasOptionChanged(OptionId.InitialWorkspaceLive) ||
                e.HasOptionChanged(OptionId.InitialWorkspacePlayback) ||
                e.HasOptionChanged(OptionId.InitialWorkspaceSetup) ||
                e.HasOptionChanged(OptionId.InitialWorkspaceCentralizedSearch) ||
                e.HasOptionChanged(OptionId.InitialWorkspaceReporting) ||
                e.HasOptionChanged(OptionId.InitialWorkspaceAlarms) ||
                e.HasOptionChanged(OptionId.InitialWorkspaceTransact))
            {
                UpdateWorkspaceState();
            }
            // Checked on every option change. If the item lost setup support while in Setup, the
            // state drops to Normal, which raises the usual events.
            if (WorkSpaceState == WorkSpaceState.Setup && !_workSpaceItem.IsSetupSupported)
            {
                WorkSpaceState = WorkSpaceState.Normal;
            }
        }

        /// <summary>
        /// Returns true only when the option is an EnumOption whose value is
        /// OptionAvailable.Available. Another OptionAvailable value gives false; a missing option
        /// or another value type gives defaultOptionValue.
        /// </summary>
        private static bool TabIsAllowedByOption(OptionId optionId, bool defaultOptionValue, 
            IControllerManager controllerManager)
        {
            var result = defaultOptionValue;

            if (controllerManager.ApplicationController.OptionManager.GetOption(optionId)
                    is EnumOption enumOption && enumOption.Value is OptionAvailable available)
            {
                result = available == OptionAvailable.Available;
            }

            return result;
        }

        /// <summary>
        /// Re-raises the item's mode events with this controller as sender and the same argument
        /// object.
        /// </summary>
        private void WorkSpaceItem_WorkSpaceModeChangingEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            FireWorkSpaceModeChanging(e);
        }

        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            FireWorkSpaceModeChanged(e);
        }

        private void Workroom_SelectionChanged(object sender, WorkroomSelectionChangedEventArgs e)
        {
            // Acts only on selection, not deselection, and only when a view is attached; the
            // constructor's initial view item states are reapplied each time.
            if (e.IsSelected && WorkSpaceItem?.AttachedView != null)
            {
                Workroom.ViewSelector.SetSelectedView(WorkSpaceItem.AttachedView, false, true, _initialViewItemStates);
            }
        }

        private void FireWorkSpaceStateChanging(WorkSpaceState oldWorkSpaceState, WorkSpaceState newWorkSpaceState)
        {
            // The old and new states go to subscribers; with no subscribers the null-conditional
            // call does nothing.
            WorkspaceStateChanging?.Invoke(this, new WorkSpaceStateChangingEventArgs(oldWorkSpaceState, newWorkSpaceState));
        }

        private void FireWorkSpaceStateChanged(WorkSpaceState workSpaceState)
        {
            WorkSpaceStateChangedEvent?.Invoke(this, new WorkSpaceStateEventArgs(workSpaceState));
        }

        private void FireWorkSpaceModeChanging(WorkSpaceModeChangeEventArgs e)
        {
            WorkSpaceModeChanging?.Invoke(this, e);
        }

        private void FireWorkSpaceModeChanged(WorkSpaceModeChangeEventArgs e)
        {
            WorkSpaceModeChanged?.Invoke(this, e);
        }

        private void FireIsSidePaneVisibleChanged()
        {
            IsSidePaneVisibleChangedEvent?.Invoke(this, new EventArgs());
        }

        private void FireWorkspaceEnabledChanged()
        {
            WorkspaceEnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
        /// <summary>
        /// Internal, so other code in the assembly decides when the item counts as changed and
        /// whether the change came from a local source.
        /// </summary>
        internal void FireWorkSpaceItemChanged(bool isFromLocalSource)
        {
            WorkSpaceItemChangedEvent?.Invoke(this, new WorkSpaceItemEventArgs(_workSpaceItem, isFromLocalSource));
        }


        /// <inheritdoc />
        public bool Initialize()
        {
            // Returns the helper's verdict, so callers learn whether the move to Initialized was
            // accepted.
            return _lifetimeStateHelper.Goto(LifetimeState.Initialized);
        }

        /// <inheritdoc />
        public void Close()
        {
            // When the helper rejects the move to Closed, nothing is unsubscribed or closed.
            if (!_lifetimeStateHelper.Goto(LifetimeState.Closed))
                return;

            UnsubscribeEvents();

            // The item is closed only after this controller has stopped listening to it.
            WorkSpaceItem.Close();
        }

        #region Implementation of ILifetimeControl

        /// <inheritdoc />
        public LifetimeState LifetimeState => _lifetimeStateHelper.LifetimeState;

        /// <inheritdoc />
        public bool IsDisposed => _lifetimeStateHelper.LifetimeState == LifetimeState.Disposed;

        /// <summary>
        /// Mirrors the subscriptions made in the constructor and in SetWorkSpaceItem.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if (WorkSpaceItem != null)
            {
                _workSpaceItem.WorkSpaceModeChangingEvent -= WorkSpaceItem_WorkSpaceModeChangingEvent;
                _workSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;
            }
            Workroom.SelectionChanged -= Workroom_SelectionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
        }

        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc />
        protected virtual void Dispose(bool disposing)
        {
            // Dispose only records the Disposed lifetime state; unsubscribing and closing the item
            // happen in Close.
            if (disposing)
            {
                _lifetimeStateHelper.Goto(LifetimeState.Disposed);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
