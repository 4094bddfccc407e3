/*
 * Builds a tab's content manager and tooltip host, plus a panel manager for the master tab only,
 * then sets the side pane's starting visibility from the saved panel state. Side pane visibility
 * lives in WorkSpaceController.IsSidePaneVisible. Entering setup forces the pane visible when
 * CanShowSidePane is true and remembers the earlier value. Any later state change hides the pane
 * unless that remembered value was true. Close detaches events and closes content before the base
 * close, and Dispose releases the synchronizer, content manager and panel manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.UI.Content;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.UI.Panels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    [System.Diagnostics.DebuggerDisplay("Workroom: IsTab, {WorkSpaceItem}, {WindowManager}, parent: {LinkedWorkroomHelper._linkedWorkroomParent?.Id}")]
    public class TabWorkroom : Workroom, ITabWorkroom
    {

        [NotNull]
        private readonly MonitorViewStateSynchronizer _monitorViewStateSynchronizer;
        /// <summary>
        /// Backing field for CanShowSidePane; the setter raises CanShowSidePaneChanged only when
        /// the value actually changes.
        /// </summary>
        private bool _canShowSidePane;
        /// <summary>
        /// Pane visibility captured on entering setup. It stays null until setup is entered while
        /// CanShowSidePane is true, and any value other than true makes the next non-setup state
        /// hide the pane.
        /// </summary>
        private bool? _leftPaneOriginalStateIsVisible;

        public TabWorkroom(Guid id, [NotNull] IWindowManager parent, [NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] IList<string> viewItemStates, [NotNull] ViewSelectionSetterBase selectionSetter)
            : base(id, parent, workSpaceItem, viewItemStates, selectionSetter)
        {
            // Owned by this workroom and disposed in Dispose.
            _monitorViewStateSynchronizer = new MonitorViewStateSynchronizer(this, workSpaceItem);
            ContentHolderTooltip = new TooltipHost();

            ContentManager = new ContentManager(this);
            // ContentManager must exist before SetLinkedWorkroomParent or
            // ClearLinkedWorkroomParent runs, since both call its UpdateVisibility.
            ContentManager.Initialize();

            // Only the master tab gets a panel manager and follows saved panel state; every other
            // tab starts with the side pane hidden.
            if (id == workSpaceItem.Id)
            {
                // workSpaceItem.Id == id means that it is the master tab

                if (workSpaceItem.PanelsSupportedInLive.Any()
                    || workSpaceItem.PanelsSupportedInPlayback.Any()
                    || workSpaceItem.PanelsSupportedInSetup.Any())
                {
                    // PanelManager stays null when no mode supports panels, so callers must allow
                    // for null, as Dispose does with ?.
                    PanelManager = new PanelManager(this);
                }

                PanelStates panelStates = WindowManager.ControllerManager.ApplicationController.StateManager.GetState(StateTypes.PanelStates) as PanelStates;
                // && binds tighter than ||, so the pane is shown when no PanelStates exists or
                // when ShowPanel is set. Only a present state with ShowPanel false hides it: null
                // state gives show, and ShowPanel false gives hide.
                bool show = panelStates != null && panelStates.ShowPanel || panelStates == null;
                if (show)
                {
                    ShowSidePane();
                }
                else
                {
                    HideSidePane();
                }
            }
            else
            {
                HideSidePane();
            }

            IncludedViewItems = new IncludedViewItems();
        }

        public override void SetLinkedWorkroomParent(IWorkroom linkedWorkroom)
        {
            base.SetLinkedWorkroomParent(linkedWorkroom);
            // Refreshes content visibility so it reflects the new link.
            this.ContentManager.UpdateVisibility();
        }

        public override bool ClearLinkedWorkroomParent()
        {
            // The base result is passed through unchanged, and visibility is refreshed whether or
            // not anything was cleared.
            var retVal = base.ClearLinkedWorkroomParent();
            this.ContentManager.UpdateVisibility();
            return retVal;
        }

        public event EventHandler CanShowSidePaneChanged;

        #region ITabWorkroom Members

        public ContentManager ContentManager { [NotNull] get; }

        /// <summary>
        /// Manages the behavior of the in-pane extensions,
        /// which are tabbed above the workspace and live-sidebar in setup-mode.
        /// </summary>
        /// <value>The panel manager.</value>
        public PanelManager PanelManager { [CanBeNull] get; }

        public bool CanShowSidePane
        {
            get { return _canShowSidePane; }

            set
            {
                if (_canShowSidePane != value)
                {
                    _canShowSidePane = value;
                    FireCanShowSidePaneChanged();
                }
            }
        }

        public void ShowSidePane()
        {
            WorkSpaceController.IsSidePaneVisible = true;
        }

        public void HideSidePane()
        {
            WorkSpaceController.IsSidePaneVisible = false;
        }

        public void ToggleSidePane()
        {
            // Reads the controller's current value, so toggling works whichever of Show/Hide ran
            // last.
            WorkSpaceController.IsSidePaneVisible = !WorkSpaceController.IsSidePaneVisible;
        }

        public ITooltipHost ContentHolderTooltip { [NotNull] get; }

        /// <summary>
        /// Keeps track of which child-sidebar viewItems have been included and which are present in the current view.
        /// </summary>
        /// <value>The IncludedViewItems instance.</value>
        public IIncludedViewItems IncludedViewItems { [NotNull] get; }

        #endregion

        /// <summary>
        /// The base implementation is not called; UnsubscribeEvents must remove exactly this same
        /// pair of handlers.
        /// </summary>
        protected override void SubscribeEvents()
        {
            WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;
        }

        protected override void UnsubscribeEvents()
        {
            WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;
        }

        private void FireCanShowSidePaneChanged()
        {
            CanShowSidePaneChanged?.Invoke(this, EventArgs.Empty);
        }

        void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Trace: pane hidden and CanShowSidePane true, so false is stored and the pane is
            // shown; leaving setup sees false != true and hides it again. If the pane was visible,
            // true is stored and the pane stays visible afterwards. If CanShowSidePane is false,
            // nothing is stored, so the next state change hides the pane.
            if (e.WorkSpaceState == WorkSpace.WorkSpaceState.Setup)
            {
                if (CanShowSidePane)
                {
                    _leftPaneOriginalStateIsVisible = WorkSpaceController.IsSidePaneVisible;
                    ShowSidePane();
                }
            }
            else if (_leftPaneOriginalStateIsVisible != true)
            {
                // Restore state to the state from before entering setup (if it was hidden it should remain so).
                HideSidePane();
            }
        }

        void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpace.WorkSpaceModeChangeEventArgs e)
        {
            // A null selection counts as non-SmartWall, so playback is stopped on every mode
            // change unless a SmartWall view is selected.
            Data.Configuration.View selectedView = ViewSelector.SelectedView;
            if (selectedView == null || ViewSelector.SelectedView.ViewType != Data.Configuration.View.ViewTypes.SmartWall)
            {
                BrowseController.SetPlaybackMode(Controllers.BrowseController.PlaybackModeType.Stop, true);
            }
        }

        /// <summary>
        /// Empty hooks for subclasses; the base does nothing before or after syncing from another
        /// tab workroom.
        /// </summary>
        internal virtual void BeforeSwitchSyncFromWorkroom([NotNull] ITabWorkroom sourceWorkroom)
        {

        }

        internal virtual void AfterSwitchSyncFromWorkroom([NotNull] ITabWorkroom sourceWorkroom)
        {

        }

        internal virtual void InitializeState([CanBeNull] ITabWorkroom unselectedWorkroom)
        {

        }

        /// <summary>
        /// Stops playback using the same SmartWall rule as a mode change, then returns the
        /// workspace to the Normal state.
        /// </summary>
        internal virtual void CleanupState([NotNull] ITabWorkroom newSelectedWorkroom)
        {
            Data.Configuration.View selectedView = ViewSelector.SelectedView;
            if (selectedView == null || selectedView.ViewType != Data.Configuration.View.ViewTypes.SmartWall)
            {
                BrowseController.SetPlaybackMode(Controllers.BrowseController.PlaybackModeType.Stop, true);
            }
            WorkSpaceController.WorkSpaceState = WorkSpace.WorkSpaceState.Normal;
        }

        public override bool Initialize()
        {
            // The base result is ignored, and true is returned whatever it was.
            base.Initialize();

            // Ensure that correct window state is active in newly created workroom
            WorkSpaceController.UpdateWorkspaceState();

            return true;
        }

        public override void Close()
        {
            // Returns early once LifetimeState is Closed, so repeat calls send no telemetry and
            // detach nothing again.
            if (LifetimeState == LifetimeState.Closed)
                return;

            var telemetryManager = WindowManager.ControllerManager.ApplicationController.TelemetryManager;
            // The window number is formatted with the invariant culture; the workspace ID entry is
            // null when WorkSpaceItem is null.
            telemetryManager.TrackEvent("Workroom closed", new Dictionary<string, string>()
            {
                { "Window number", WindowManager.WindowNumber.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "Workspace ID", WorkSpaceItem?.Id.ToString() },
            }, null);

            // Handlers are detached before ContentManager and the base close down.
            UnsubscribeEvents();

            ContentManager.Close();

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The IsDisposed check keeps owned objects from being disposed twice before the
                // base marks the instance disposed.
                if (!IsDisposed)
                {
                    _monitorViewStateSynchronizer.Dispose();

                    ContentManager.Dispose();
                    PanelManager?.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Holds tooltip state with no equality check: every assignment raises its event, even when the
    /// value is the same.
    /// </summary>
    public class TooltipHost : ITooltipHost
    {
        /// <summary>
        /// Starts empty rather than null, so readers get a string before any input arrives.
        /// </summary>
        private string _tooltipKeyboardInput = string.Empty;
        private bool _isTooltipVisible;

        public event EventHandler IsVisibleChangedEvent;
        public event EventHandler KeyboardInputChangedEvent;

        public bool IsVisible
        {
            get => _isTooltipVisible;
            set
            {
                _isTooltipVisible = value;
                FireIsTooltipVisibleChangedEvent();
            }
        }

        public string KeyboardInput
        {
            get => _tooltipKeyboardInput;
            set
            {
                _tooltipKeyboardInput = value;
                FireTooltipKeyboardInputChangedEvent();
            }
        }

        private void FireIsTooltipVisibleChangedEvent()
        {
            IsVisibleChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void FireTooltipKeyboardInputChangedEvent()
        {
            KeyboardInputChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
