/*
 * Drives the playback timeline for a tab workroom. It builds a timeline control, keeps span,
 * playback speed and selection in step with the workroom's TimelineState in both directions, and
 * fills the upper and lower rows with the cameras, audio devices and sequence sources of the views
 * shown across the workroom hierarchy. Most view, workspace, option and system-information events
 * lead into UpdateTimelineCameras, which detaches the handlers hooked by the previous rebuild
 * before hooking the items it finds. A static mouse hook and a one-second timer feed
 * UpdateAppearance, which hides the timeline after an idle period. Close undoes every subscription
 * the constructor makes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.UI.Other;
using VideoOS.RemoteClient.Application.UI.Settings;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Utilities.Mouse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// Owns one timeline control and its MainTimelineControl wrapper for one workroom. An instance
    /// holds subscriptions to workroom, controller and static mouse-hook events until Close runs,
    /// so every constructed instance needs a matching Close.
    /// </summary>
    public class MainTimeline
    {
        /// <summary>
        /// The timeline control itself; all appearance, span, speed and selection changes in this
        /// class are applied to it directly.
        /// </summary>
        private VideoOS.UI.Common.WPF.Timeline.Timeline _timeline;
        /// <summary>
        /// Turns the device and sequence-source lists built by UpdateTimelineCameras into timeline
        /// rows through SetDevices; it is initialised with the timeline and the workroom's
        /// BrowseController, and closed in Close.
        /// </summary>
        private SmartClientTimelineHelper _smartClientTimelineHelper;
        /// <summary>
        /// Root workroom; its hierarchy of linked child workrooms is searched for views to show,
        /// and its TimelineState is the shared model the timeline is synchronised with.
        /// </summary>
        private ITabWorkroom _workroom;

        private IControllerManager _controllerManager;

        private MainTimelineControl _mainTimelineControl;

        /// <summary>
        /// Context menu entries on the timeline. The two export entries are shown or collapsed by
        /// UpdateExportMenuItems, while the retrieval entry is added only when the server
        /// configuration reports edge-retrieval devices.
        /// </summary>
        private VideoOSContextMenuItem _exportMenuItem;
        private VideoOSContextMenuItem _addToExportMenuItem;
        private VideoOSContextMenuItem _retrievalMenuItem;

        /// <summary>
        /// Objects whose change events were hooked during the last UpdateTimelineCameras run. They
        /// are kept so ClearEventHandlersFromLastViews can detach the same handlers before the next
        /// run; the content holders and embedded items also seed the device lookup in the
        /// system-information handler.
        /// </summary>
        private List<CameraViewItem> _currentCameraViewItems = new List<CameraViewItem>();
        private List<CameraContentHolder> _currentCameraContentHolders = new List<CameraContentHolder>();
        private List<IEmbeddedCameraViewItem> _currentEmbeddedCameraViewItems = new List<IEmbeddedCameraViewItem>();
        private readonly List<View> _currentViews = new List<View>();

        // appearance stuff
        private Window _window = null;

        /// <summary>
        /// Ticks while auto-hide is active, so the hidden state is reached even when no mouse event
        /// arrives.
        /// </summary>
        private DispatcherTimer _autoHideTimer = new DispatcherTimer();
        /// <summary>
        /// Idle time before the timeline hides; TimeSpan.Zero means auto-hide is off, and
        /// UpdateAppearance returns at once in that case.
        /// </summary>
        private TimeSpan _autoHideTimeSpan = TimeSpan.Zero;
        /// <summary>
        /// Last time a hooked mouse event found the cursor inside the host window. Starting at
        /// MinValue means the idle span is already exceeded, so the first evaluation with auto-hide
        /// on hides the timeline unless the cursor has been over the window.
        /// </summary>
        private DateTime _lastMouseMoveOverWindowTime = DateTime.MinValue;

        /// <summary>
        /// Builds the timeline, wires it to the workroom and controllers, then pulls in the current
        /// state. The timeline and helper must exist before UpdateAutoHideTimer and
        /// UpdateTimelineCameras run, because the first can assign Appearance, which writes to the
        /// timeline, and the second hands its lists to the helper.
        /// </summary>
        public MainTimeline([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck();
            _workroom = workroom;
            _controllerManager = workroom.WindowManager.ControllerManager;

            _mainTimelineControl = new MainTimelineControl();

            // appearance stuff
            _autoHideTimer.IsEnabled = false;
            // Gives one-second resolution. With 5 s configured, the timeline hides between 5 and 6
            // s after the last mouse move over the window.
            _autoHideTimer.Interval = TimeSpan.FromSeconds(1);
            _autoHideTimer.Tick += _autoHideTimer_Tick;

            // These are static events, so the handlers keep this instance reachable and reacting
            // until Close removes them. Every move, wheel or button event the hook reports
            // re-evaluates the appearance.
            GlobalMouseHook.MouseMove += GlobalMouseHook_MouseEvent;
            GlobalMouseHook.MouseWheel += GlobalMouseHook_MouseEvent;
            GlobalMouseHook.MouseButton += GlobalMouseHook_MouseEvent;

            _exportMenuItem = new VideoOSContextMenuItem();
            // Data carries the localized caption shown in the context menu.
            _exportMenuItem.Data = resources.Strings.ExportContextMenuItemText;
            _exportMenuItem.Click += _exportMenuItem_Click;

            _addToExportMenuItem = new VideoOSContextMenuItem();
            _addToExportMenuItem.Data = resources.Strings.AddToExportContextMenuItemText;
            _addToExportMenuItem.Click += _addToExportMenuItem_Click;

            _retrievalMenuItem = new VideoOSContextMenuItem();
            _retrievalMenuItem.Data = resources.Strings.RetrievalContextMenuItemText;
            _retrievalMenuItem.Click += _retrievalMenuItem_Click;

            // The span starts at two hours and can be zoomed between one minute and seven days;
            // playback speed is limited to 0.25x to 16x. Span and speed are overwritten further
            // down by the values stored in TimelineState.
            _timeline = new VideoOS.UI.Common.WPF.Timeline.Timeline();
            _timeline.ShowSpanContextMenuItem = false;
            _timeline.Span = TimeSpan.FromHours(2);
            _timeline.MinSpan = TimeSpan.FromMinutes(1);
            _timeline.MaxSpan = TimeSpan.FromDays(7);
            _timeline.MinPlaybackSpeed = 0.25;
            _timeline.MaxPlaybackSpeed = 16;
            _timeline.ShowSetupControl = false;
            _timeline.ShowTimeSelectionControl = true;
            _timeline.ShowPlaybackSpeedControl = true;
            _timeline.ShowPrimaryNavigationControl = true;
            _timeline.ShowSecondaryNavigationControl = true;
            _timeline.ShowSpanControl = true;
            _timeline.UserSelectionControlEnabled = true;
            // Both export entries are registered for every timeline context menu mode. Later they
            // are shown, hidden or disabled rather than added or removed.
            _timeline.AddContextMenuItem(_exportMenuItem, ContextMenuMode.TimelineAll);
            _timeline.AddContextMenuItem(_addToExportMenuItem, ContextMenuMode.TimelineAll);
            _timeline.ShowLegend = true;
            _timeline.NoDataDisplayText = resources.Strings.TimelineLegendNoRecordings;

            _smartClientTimelineHelper = new SmartClientTimelineHelper();
            // The helper is initialised before the first UpdateTimelineCameras call, which hands
            // it its device lists.
            _smartClientTimelineHelper.Init(_timeline, _workroom, _workroom.BrowseController, FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.FollowOption);

            // Events from the control flow into the workroom's TimelineState (span, speed,
            // selection mode and times). The TimelineState subscriptions below flow the other way,
            // keeping both sides in step.
            _timeline.SetupClicked += _timeline_SetupClicked;
            _timeline.SpanChanged += _timeline_SpanChanged;
            _timeline.PlaybackSpeedChanged += _timeline_PlaybackSpeedChanged;
            _timeline.SelectionStateChanged += _timeline_SelectionStateChanged;
            _timeline.SelectionTimesChanged += _timeline_SelectionTimesChanged;

            // Hands the configured timeline to the wrapper exposed through WpfControl.
            _mainTimelineControl.Initialize(_timeline);

            // Computes the auto-hide span from the options. When the span is zero it forces a
            // Normal appearance, which also moves Appearance off its initial Undefined value.
            UpdateAutoHideTimer();
            // Fills the rows for the views already shown and hooks their change events.
            UpdateTimelineCameras();

            // The stored interval is copied onto the control only when TimelineState's mode is not
            // enabled; in enabled mode the control keeps its own selection times.
            UpdateTimelineSelectionMode(_workroom.TimelineState.Mode);
            UpdateTimelineSelectionInterval(_workroom.TimelineState.Interval);

            var applicationController = _controllerManager.ApplicationController;

            // Subscriptions are grouped by source. Close removes exactly this set, so any handler
            // added here must also be removed there.
            _workroom.ViewSelector.IncludeViewItemToggledEvent += ApplicationController_IncludeViewItemToggledEvent;
            _workroom.SelectionChanged += Workroom_SelectionChanged;
            _workroom.LinkedWorkroomChildrenChanged += Workroom_LinkedWorkroomChildrenChanged;
            _workroom.TimelineState.ModeChangeEvent += TimelineSelection_ModeChangeEvent;
            _workroom.TimelineState.IntervalChangedEvent += TimelineSelection_IntervalChangedEvent;
            _workroom.TimelineState.ApplyDefaultIntervalEvent += TimelineSelection_ApplyDefaultIntervalEvent;
            _workroom.TimelineState.PlaybackSpeedChangedEvent += TimelineSelection_PlaybackSpeedChangedEvent;
            _workroom.TimelineState.RequestTimelineSpanIncreaseEvent += TimelineState_RequestTimelineSpanIncreaseEvent;
            _workroom.TimelineState.RequestTimelineSpanDecreaseEvent += TimelineState_RequestTimelineSpanDecreaseEvent;
            _workroom.TimelineState.SpanChangedEvent += TimelineSelection_SpanChangedEvent;
            applicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            applicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            applicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            applicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _controllerManager.MultiWindowController.SelectedWindowChangedEvent += MultiWindowController_SelectedWindowChangedEvent;

            ((Controllers.ApplicationController.ApplicationController)(_controllerManager.ApplicationController)).DrarivelSmartClientLoggedOnOffEvent += ApplicationController_DrarivelSmartClientLoggedOnOffEvent;

            // Hooks view and view-item selection changes in this workroom and in every linked
            // child present now. Children linked later are hooked by
            // Workroom_LinkedWorkroomChildrenChanged.
            SubscribeRecursiveWorkroomEvents(_workroom);

            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;

            // Starts listening for registered sequence-source changes if the application is
            // already logged on. The DRARIVEL logon event subscribed above runs this again on each
            // logon or logoff.
            UpdateDrarivelRegisteredTimelineSequenceSourcesChangedEventListener();

            // Update timeline span and playback speed, in case explorer workspace has
            // modified these values
            _timeline.Span = _workroom.TimelineState.Span;
            _timeline.PlaybackSpeed = _workroom.TimelineState.PlaybackSpeed;

            // The retrieval entry is decided once, from the configuration at construction; the
            // system-information handler below does not add or remove it.
            if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.HasRetrieveEdgeRecordingsDevices)
            {
                _timeline.AddContextMenuItem(_retrievalMenuItem, ContextMenuMode.TimelineAll);
            }

            // Sets the export entries from the current export option, then evaluates appearance.
            // With auto-hide off, or before the control is inside a window, UpdateAppearance
            // returns without change.
            UpdateExportMenuItems();
            UpdateAppearance(false);
        }

        /// <summary>
        /// Span step requests raised on TimelineState are carried out by the control; the step size
        /// is decided there, not here.
        /// </summary>
        private void TimelineState_RequestTimelineSpanIncreaseEvent(object sender, EventArgs e)
        {
            _timeline.IncreaseTimelineSpan();
        }

        private void TimelineState_RequestTimelineSpanDecreaseEvent(object sender, EventArgs e)
        {
            _timeline.DecreaseTimelineSpan();
        }

        /// <summary>
        /// Undoes the constructor's subscriptions and stops the timer. Removing the static
        /// GlobalMouseHook handlers is what stops this instance from reacting to mouse input. The
        /// last steps force-remove the sequence-source listener, close the helper and detach the
        /// per-view handlers left by the last rebuild.
        /// </summary>
        internal void Close()
        {
            // appearance stuff
            _autoHideTimer.IsEnabled = false;
            // Tick is detached as well, so the timer no longer references this instance.
            _autoHideTimer.Stop();
            _autoHideTimer.Tick -= _autoHideTimer_Tick;

            GlobalMouseHook.MouseMove -= GlobalMouseHook_MouseEvent;
            GlobalMouseHook.MouseWheel -= GlobalMouseHook_MouseEvent;
            GlobalMouseHook.MouseButton -= GlobalMouseHook_MouseEvent;

            var applicationController = _controllerManager.ApplicationController;

            _workroom.ViewSelector.IncludeViewItemToggledEvent -= ApplicationController_IncludeViewItemToggledEvent;
            _workroom.SelectionChanged -= Workroom_SelectionChanged;
            _workroom.LinkedWorkroomChildrenChanged -= Workroom_LinkedWorkroomChildrenChanged;
            _workroom.TimelineState.ModeChangeEvent -= TimelineSelection_ModeChangeEvent;
            _workroom.TimelineState.IntervalChangedEvent -= TimelineSelection_IntervalChangedEvent;
            _workroom.TimelineState.ApplyDefaultIntervalEvent -= TimelineSelection_ApplyDefaultIntervalEvent;
            _workroom.TimelineState.PlaybackSpeedChangedEvent -= TimelineSelection_PlaybackSpeedChangedEvent;
            _workroom.TimelineState.RequestTimelineSpanIncreaseEvent -= TimelineState_RequestTimelineSpanIncreaseEvent;
            _workroom.TimelineState.RequestTimelineSpanDecreaseEvent -= TimelineState_RequestTimelineSpanDecreaseEvent;
            _workroom.TimelineState.SpanChangedEvent -= TimelineSelection_SpanChangedEvent;
            applicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
            applicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            applicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
            applicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            _controllerManager.MultiWindowController.SelectedWindowChangedEvent -= MultiWindowController_SelectedWindowChangedEvent;

            ((Controllers.ApplicationController.ApplicationController)(_controllerManager.ApplicationController)).DrarivelSmartClientLoggedOnOffEvent -= ApplicationController_DrarivelSmartClientLoggedOnOffEvent;

            // Walks the hierarchy as it is now; children unlinked earlier were already unhooked by
            // Workroom_LinkedWorkroomChildrenChanged.
            UnsubscribeRecursiveWorkroomEvents(_workroom);

            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;

            _exportMenuItem.Click -= _exportMenuItem_Click;
            _addToExportMenuItem.Click -= _addToExportMenuItem_Click;
            _retrievalMenuItem.Click -= _retrievalMenuItem_Click;

            _timeline.SetupClicked -= _timeline_SetupClicked;
            _timeline.SpanChanged -= _timeline_SpanChanged;
            _timeline.PlaybackSpeedChanged -= _timeline_PlaybackSpeedChanged;
            _timeline.SelectionStateChanged -= _timeline_SelectionStateChanged;
            _timeline.SelectionTimesChanged -= _timeline_SelectionTimesChanged;

            // Passing true removes the handler whatever the logon state.
            UpdateDrarivelRegisteredTimelineSequenceSourcesChangedEventListener(true);

            _smartClientTimelineHelper.Close();

            ClearEventHandlersFromLastViews();
        }

        /// <summary>
        /// Wrapper control to place in the UI. It must sit inside a Window for auto-hide to work,
        /// because UpdateAppearance measures the cursor against that window.
        /// </summary>
        internal MainTimelineControl WpfControl
        {
            get
            {
                return _mainTimelineControl;
            }
        }

        private void _timeline_SetupClicked(object sender, EventArgs e)
        {
            // Opens the settings dialog modally on the Timeline option group.
            var setupDialog = new SettingsDialog(_workroom.WindowManager.ControllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup.Timeline);
            setupDialog.ShowDialog();
        }

        private void _timeline_SpanChanged(object sender, TimeSpanEventArgs e)
        {
            // While offline, span and speed changes made on the control stay local and are not
            // written to the shared TimelineState.
            if (!_controllerManager.ApplicationController.IsOffline)
            {
                _workroom.TimelineState.Span = e.TimeSpan;
            }
        }

        private void _timeline_PlaybackSpeedChanged(object sender, PlaybackSpeedEventArgs e)
        {
            if (!_controllerManager.ApplicationController.IsOffline)
            {
                _workroom.TimelineState.PlaybackSpeed = e.PlaybackSpeed;
            }
        }

        /// <summary>
        /// Keeps at most one subscription to registered sequence-source changes. It needs
        /// EnvironmentManager and a sources manager on the SCClientControl instance; if either is
        /// missing, nothing happens. When logged on and not forced, the handler ends up attached;
        /// in all other cases it ends up removed.
        /// </summary>
        private void UpdateDrarivelRegisteredTimelineSequenceSourcesChangedEventListener(bool forceUnregister = false)
        {
            // The as cast yields null when ClientControl.Instance is another type, and the
            // null-conditional check below then skips all work.
            SCClientControl smartClientControl = ClientControl.Instance as SCClientControl;
            if (EnvironmentManager.Instance != null)
            {
                if (smartClientControl?.RegisteredTimelineSequenceSourcesManager != null)
                {
                    if (!forceUnregister && EnvironmentManager.Instance.ApplicationLoggedOn)
                    {
                        // unregistering first if we have been registered already to avoid event being called twice
                        smartClientControl.RegisteredTimelineSequenceSourcesManager.RegisteredTimelineSequenceSourcesChanged -= RegisteredTimelineSequenceSourcesManager_RegisteredTimelineSequenceSourcesChanged;
                        smartClientControl.RegisteredTimelineSequenceSourcesManager.RegisteredTimelineSequenceSourcesChanged += RegisteredTimelineSequenceSourcesManager_RegisteredTimelineSequenceSourcesChanged;
                    }
                    else
                    {
                        smartClientControl.RegisteredTimelineSequenceSourcesManager.RegisteredTimelineSequenceSourcesChanged -= RegisteredTimelineSequenceSourcesManager_RegisteredTimelineSequenceSourcesChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Only a workroom becoming selected rebuilds the rows; deselection leaves them as they
        /// are.
        /// </summary>
        private void Workroom_SelectionChanged(object sender, WorkroomSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                UpdateTimelineCameras();            
            }
        }

        /// <summary>
        /// Hooks or unhooks a child workroom as it is linked or unlinked, including this same
        /// handler, so grandchildren linked later are tracked too. The auto-hide span is recomputed
        /// because the child's view can change whether a SmartWall view is present.
        /// </summary>
        private void Workroom_LinkedWorkroomChildrenChanged(object sender, WorkroomChildrenChangedEventArgs e)
        {
            if (e.IsAdded)
            {
                e.ChildWorkroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
                e.ChildWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
                e.ChildWorkroom.LinkedWorkroomChildrenChanged += Workroom_LinkedWorkroomChildrenChanged;
            }
            else
            {
                e.ChildWorkroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                e.ChildWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
                e.ChildWorkroom.LinkedWorkroomChildrenChanged -= Workroom_LinkedWorkroomChildrenChanged;
            }
            UpdateAutoHideTimer();
            UpdateTimelineCameras();
        }

        /// <summary>
        /// Rebuilds only when the newly selected window shows this workroom or one below it.
        /// Selections in unrelated windows are ignored.
        /// </summary>
        private void MultiWindowController_SelectedWindowChangedEvent(object sender, SelectedWindowChangedEventArgs e)
        {
            if (e.SelectedWindowManager.WorkroomController.SelectedWorkroom == _workroom ||
                _workroom.IsAncestorTo(e.SelectedWindowManager.WorkroomController.SelectedWorkroom))
            {
                UpdateTimelineCameras();
            }
        }

        /// <summary>
        /// Workspace mode and state changes matter because UpdateTimelineCameras shows devices only
        /// in playback.
        /// </summary>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateTimelineCameras();
        }
        
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateTimelineCameras();
        }
        
        /// <summary>
        /// A new view can change both the device list and whether a SmartWall view is shown, so
        /// both the auto-hide span and the rows are refreshed.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, Controllers.ViewSelection.SelectedViewChangedEventArgs e)
        {
            UpdateAutoHideTimer();
            UpdateTimelineCameras();
        }

        /// <summary>
        /// A different selected view item changes which item feeds the upper row.
        /// </summary>
        private void ViewSelector_SelectedViewItemChanged(object sender, Controllers.ViewSelection.SelectedViewItemChangedEventArgs e)
        {
            UpdateTimelineCameras();
        }

        /// <summary>
        /// Hooked only on the views found by the last rebuild. Adding or removing an item in them
        /// rebuilds the rows.
        /// </summary>
        private void ViewItems_AddItem(object sender, Data.Configuration.ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            UpdateTimelineCameras();
        }

        private void ViewItems_RemoveItem(object sender, Data.Configuration.ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            UpdateTimelineCameras();
        }

        private void ApplicationController_ViewGroupModifiedEvent(object sender, Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateTimelineCameras();
        }

        /// <summary>
        /// Camera, browse-mode and embedded-camera changes on tracked items each trigger a full
        /// rebuild rather than a targeted update.
        /// </summary>
        private void cameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            UpdateTimelineCameras();
        }

        private void cameraContentHolder_AsyncBrowseModeChangedEvent(object sender, EventArgs e)
        {
            UpdateTimelineCameras();
        }

        private void embeddedCameraViewItem_EmbeddedCameraIdChanged(object sender, EventArgs e)
        {
            UpdateTimelineCameras();
        }

        /// <summary>
        /// Model-to-control direction: these handlers copy TimelineState changes onto the control.
        /// </summary>
        private void TimelineSelection_ModeChangeEvent(object sender, TimelineSelectionModeChangeEventArgs e)
        {
            UpdateTimelineSelectionMode(e.TimelineSelectionMode);
        }

        private void TimelineSelection_IntervalChangedEvent(object sender, TimelineSelectionIntervalChangeEventArgs e)
        {
            UpdateTimelineSelectionInterval(e.Interval);
        }

        /// <summary>
        /// Default selection times are applied only when selection mode is off; see
        /// ApplyDefaultIntervalSelectionInterval.
        /// </summary>
        private void TimelineSelection_ApplyDefaultIntervalEvent(object sender, EventArgs e)
        {
            ApplyDefaultIntervalSelectionInterval();
        }

        private void TimelineSelection_PlaybackSpeedChangedEvent(object sender, TimelinePlaybackSpeedChangedEventArgs e)
        {
            _timeline.PlaybackSpeed = e.PlaybackSpeed;
        }

        private void TimelineSelection_SpanChangedEvent(object sender, TimelineSpanChangedEventArgs e)
        {
            _timeline.Span = e.Span;
        }

        /// <summary>
        /// After a full options load, both the export entries and the auto-hide span are read
        /// again.
        /// </summary>
        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateExportMenuItems();
            UpdateAutoHideTimer();
        }

        /// <summary>
        /// Only the options this class reads cause work: the exports mode for the menu entries, and
        /// either hide interval for auto-hide.
        /// </summary>
        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.ExportsMode))
            {
                UpdateExportMenuItems();
            }

            if (e.HasOptionChanged(OptionId.TimelineHideForNormalViewsInterval) ||
                e.HasOptionChanged(OptionId.TimelineHideForSmartWallViewsInterval))
            {
                UpdateAutoHideTimer();
            }
        }

        /// <summary>
        /// Uses the SmartWall hide interval when any workroom in the hierarchy shows a SmartWall
        /// view, and the normal-view interval otherwise. It maps the option value to a span and
        /// runs the timer only for a non-zero span. Example: a SmartWall view with the option at
        /// _20Seconds gives 20 s and starts the ticks. When auto-hide is off, the appearance is
        /// forced back to Normal so a hidden timeline reappears.
        /// </summary>
        private void UpdateAutoHideTimer()
        {
            // Reset first, so a missing option and the Disabled value both end as off.
            _autoHideTimeSpan = TimeSpan.Zero;

            EnumOption enumOption;
            if (HasViewType(View.ViewTypes.SmartWall))
            {
                enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.TimelineHideForSmartWallViewsInterval) as EnumOption;
                if(enumOption!=null)
                {
                    switch ((VideoOS.Common.SharedComponent.Options.OptionTimelineHideForSmartWallViewsInterval)enumOption.Value)
                    {
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForSmartWallViewsInterval.Disabled:
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForSmartWallViewsInterval._5Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(5);
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForSmartWallViewsInterval._10Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(10);
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForSmartWallViewsInterval._20Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(20);
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForSmartWallViewsInterval._30Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(30);
                            break;
                        default:
                            // An option value outside the listed cases throws rather than quietly
                            // disabling auto-hide.
                            throw new ArgumentOutOfRangeException(enumOption.Value.ToString());
                    }
                }
            }
            else
            {
                enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.TimelineHideForNormalViewsInterval) as EnumOption;

                if (enumOption != null)
                {
                    switch ((VideoOS.Common.SharedComponent.Options.OptionTimelineHideForNormalViewsInterval)enumOption.Value)
                    {
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForNormalViewsInterval.Disabled:
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForNormalViewsInterval._5Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(5);
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForNormalViewsInterval._10Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(10);
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForNormalViewsInterval._20Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(20);
                            break;
                        case VideoOS.Common.SharedComponent.Options.OptionTimelineHideForNormalViewsInterval._30Seconds:
                            _autoHideTimeSpan = TimeSpan.FromSeconds(30);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(enumOption.Value.ToString());
                    }
                }
            }

            // Setting IsEnabled to true starts the DispatcherTimer, and false stops it, so no
            // separate Start call is needed.
            if (_autoHideTimeSpan != TimeSpan.Zero)
            {
                _autoHideTimer.IsEnabled = true;
            }
            else
            {
                _autoHideTimer.IsEnabled = false;
                // Live or playback is taken from the workspace at this moment.
                Appearance = _workroom.WorkSpaceController.IsLive ? Appearances.NormalLive : Appearances.NormalPlayback;
            }
        }

        /// <summary>
        /// Every hooked mouse event counts as a possible activity; UpdateAppearance then checks
        /// whether the cursor is actually over the host window.
        /// </summary>
        private void GlobalMouseHook_MouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            UpdateAppearance(true);
        }

        /// <summary>
        /// Timer ticks only measure idle time; they never refresh the last-move time.
        /// </summary>
        private void _autoHideTimer_Tick(object sender, EventArgs e)
        {
            UpdateAppearance(false);
        }

        /// <summary>
        /// Chooses between Normal and Hidden from the time since the cursor was last over the host
        /// window. Example with a 10 s span: a move over the window at t records t; ticks up to
        /// t+10 s keep Normal; the first tick after that switches to Hidden; the next mouse event
        /// over the window restores Normal. Mouse events outside the window do not reset the clock.
        /// </summary>
        private void UpdateAppearance(bool mouseMoved)
        {
            if (_autoHideTimeSpan == TimeSpan.Zero)
            {
                return;
            }

            if (_window == null)
            {
                // The host window is looked up lazily and cached. Before the control is attached
                // to a window nothing can be measured, so the call does nothing.
                _window = Window.GetWindow(_mainTimelineControl);
                if (_window == null)
                {
                    return;
                }
            }

            // While a button is held in the active window, for example during a drag, the current
            // appearance is kept and the clock is not updated.
            if ((System.Windows.Forms.Control.MouseButtons != System.Windows.Forms.MouseButtons.None) && _window.IsActive)
            {
                return;
            }

            var appearance = _workroom.WorkSpaceController.IsLive ? Appearances.NormalLive : Appearances.NormalPlayback;

            if (mouseMoved)
            {
                Point screenPos = MouseUtilities.GetMouseScreenPosition();
                var windowRectangle = _window.UnscaledScreenBounds();
                // The whole window's bounds count, so moving over any part of the window, not just
                // the timeline, keeps it visible.
                if (windowRectangle.Contains(screenPos))
                {
                    _lastMouseMoveOverWindowTime = DateTime.Now;
                }
            }

            // The comparison is strictly greater, so at exactly the span the timeline stays
            // visible. With the initial MinValue the difference is very large, so the first tick
            // hides it.
            if (DateTime.Now - _lastMouseMoveOverWindowTime > _autoHideTimeSpan)
            {
                appearance = _workroom.WorkSpaceController.IsLive ? Appearances.HiddenLive : Appearances.HiddenPlayback;
            }

            // The setter acts, and raises AppearanceChanged, only when the value differs.
            Appearance = appearance;
        }

        /// <summary>
        /// Enabled and visible follow the same flag, so with exports off both entries are collapsed
        /// rather than greyed out. ApplicationController_IncludeViewItemToggledEvent later narrows
        /// only the add-to-export entry's IsEnabled.
        /// </summary>
        private void UpdateExportMenuItems()
        {
            var showExportButtons = _controllerManager.ApplicationController.ExportManager.IsExportOptionEnabled;
            _exportMenuItem.IsEnabled = showExportButtons;
            _addToExportMenuItem.IsEnabled = showExportButtons;
            _exportMenuItem.Visibility = showExportButtons ? Visibility.Visible : Visibility.Collapsed;
            _addToExportMenuItem.Visibility = showExportButtons ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Only the two known modes are mapped; any other value leaves the control's selection
        /// state unchanged.
        /// </summary>
        private void UpdateTimelineSelectionMode(TimelineSelectionModeType timelineSelectionMode)
        {
            switch (timelineSelectionMode)
            {
                case TimelineSelectionModeType.TimelineSelectionModeEnabled:
                    _timeline.SelectionState = SelectionState.Enabled;
                    break;
                case TimelineSelectionModeType.TimelineSelectionModeDisabled:
                    _timeline.SelectionState = SelectionState.Disabled;
                    break;
                default:
                    break;
            }
        }

        private void ApplyDefaultIntervalSelectionInterval()
        {
            // in case of selection mode on we don't apply it because we already have some default values
            if (_workroom.TimelineState.Mode != TimelineSelectionModeType.TimelineSelectionModeEnabled)
            {
                _timeline.SetDefaultSelectionTimes();
            }
        }

        private void UpdateTimelineSelectionInterval(VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval timeInterval)
        {
            // if selection mode is on then we skip this update since this means we have received the new timeline selection interval values from the timeline because of user action
            if (_workroom.TimelineState.Mode != TimelineSelectionModeType.TimelineSelectionModeEnabled)
            {
                _timeline.SelectionFromTime = timeInterval.BeginTime;
                _timeline.SelectionToTime = timeInterval.EndTime;
            }
        }

        /// <summary>
        /// Writes the control's selection state to TimelineState. Any state other than Enabled is
        /// stored as Disabled.
        /// </summary>
        private void _timeline_SelectionStateChanged(object sender, EventArgs e)
        {
            if (_controllerManager != null && _controllerManager.ApplicationController != null)
            {
                if (_timeline.SelectionState == SelectionState.Enabled)
                {
                    _workroom.TimelineState.Mode = TimelineSelectionModeType.TimelineSelectionModeEnabled;
                }
                else
                {
                    _workroom.TimelineState.Mode = TimelineSelectionModeType.TimelineSelectionModeDisabled;
                    // when timeline is in not selected mode, any playback range is cleared
                    _workroom.BrowseController.ClearPlaybackLoopInterval();
                }
            }
        }

        /// <summary>
        /// Every change of either boundary replaces the whole interval in TimelineState. If
        /// TimelineState raises IntervalChangedEvent in response, UpdateTimelineSelectionInterval
        /// ignores it while selection mode is enabled.
        /// </summary>
        private void _timeline_SelectionTimesChanged(object sender, EventArgs e)
        {
            _workroom.TimelineState.Interval = new VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
        }

        /// <summary>
        /// Handles the Click event of the _exportMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void _exportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Adds this workroom's selected view items to the export, then opens the export
            // workspace unless every result is a permission denial. Example: three results with
            // two denied still navigate, while three denied stay put. An empty result list also
            // navigates.
            IEnumerable<AddToExportResult> results = _controllerManager.ApplicationController.ExportManager
                .AddSelectedViewItemsToExport(_workroom, true);

            ExportResultsNotificationHelper.HandlePermissionDeniedResults(results, _controllerManager);

            if (results.Any())
            {
                if (results.All(result => result.Status == AddToExportStatus.PermissionDenied))
                {
                    return;
                }
            }

            _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace();
        }

        private void _addToExportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Performs the same add as the export entry but does not navigate. Success and
            // already-added notifications are shown, and NavigateToExportWorkSpace is passed to
            // them as a delegate instead of being called here.
            IEnumerable<AddToExportResult> results = _controllerManager.ApplicationController.ExportManager
                .AddSelectedViewItemsToExport(_workroom, true);

            ExportResultsNotificationHelper.ShowSuccessToasts(results, _controllerManager, null, _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace, null);
            ExportResultsNotificationHelper.ShowAlreadyAddedToasts(results, _controllerManager, null, _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace, null);
            ExportResultsNotificationHelper.HandlePermissionDeniedResults(results, _controllerManager);

        }

        private void _retrievalMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The retrieval dialog is opened by invoking the action type through ActionsManager;
            // no selection times are passed from here.
            ActionsManager.Invoke(typeof(ShowRetrievalDialogViewItemBasedAction));
        }

        /// <summary>
        /// Enables the add-to-export entry only when exports are enabled and at least one view item
        /// in the hierarchy is marked Included. A missing ExportManager counts as exports disabled.
        /// </summary>
        private void ApplicationController_IncludeViewItemToggledEvent(object sender, EventArgs e)
        {
            var exportEnabled = _controllerManager.ApplicationController.ExportManager?.IsExportOptionEnabled ?? false;
            _addToExportMenuItem.IsEnabled = HasIncludedViewItems(_workroom) & exportEnabled;
        }

        /// <summary>
        /// Invalidates cached timeline sequences for changed devices this timeline shows. The
        /// lookup map is built from the tracked main-window camera content holders and from the
        /// embedded camera items resolved through the server configuration. A changed ID found
        /// there is invalidated together with any of its related devices that also changed. An ID
        /// not in the map is invalidated only when the helper holds a DRARIVEL sequence source for
        /// it.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, SystemInformationChangeEventArgs e)
        {
            var idsToInvalidate = new HashSet<Guid>();

            // build look up dictionary for config
            var mapDeviceIdToDeviceConfig = new Dictionary<Guid, Shared.ServerAPI.Camera>();
            foreach (var cameraItem in _currentCameraContentHolders)
            {
                if (cameraItem != null)
                {
                    // A device ID that appears in several view items is added once; the first one
                    // seen is kept.
                    if (cameraItem.CameraDevice != null &&
                        !mapDeviceIdToDeviceConfig.ContainsKey(cameraItem.CameraDevice.DeviceId))
                    {
                        mapDeviceIdToDeviceConfig.Add(cameraItem.CameraDevice.DeviceId, cameraItem.CameraDevice);
                    }
                }
            }

            // build look up dictionary for config
            foreach (var embeddedCameraItem in _currentEmbeddedCameraViewItems)
            {
                // Empty IDs are skipped, and IDs the server configuration does not return add
                // nothing.
                if (embeddedCameraItem != null && embeddedCameraItem.EmbeddedCameraId != Guid.Empty)
                {
                    var embeddedCamera =
                        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(
                            embeddedCameraItem.EmbeddedCameraId);
                    if (embeddedCamera != null)
                    {
                        if (!mapDeviceIdToDeviceConfig.ContainsKey(embeddedCamera.DeviceId))
                        {
                            mapDeviceIdToDeviceConfig.Add(embeddedCamera.DeviceId, embeddedCamera);
                        }
                    }
                }
            }

            if (e.ChangedIds.Any())
            {
                // Example: the changed IDs are {A, B}, A is shown, and A lists B as related; both
                // A and B are invalidated even if B is not shown. If B had not changed, it would
                // be left alone.
                var changedDevices = new HashSet<Guid>(e.ChangedIds);

                foreach (Guid id in changedDevices)
                {
                    if (mapDeviceIdToDeviceConfig.TryGetValue(id, out var cameraDevice))
                    {
                        idsToInvalidate.Add(id);

                        foreach (var relatedDevice in cameraDevice.RelatedDevices)
                        {
                            if (changedDevices.Contains(relatedDevice.DeviceId))
                            {
                                idsToInvalidate.Add(relatedDevice.DeviceId);
                            }
                        }
                    }
                    else
                    {
                        if (_smartClientTimelineHelper.ContainsDrarivelSequenceSource(id))
                        {
                            idsToInvalidate.Add(id);
                        }
                    }
                }
            }

            // The full MinValue to MaxValue range is invalidated for those IDs, and then the rows
            // are rebuilt. When no ID matched, neither step happens.
            if (idsToInvalidate.Count > 0)
            {
                _timeline.InvalidateSequences(idsToInvalidate.AsEnumerable(), DateTime.MinValue, DateTime.MaxValue);
                UpdateTimelineCameras();
            }
        }

        /// <summary>
        /// Runs on both logon and logoff; passing false lets the logon state decide between
        /// subscribing and removing.
        /// </summary>
        private void ApplicationController_DrarivelSmartClientLoggedOnOffEvent(object sender, EventArgs e)
        {
            UpdateDrarivelRegisteredTimelineSequenceSourcesChangedEventListener(false);
        }

        /// <summary>
        /// Routes the rebuild through the application's Dispatcher, so it runs there whichever
        /// thread raised the change.
        /// </summary>
        private void RegisteredTimelineSequenceSourcesManager_RegisteredTimelineSequenceSourcesChanged(object sender, EventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(() =>
            {
                UpdateTimelineCameras();
            });
        }

        /// <summary>
        /// Recurses over the linked children that exist now. The same handlers are attached at
        /// every level, so a selection change anywhere in the tree rebuilds the rows.
        /// </summary>
        private void SubscribeRecursiveWorkroomEvents(IWorkroom workroom)
        {
            workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
            foreach (var linkedWorkroom in workroom.LinkedWorkroomChildren)
            {
                SubscribeRecursiveWorkroomEvents(linkedWorkroom);
            }
        }

        private void UnsubscribeRecursiveWorkroomEvents(IWorkroom workroom)
        {
            workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
            workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
            foreach (var linkedWorkroom in workroom.LinkedWorkroomChildren)
            {
                UnsubscribeRecursiveWorkroomEvents(linkedWorkroom);
            }
        }

        /// <summary>
        /// Works depth-first. It returns true at the first view item whose content holder for that
        /// workroom is Included, and otherwise asks each linked child; a workroom with no selected
        /// view or no items falls through to its children.
        /// </summary>
        private static bool HasIncludedViewItems([NotNull] IWorkroom workroom)
        {
            var view = workroom.ViewSelector.SelectedView;
            if (view != null)
            {
                var viewItems = view.ViewItems;
                if (viewItems != null)
                {
                    foreach (ViewItemBase viewItemBase in viewItems)
                    {
                        var contentHolder = viewItemBase?.GetContentHolder(workroom);
                        if (contentHolder?.Included == true)
                        {
                            return true;
                        }
                    }
                }
            }

            return workroom.LinkedWorkroomChildren.Any(linkedWorkroom => HasIncludedViewItems(linkedWorkroom));
        }

        /// <summary>
        /// Rebuilds the device and sequence-source lists for the two timeline rows and hooks change
        /// events again. The lower row gets every listed camera, embedded camera, platform sequence
        /// source and audio device; the upper row gets only the first selected view item found in
        /// the hierarchy. Outside playback, or when not logged in, all lists stay empty and are
        /// still passed to SetDevices.
        /// </summary>
        private void UpdateTimelineCameras(bool drawUpperDevice = true)
        {
            var upperDevices = new List<Guid>();
            var lowerDevices = new List<Guid>();
            var upperSequenceSources = new List<TimelineSequenceSource>();
            var lowerSequenceSources = new List<TimelineSequenceSource>();
            var upperLabel = string.Empty;
            bool? inspectArrowUpper = null;

            // Detaches first: this method hooks every item it finds, so without this step each
            // rebuild would add another handler to the same objects.
            ClearEventHandlersFromLastViews();

            if (_controllerManager.ApplicationController.LoggedIn &&
                _workroom.WorkSpaceController.IsPlayback)
            {
                // Only workrooms with a selected view take part, and the list order decides which
                // selected item wins below.
                var allWorkrooms = _workroom
                                   .FindAllWorkroomsInHierarchy()
                                   .Where(x => x.ViewSelector.SelectedView != null)
                                   .ToList();

                // Try to find first workroom where any of the view is maximized
                ViewItemBase firstMaximizedItem = null;
                // The first workroom, in hierarchy order, that has a selected view item supplies
                // the upper-row item. If none has one, the upper row stays empty.
                foreach (var sub in allWorkrooms)
                {
                    if (sub.ViewSelector.SelectedViewItem != null)
                    {
                        firstMaximizedItem = sub.ViewSelector.SelectedViewItem;
                        break;
                    }
                }

                // Display timeline based on view item that are seen on workspace
                foreach (var sub in allWorkrooms)
                {
                    var view = sub.ViewSelector.SelectedView;
                    // Each view is recorded so that its AddItem and RemoveItem handlers can be
                    // removed on the next rebuild.
                    _currentViews.Add(view);
                    // Register to changes in the currently selected view items to update timeline accordingly.
                    view.ViewItems.AddItem += ViewItems_AddItem;
                    view.ViewItems.RemoveItem += ViewItems_RemoveItem;

                    foreach (var viewItemBase in view.ViewItems)
                    {
                        // Camera items count only when their ShowInTimeLine flag is set; otherwise
                        // they contribute nothing and are not tracked.
                        if (viewItemBase is CameraViewItem cameraViewItemBase)
                        {
                            // Check if 'Show in timeline' is enabled.
                            if ((cameraViewItemBase.Options & CameraViewItem.ViewItemOptions.ShowInTimeLine) ==
                                CameraViewItem.ViewItemOptions.ShowInTimeLine)
                            {
                                // The main-window holder is tracked for async browse mode changes.
                                // When it is absent, the workroom-specific holder is used only to
                                // reach the image viewer, without tracking.
                                var cameraContentHolder = cameraViewItemBase.GetMainWindowContentHolder() as CameraContentHolder;

                                _currentCameraViewItems.Add(cameraViewItemBase);
                                cameraViewItemBase.CameraIdChangedEvent += cameraViewItem_CameraIdChangedEvent;

                                IImageViewer imageViewer = null;

                                // main window or standard view item
                                if (cameraContentHolder != null)
                                {
                                    _currentCameraContentHolders.Add(cameraContentHolder);
                                    cameraContentHolder.AsyncBrowseModeChangedEvent +=
                                        cameraContentHolder_AsyncBrowseModeChangedEvent;
                                    imageViewer = cameraContentHolder.ImageViewer;
                                }
                                else
                                {
                                    var workroomContentHolder = cameraViewItemBase.GetContentHolder(sub) as CameraContentHolder;
                                    if (workroomContentHolder != null)
                                    {
                                        imageViewer = workroomContentHolder.ImageViewer;
                                    }
                                }

                                IEnumerable<TimelineSequenceSource> timelineSource = Enumerable.Empty<TimelineSequenceSource>();
                                if (imageViewer != null)
                                {
                                    // Gets the sources registered for that image viewer. With no
                                    // viewer, the camera adds no sources, but its camera ID is
                                    // still listed.
                                    timelineSource = ((SCClientControl)ClientControl.Instance).RegisteredTimelineSequenceSourcesManager.GetRegisteredTimelineSequenceSources(imageViewer);
                                }
                                lowerSequenceSources.AddRange(timelineSource);

                                lowerDevices.Add(cameraViewItemBase.CameraId);
                                // The view item must be maximized to be candidate to be picked up by upper timeline
                                if (drawUpperDevice && cameraViewItemBase == firstMaximizedItem)
                                {
                                    upperDevices.Add(cameraViewItemBase.CameraId);
                                    upperSequenceSources.AddRange(timelineSource);
                                    upperLabel = cameraViewItemBase.CurrentCameraDisplayName;

                                    // Async browse mode on the upper camera sets inspectArrowUpper
                                    // to false. Otherwise the flag stays null unless a
                                    // TransactViewItem sets it to true.
                                    if (cameraContentHolder != null && cameraContentHolder.AsyncBrowseMode)
                                    {
                                        inspectArrowUpper = false;
                                    }
                                }
                            }
                        }
                        else if (viewItemBase is IEmbeddedCameraViewItem)
                        {
                            // Embedded camera items are always tracked and listed, with no
                            // ShowInTimeLine check.
                            var embeddedCameraViewItemBase = (IEmbeddedCameraViewItem)viewItemBase;

                            _currentEmbeddedCameraViewItems.Add(embeddedCameraViewItemBase);
                            embeddedCameraViewItemBase.EmbeddedCameraIdChanged +=
                                embeddedCameraViewItem_EmbeddedCameraIdChanged;

                            lowerDevices.Add(embeddedCameraViewItemBase.EmbeddedCameraId);

                            if (drawUpperDevice)
                            {
                                if (embeddedCameraViewItemBase == firstMaximizedItem)
                                {
                                    upperDevices.Add(embeddedCameraViewItemBase.EmbeddedCameraId);
                                    // The upper label comes from the server configuration name, or
                                    // is empty when the camera is unknown. A PlatformViewItem with
                                    // sources overwrites it below with its manager's DisplayName.
                                    string upperLabelLocal = string.Empty;
                                    var upperCamera =
                                        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration
                                            .GetCamera(embeddedCameraViewItemBase.EmbeddedCameraId);
                                    if (upperCamera != null)
                                    {
                                        upperLabelLocal = upperCamera.Name;
                                    }
                                    upperLabel = upperLabelLocal;
                                }
                            }

                            // Platform plugin items can add their own sequence sources in addition
                            // to the embedded camera ID.
                            if (viewItemBase is PlatformViewItem platformViewItem &&
                                platformViewItem.PlatformPluginViewItemManager != null &&
                                platformViewItem.PlatformPluginViewItemManager.TimelineSequenceSources != null)
                            {
                                lowerSequenceSources.AddRange(
                                    platformViewItem.PlatformPluginViewItemManager.TimelineSequenceSources);
                                if (drawUpperDevice)
                                {
                                    if (platformViewItem == firstMaximizedItem)
                                    {
                                        upperSequenceSources.AddRange(platformViewItem.PlatformPluginViewItemManager.TimelineSequenceSources);
                                        upperLabel = platformViewItem.PlatformPluginViewItemManager.DisplayName;
                                    }
                                }

                            }
                        }
                        else if (viewItemBase is AudioViewItem)
                        {
                            // Audio items add their device ID but no sequence sources, and they
                            // are not tracked for changes.
                            var audioViewItemBase = (AudioViewItem)viewItemBase;

                            lowerDevices.Add(audioViewItemBase.DeviceId);
                            if (drawUpperDevice && audioViewItemBase == firstMaximizedItem)
                            {
                                upperDevices.Add(audioViewItemBase.DeviceId);
                                upperLabel = audioViewItemBase.DisplayName;
                            }
                        }
                        else if (viewItemBase == firstMaximizedItem && viewItemBase.GetType().Name.Equals("TransactViewItem", StringComparison.Ordinal))
                        {
                            // The item is matched by exact type name. It sets the arrow flag to
                            // true only when it is the selected item, and it adds no device.
                            inspectArrowUpper = true;
                        }

                    }
                }
            }

            // Removes duplicates; for example, the same camera in two view items gives one
            // lower-row entry. The upper lists are passed as built.
            lowerDevices = new List<Guid>(lowerDevices.Distinct());

            // The lower row's label is the fixed all-cameras text, and drawUpperDevice is passed
            // through as well.
            _smartClientTimelineHelper.SetDevices(upperDevices, lowerDevices, upperSequenceSources, lowerSequenceSources, upperLabel, resources.Strings.AllCamerasTimelineLabel, inspectArrowUpper, drawUpperDevice);
        }

        /// <summary>
        /// Returns true when the root's selected view, or any view selected in the hierarchy, has
        /// the given type. Used to choose between the SmartWall and normal hide intervals.
        /// </summary>
        private bool HasViewType(View.ViewTypes viewType)
        {
            if (_workroom.ViewSelector.SelectedView != null)
            {
                if (_workroom.ViewSelector.SelectedView.ViewType == viewType)
                {
                    return true;
                }
            }

            foreach (var wg in _workroom.FindAllWorkroomsInHierarchy())
            {
                if (wg.ViewSelector.SelectedView != null && wg.ViewSelector.SelectedView.ViewType == viewType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Detaches every handler added by the last UpdateTimelineCameras run and empties the four
        /// tracking lists, so the next run starts with none of its own subscriptions.
        /// </summary>
        private void ClearEventHandlersFromLastViews()
        {
            foreach (var cameraItem in _currentCameraViewItems)
            {
                cameraItem.CameraIdChangedEvent -= cameraViewItem_CameraIdChangedEvent;
            }
            _currentCameraViewItems.Clear();

            foreach (var cameraItem in _currentCameraContentHolders)
            {
                cameraItem.AsyncBrowseModeChangedEvent -= cameraContentHolder_AsyncBrowseModeChangedEvent;
            }
            _currentCameraContentHolders.Clear();
            
            foreach (var embeddedCameraItem in _currentEmbeddedCameraViewItems)
            {
                embeddedCameraItem.EmbeddedCameraIdChanged -= embeddedCameraViewItem_EmbeddedCameraIdChanged;
            }
            _currentEmbeddedCameraViewItems.Clear();

            // Remove event registration from last view list.
            foreach (var lastView in _currentViews)
            {
                lastView.ViewItems.AddItem -= ViewItems_AddItem;
                lastView.ViewItems.RemoveItem -= ViewItems_RemoveItem;
            }
            _currentViews.Clear();
        }

        /// <summary>
        /// Auto-hide states of the timeline. The Live or Playback suffix follows the workspace's
        /// IsLive flag at the moment the state is chosen.
        /// </summary>
        public enum Appearances
        {
            Undefined,
            NormalLive,
            NormalPlayback,
            CollapsedLive,
            CollapsedPlayback,
            HiddenLive,
            HiddenPlayback,
        }

        /// <summary>
        /// Raised after each actual change of Appearance, never when the same value is assigned
        /// again.
        /// </summary>
        public event EventHandler AppearanceChanged;

        /// <summary>
        /// Changing the value applies it to the control. Normal shows the controls, legend and
        /// timeline; HiddenPlayback keeps the timeline visible with controls and legend hidden;
        /// HiddenLive sets the timeline to Hidden, which in WPF keeps its layout space. Undefined
        /// is rejected.
        /// </summary>
        public Appearances Appearance
        {
            get
            {
                return _appearance;
            }

            private set
            {
                // Equal values return early, so UpdateAppearance can assign on every tick without
                // touching the control.
                if (_appearance != value)
                {
                    _appearance = value;

                    switch (_appearance)
                    {
                        case Appearances.NormalLive:
                        case Appearances.NormalPlayback:
                            _timeline.ShowControlsAreaUpper = true;
                            _timeline.ShowControlsAreaLower = true;
                            _timeline.ShowLegend = true;
                            _timeline.Visibility = Visibility.Visible;
                            break;
                        case Appearances.CollapsedLive:
                        case Appearances.CollapsedPlayback:
                            throw new NotImplementedException();
                        case Appearances.HiddenLive:
                            _timeline.Visibility = Visibility.Hidden;
                            break;
                        case Appearances.HiddenPlayback:
                            _timeline.ShowControlsAreaUpper = false;
                            _timeline.ShowControlsAreaLower = false;
                            _timeline.ShowLegend = false;
                            _timeline.Visibility = Visibility.Visible;
                            break;
                        case Appearances.Undefined:
                        default:
                            throw new ArgumentOutOfRangeException(nameof(Appearance));
                    }

                    AppearanceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Starts as Undefined, so the first valid assignment always differs from it and is
        /// applied.
        /// </summary>
        private Appearances _appearance = Appearances.Undefined;
    }
}
