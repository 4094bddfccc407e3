/*
 * Keeps a WPF Timeline control and a browse controller in step in both directions, and fills the
 * timeline's upper and lower rows with sequence sources built from the devices and drarivel
 * sources it is given. Init must run first. It stores the timeline, workroom and browse
 * controller, reaches the window, controller and application managers through the workroom,
 * subscribes to timeline, browse, option, time zone, bookmark and recording events, and pushes the
 * current browse time, zone and playback mode into the timeline. User actions on the timeline
 * (time changes, navigation buttons, play and stop, speed, selection) go to the browse controller,
 * and browse-side changes are written back to the timeline. UpdateTimelineState is the shared
 * rebuild step that option changes, time zone changes, SetDevices and the all-cameras feature mode
 * all lead into. Hovering a bookmark or drarivel marker opens at most one preview window at a
 * time, and Close detaches every handler that Init attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.TimelineControl;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.Common.RecordingPreview;
using VideoOS.RemoteClient.Data.TimelineControl;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.WPF.Utils.TimePicker;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using TimelineSequenceSource = VideoOS.Platform.Client.TimelineSequenceSource;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    using Timeline = VideoOS.UI.Common.WPF.Timeline.Timeline;

    /// <summary>
    /// Instances start empty and are only usable after Init; calling Init again without Close would
    /// attach every event handler a second time.
    /// </summary>
    public class SmartClientTimelineHelper
    {
        /// <summary>
        /// Used only for debug traces of playback actions that start on the timeline, each tagged
        /// with the window id.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        /// <summary>
        /// Starts as an empty list so the rebuild that runs during Init enumerates nothing until
        /// SetDevices supplies ids.
        /// </summary>
        private IEnumerable<Guid> _upperDeviceIds = new List<Guid>();
        /// <summary>
        /// Read only when the all-cameras timeline feature resolves to enabled; otherwise the lower
        /// row gets no device sources.
        /// </summary>
        private IEnumerable<Guid> _lowerDeviceIds = new List<Guid>();
        /// <summary>
        /// Drarivel sources for the upper row; filtered by type against the drarivel marker and
        /// data features on every rebuild.
        /// </summary>
        private IEnumerable<TimelineSequenceSource> _upperDrarivelSequenceSources = new List<TimelineSequenceSource>();
        private IEnumerable<TimelineSequenceSource> _lowerDrarivelSequenceSources = new List<TimelineSequenceSource>();
        [NotNull] private Timeline _timeline;
        /// <summary>
        /// Receives bookmark change ranges and hands them on to InvalidateBookmarkRange. Close
        /// stops it and sets it to null, which makes later bookmark events return early.
        /// </summary>
        private BookmarkInvalidationCoalescer _bookmarkInvalidation;
        [NotNull] private IWorkroom _workroom;
        [NotNull] private IBrowseController _browseController;
        [NotNull] private IWindowManager _windowManager;
        [NotNull] private IControllerManager _controllerManager;
        [NotNull] private IApplicationController _applicationController;

        /// <summary>
        /// For each feature mode, Enabled and Disabled fix the feature, and any other mode lets the
        /// matching user option decide in IsFeatureEnabled.
        /// </summary>
        private FeatureMode _motionFeatureMode;
        private FeatureMode _incomingAudioFeatureMode;
        private FeatureMode _outgoingAudioFeatureMode;
        private FeatureMode _bookmarksFeatureMode;
        private FeatureMode _allCamerasTimelineFeatureMode;
        /// <summary>
        /// Unlike the other modes, this one drives the browse controller's gap skipping through
        /// UpdateBrowseControllerState, not the timeline display.
        /// </summary>
        private FeatureMode _skipGapsFeatureMode;
        private FeatureMode _drarivelDataFeatureMode;
        private FeatureMode _drarivelMarkerFeatureMode;
        private string _upperTimelineLabel;
        private string _lowerTimelineLabel;
        /// <summary>
        /// When it has a value, that value decides whether the navigation buttons are enabled. When
        /// null, they are enabled only if the upper row ends up with at least one sequence source.
        /// </summary>
        private bool? _forceNavigationButtonsEnabledState;
        /// <summary>
        /// The single open marker preview, or null. HandleTimelineHovered opens nothing while it is
        /// set, and _markerPreviewWindow_Closed clears it.
        /// </summary>
        private IMarkerPreviewWindow _markerPreviewWindow;
        /// <summary>
        /// Decides whether previews open above or below the cursor, and also which vertical mouse
        /// move in _timeline_MouseMove counts as moving away from the preview.
        /// </summary>
        private BookmarkPreviewLocation _markerPreviewLocation;
        /// <summary>
        /// Mouse position relative to the timeline when the current preview opened; the reference
        /// point for the 5-pixel close thresholds.
        /// </summary>
        private System.Windows.Point _markerPreviewHoverPoint = new System.Windows.Point(0, 0);

        public BookmarkPreviewLocation MarkerPreviewLocation
        {
            get => _markerPreviewLocation;
            set => _markerPreviewLocation = value;
        }

        public FeatureMode AllCamerasTimelineFeatureMode
        {
            get => _allCamerasTimelineFeatureMode;
            // The timeline is rebuilt only when the value actually changes. The rebuild uses the
            // timeline and controllers, so Init must have run first.
            set
            {
                if (_allCamerasTimelineFeatureMode != value)
                {
                    _allCamerasTimelineFeatureMode = value;
                    UpdateTimelineState();
                }
            }
        }

        /// <summary>
        /// Wires the helper to one timeline and browse controller. Every subscription made here is
        /// undone by Close. The steps run in this order: subscriptions, cache and theme setup,
        /// copying the current browse state into the control, and then the first rebuild.
        /// </summary>
        public void Init(
            [NotNull] Timeline timeline,
            [NotNull] IWorkroom workroom,
            [NotNull] IBrowseController browseController,
            FeatureMode motionFeatureMode,
            FeatureMode incomingAudioFeatureMode,
            FeatureMode outgoingAudioFeatureMode,
            FeatureMode bookmarksFeatureMode,
            FeatureMode allCamerasTimelineFeatureMode,
            FeatureMode skipGapsFeatureMode,
            FeatureMode drarivelDataFeatureMode,
            FeatureMode drarivelMarkerFeatureMode)
        {
            // The three required arguments are checked before anything is stored or subscribed.
            ValidationExtensions.NullCheck(timeline, "EXT");
            ValidationExtensions.NullCheck(workroom, "EXT");
            ValidationExtensions.NullCheck(browseController, "EXT");

            _timeline = timeline;
            _workroom = workroom;
            _browseController = browseController;
            // The window, controller and application managers are all taken from the workroom, so
            // they are the ones of that workroom's window.
            _windowManager = _workroom.WindowManager;
            _controllerManager = _windowManager.ControllerManager;
            _applicationController = _controllerManager.ApplicationController;

            _motionFeatureMode = motionFeatureMode;
            _incomingAudioFeatureMode = incomingAudioFeatureMode;
            _outgoingAudioFeatureMode = outgoingAudioFeatureMode;
            _bookmarksFeatureMode = bookmarksFeatureMode;
            _allCamerasTimelineFeatureMode = allCamerasTimelineFeatureMode;
            _skipGapsFeatureMode = skipGapsFeatureMode;
            _drarivelDataFeatureMode = drarivelDataFeatureMode;
            _drarivelMarkerFeatureMode = drarivelMarkerFeatureMode;

            // Timeline to browse direction: these handlers forward the user's actions on the
            // control.
            _timeline.TimeChanged += _timeline_TimeChanged;
            _timeline.PlaybackNavigationOccurred += _timeline_PlaybackNavigationOccurred;
            _timeline.PlaybackStateChanged += _timeline_PlaybackStateChanged;
            _timeline.PlaybackSpeedChanged += _timeline_PlaybackSpeedChanged;
            _timeline.SelectionStateChanged += _timeline_SelectionStateChanged;

            // Marker hovers open previews. Mouse moves and right clicks over the timeline decide
            // when an open preview is closed.
            _timeline.UpperTimelineMarkerHovered += _timeline_UpperTimelineMarkerHovered;
            _timeline.LowerTimelineMarkerHovered += _timeline_LowerTimelineMarkerHovered;
            _timeline.MouseMove += _timeline_MouseMove;
            _timeline.MouseRightButtonDown += _timeline_MouseRightButtonDown;

            // Set Timelines timezone to be as selected in the status bar
            _applicationController.TimeZoneManager.SelectedTimeZoneChanged +=
                TimeZoneManager_SelectedTimeZoneChanged;

            // OptionsLoaded refreshes both the timeline and the browse controller state.
            // OptionChanged refreshes only the parts whose feature mode follows a changed option.
            _applicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            _applicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;

            // The coalescer is created before the bookmark event is subscribed, because the
            // handler forwards each change to it.
            _bookmarkInvalidation = new BookmarkInvalidationCoalescer(InvalidateBookmarkRange);
            _applicationController.BookmarkChangeEvent += ApplicationController_BookmarkChangeEvent;

            if (_windowManager is IMainWindowManager)
            {
                _controllerManager.ServiceChannelController.EdgeJobUpdated +=
                    ServiceChannelController_EdgeJobUpdated;
            }
            
            // Recording change messages, and edge job updates where subscribed, both end in
            // InvalidateTimeLine for the device and time range the message carries.
            _controllerManager.ServiceChannelController.RecordingsChanged +=
                ServiceChannelController_RecordingsChanged;

            // Browse to timeline direction: browse time, mode and speed changes are written into
            // the control.
            _browseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;
            _browseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
            _browseController.PlaybackSpeedChangedEvent += BrowseController_PlaybackSpeedChangedEvent;
            _browseController.PlaybackPrimaryNavigationSpeedChangedEvent +=
                BrowseController_PlaybackPrimaryNavigationSpeedChangedEvent;

            // Cache tuning comes from application configuration. It is applied before the first
            // rebuild below sets any sequence sources.
            var settings = new TimelineCacheSettings(
                ClientApplicationConfiguration.Timeline_BlockLength,
                ClientApplicationConfiguration.Timeline_PrefetchRatio,
                ClientApplicationConfiguration.Timeline_KeepRatio,
                ClientApplicationConfiguration.Timeline_LiveViewsRefreshSpan,
                ClientApplicationConfiguration.Timeline_DatabaseStartRefreshSpan,
                ClientApplicationConfiguration.Timeline_UnusedDataKeepSpan);
            
            _timeline.InitCacheSettings(settings);
            _timeline.AnimationDuration = ClientApplicationConfiguration.Timeline_AnimateDuration;
            _timeline.PlaybackSliderMaxSpeed = ClientApplicationConfiguration.Timeline_PlaybackSliderMax;

            InitTheme(_controllerManager, _timeline);
            
            // The change events only report later changes, so the timeline is first given the
            // browse controller's current time, the selected time zone and the playback mode.
            _timeline.Time = _browseController.BrowseTime;
            _timeline.TimeZone = _applicationController.TimeZoneManager.SelectedTimeZone;
            SetTimelinePlaybackState(_browseController.PlaybackMode);

            // No devices are set yet, so this rebuild leaves both rows empty. Because
            // _forceNavigationButtonsEnabledState is still null, it also disables the navigation
            // buttons.
            UpdateTimelineState();
            UpdateBrowseControllerState();
        }

        /// <summary>
        /// Static so that other code holding a timeline can apply the same styling. The presence of
        /// TimelineButtonStyle in the timeline's resources is taken to mean the styling is already
        /// done, and then nothing is added.
        /// </summary>
        public static void InitTheme(IControllerManager controllerManager, Timeline timeline)
        {
            if (!timeline.Resources.Contains("TimelineButtonStyle"))
            {
                controllerManager.ThemeController.AddWpfControl(timeline, false);
                // The calendar and time picker styles are based on ScCalendarStyle and
                // ScTimePickerStyle. FindResource looks these up through the timeline's resource
                // tree and throws if a key is not found, so the theme registration above comes
                // first.
                timeline.Resources.Add("TimelineCalendarStyle",
                    new System.Windows.Style(typeof(System.Windows.Controls.Calendar), (System.Windows.Style)timeline.FindResource("ScCalendarStyle")));
                timeline.Resources.Add("TimelineTimePickerStyle",
                    new System.Windows.Style(typeof(TimePickerTime), (System.Windows.Style)timeline.FindResource("ScTimePickerStyle")));
            }
        }

        /// <summary>
        /// Sets camera and audio devices only: both drarivel source lists become empty, and the
        /// upper row is always replaced.
        /// </summary>
        public void SetDevices(
            IEnumerable<Guid> upperDeviceIds,
            IEnumerable<Guid> lowerDeviceIds,
            string upperTimelineLabel,
            string lowerTimelineLabel,
            bool? forceNavigationButtonsEnabledState)
        {
            SetDevices(
                upperDeviceIds,
                lowerDeviceIds,
                Enumerable.Empty<TimelineSequenceSource>(),
                Enumerable.Empty<TimelineSequenceSource>(),
                upperTimelineLabel,
                lowerTimelineLabel,
                forceNavigationButtonsEnabledState,
                true);
        }

        /// <summary>
        /// Stores the new row inputs and rebuilds. Only the lower row's inputs are replaced
        /// unconditionally.
        /// </summary>
        public void SetDevices(
            IEnumerable<Guid> upperDeviceIds,
            IEnumerable<Guid> lowerDeviceIds,
            IEnumerable<TimelineSequenceSource> upperDrarivelSequenceSources,
            IEnumerable<TimelineSequenceSource> lowerDrarivelSequenceSources,
            string upperTimelineLabel,
            string lowerTimelineLabel,
            bool? forceNavigationButtonsEnabledState,
            bool redrawUpperTimeline)
        {
            _lowerDeviceIds = lowerDeviceIds;
            _lowerDrarivelSequenceSources = lowerDrarivelSequenceSources;
            _lowerTimelineLabel = lowerTimelineLabel;
            // When false, the upper ids, drarivel sources and label keep their earlier values.
            // UpdateTimelineState still rebuilds both rows from whatever is stored.
            if (redrawUpperTimeline)
            {
                _upperDeviceIds = upperDeviceIds;
                _upperDrarivelSequenceSources = upperDrarivelSequenceSources;
                _upperTimelineLabel = upperTimelineLabel;
            }
            // Always replaced, so a call passing null returns the navigation buttons to the rule
            // based on the upper row's sources.
            _forceNavigationButtonsEnabledState = forceNavigationButtonsEnabledState;
            UpdateTimelineState();
        }

        /// <summary>
        /// Matches by Id against the drarivel sources currently stored for either row, including
        /// upper sources kept from an earlier call with redrawUpperTimeline false.
        /// </summary>
        public bool ContainsDrarivelSequenceSource(Guid id)
        {
            return _lowerDrarivelSequenceSources.Any(s => s.Id == id) || _upperDrarivelSequenceSources.Any(s => s.Id == id);
        }

        /// <summary>
        /// Undoes the subscriptions made in Init, in the same groups: timeline, time zone and
        /// options, bookmarks, service channel, and browse controller.
        /// </summary>
        public void Close()
        {
            _timeline.TimeChanged -= _timeline_TimeChanged;
            _timeline.PlaybackNavigationOccurred -= _timeline_PlaybackNavigationOccurred;
            _timeline.PlaybackStateChanged -= _timeline_PlaybackStateChanged;
            _timeline.PlaybackSpeedChanged -= _timeline_PlaybackSpeedChanged;
            _timeline.SelectionStateChanged -= _timeline_SelectionStateChanged;

            _timeline.UpperTimelineMarkerHovered -= _timeline_UpperTimelineMarkerHovered;
            _timeline.LowerTimelineMarkerHovered -= _timeline_LowerTimelineMarkerHovered;
            _timeline.MouseMove -= _timeline_MouseMove;
            _timeline.MouseRightButtonDown -= _timeline_MouseRightButtonDown;

            _applicationController.TimeZoneManager.SelectedTimeZoneChanged -=
                TimeZoneManager_SelectedTimeZoneChanged;
            _applicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            _applicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
            _applicationController.BookmarkChangeEvent -= ApplicationController_BookmarkChangeEvent;

            // Stopping and clearing the coalescer makes any bookmark event that still arrives
            // return early in ApplicationController_BookmarkChangeEvent.
            if (_bookmarkInvalidation != null)
            {
                _bookmarkInvalidation.Stop();
                _bookmarkInvalidation = null;
            }

            _controllerManager.ServiceChannelController.RecordingsChanged -=
                ServiceChannelController_RecordingsChanged;
            _controllerManager.ServiceChannelController.EdgeJobUpdated -=
                ServiceChannelController_EdgeJobUpdated;

            _browseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;
            _browseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
            _browseController.PlaybackSpeedChangedEvent -= BrowseController_PlaybackSpeedChangedEvent;
            _browseController.PlaybackPrimaryNavigationSpeedChangedEvent -=
                BrowseController_PlaybackPrimaryNavigationSpeedChangedEvent;
        }

        /// <summary>
        /// UpdateTimelineState finishes by copying the selected time zone to the timeline, so the
        /// full rebuild also applies the new zone.
        /// </summary>
        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            UpdateTimelineState();
        }

        /// <summary>
        /// After a full option load any followed option may differ, so both states are recomputed
        /// without checking which options changed.
        /// </summary>
        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateTimelineState();
            UpdateBrowseControllerState();
        }

        private void OptionManager_OptionChanged(object sender, VideoOS.RemoteClient.Application.Data.Options.OptionChangedEventArgs e)
        {
            // A single rebuild covers any display option changed at once. The skip-gaps option is
            // checked separately, because it affects the browse
            // controller and not the timeline.
            if (e.HasOptionChanged(OptionId.ShowMotion) && _motionFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.PlayAudio) && _incomingAudioFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.PlayOutgoingAudio) && _outgoingAudioFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.ShowDrarivelData) && _drarivelDataFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.ShowBookmarks) && _bookmarksFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.ShowDrarivelMarker) && _drarivelMarkerFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.ShowAllCamerasTimelines) && _allCamerasTimelineFeatureMode == FeatureMode.FollowOption)
            {
                // For example, with _motionFeatureMode set to Enabled, a ShowMotion change alone
                // causes no rebuild, because motion display does not follow the option in that
                // mode.
                UpdateTimelineState();
            }
            if (e.HasOptionChanged(OptionId.PlaybackSkipNoData) && _skipGapsFeatureMode == FeatureMode.FollowOption)
            {
                UpdateBrowseControllerState();
            }
        }

        private void ServiceChannelController_RecordingsChanged(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageRecordingsChangedEventArgs e)
        {
            // Only the device and time range named in the message are invalidated, not the whole
            // timeline.
            InvalidateTimeLine(e.Data.Id, e.Data.StartTime, e.Data.EndTime);
        }

        private void ServiceChannelController_EdgeJobUpdated(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageEdgeJobUpdatedEventArgs e)
        {
            InvalidateTimeLine(e.Data.Id, e.Data.StartTime, e.Data.EndTime);
        }

        /// <summary>
        /// Queues the bookmark's new range. When the event carries both a previous begin and a
        /// previous end, that earlier range is queued too, so sequences drawn at the old position
        /// are invalidated as well.
        /// </summary>
        private void ApplicationController_BookmarkChangeEvent(object sender, BookmarkChangeEventArgs e)
        {
            if (_bookmarkInvalidation == null)
            {
                return;
            }

            _bookmarkInvalidation.Add(e.DeviceId, e.TimeBegin, e.TimeEnd);
            if (e.PreviousTimeBegin.HasValue)
            {
                if (e.PreviousTimeEnd.HasValue)
                {
                    _bookmarkInvalidation.Add(e.DeviceId, e.PreviousTimeBegin.Value, e.PreviousTimeEnd.Value);
                }
            }
        }

        /// <summary>
        /// Called back by the coalescer. It builds the camera's sequence sources with only the
        /// fourth flag set, which is the showBookmarks position used in UpdateTimelineState, so
        /// only bookmark sequences in the range are invalidated.
        /// </summary>
        private void InvalidateBookmarkRange(Guid deviceId, DateTime timeBegin, DateTime timeEnd)
        {
            var sequenceSource =
                SequenceSourceFactory.CreateSequenceSourceFromCamera(
                    _controllerManager,
                    deviceId,
                    false,
                    false,
                    false,
                    true,
                    false,
                    false).ToList();
            _timeline.InvalidateSequences(sequenceSource, timeBegin, timeEnd);
        }

        private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            // WPF controls may only be changed from the thread that owns them, so the time update
            // is handed to the application Dispatcher rather than written directly.
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(
                () =>
                {
                    _timeline.Time = e.Time;
                });
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            SetTimelinePlaybackState(e.PlaybackMode);
        }

        /// <summary>
        /// Any browse mode other than Forward or Reverse, including Stop, shows as Stopped on the
        /// timeline.
        /// </summary>
        private void SetTimelinePlaybackState(PlaybackModeType playbackModeType)
        {
            switch (playbackModeType)
            {
                case PlaybackModeType.Forward:
                    _timeline.PlaybackState = PlaybackState.Forward;
                    break;
                case PlaybackModeType.Reverse:
                    _timeline.PlaybackState = PlaybackState.Backward;
                    break;
                default:
                    _timeline.PlaybackState = PlaybackState.Stopped;
                    break;
            }
        }

        private void BrowseController_PlaybackSpeedChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs e)
        {
            // Speed changes flow only from the browse controller into the timeline here;
            // _timeline_PlaybackSpeedChanged handles the opposite direction.
            _timeline.PlaybackSpeed = e.Speed;
        }

        private void BrowseController_PlaybackPrimaryNavigationSpeedChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs e)
        {
            _timeline.PlaybackPrimaryNavigationSpeed = e.Speed;
        }

        /// <summary>
        /// The timeline's time is compared with the browse time converted to UTC. When the timeline
        /// reports a time the browse controller already holds, for example one just pushed by
        /// BrowseController_BrowseTimeChangedEvent, SetBrowseTime is not called, so the two do not
        /// keep re-sending the same value to each other.
        /// </summary>
        private void _timeline_TimeChanged(object sender, DateTimeEventArgs e)
        {
            if (e.DateTime != _browseController.BrowseTime.ToUniversalTime())
            {
                _browseController.SetBrowseTime(e.DateTime, true);
            }
        }

        private void _timeline_PlaybackNavigationOccurred(object sender, PlaybackNavigationEventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} playback navigation occurred: {PlaybackNavigation}",
                _windowManager.WindowId, e.PlaybackNavigation);
            // Playback is stopped before every jump. A navigation type not listed below only stops
            // playback.
            _browseController.SetPlaybackMode(PlaybackModeType.Stop);
            switch (e.PlaybackNavigation)
            {
                case PlaybackNavigationEventArgs.PlaybackNavigationType.First:
                    _browseController.BrowseBegin();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.PreviousSequence:
                    _browseController.BrowsePreviousSequence();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.Previous:
                    _browseController.BrowsePrevious();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.Next:
                    _browseController.BrowseNext();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.NextSequence:
                    _browseController.BrowseNextSequence();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.Last:
                    _browseController.BrowseEnd();
                    break;
            }
        }

        /// <summary>
        /// Stopping clears any loop interval. Starting playback loops over the selection only when
        /// the selection is enabled and the browse time lies inside it, bounds included. For
        /// example, with a selection of 10:00–10:05, starting at 10:02 loops, and starting at 10:07
        /// plays without setting a loop.
        /// </summary>
        private void _timeline_PlaybackStateChanged(object sender, PlaybackStateEventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} playback state changed: {PlaybackState}", _windowManager.WindowId, e.PlaybackState);
            if (e.PlaybackState == PlaybackState.Stopped)
            {
                _browseController.ClearPlaybackLoopInterval();
                _browseController.SetPlaybackMode(PlaybackModeType.Stop);
            }
            else
            {
                if (_timeline.SelectionState == SelectionState.Enabled &&
                    _browseController.BrowseTime >= _timeline.SelectionFromTime &&
                    _browseController.BrowseTime <= _timeline.SelectionToTime)
                {
                    _browseController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
                }

                if (e.PlaybackState == PlaybackState.Forward)
                {
                    _browseController.SetPlaybackMode(PlaybackModeType.Forward);
                }
                else
                {
                    _browseController.SetPlaybackMode(PlaybackModeType.Reverse);
                }
            }
        }

        private void _timeline_PlaybackSpeedChanged(object sender, VideoOS.UI.Common.WPF.Timeline.Events.PlaybackSpeedEventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} playback speed changed: {PlaybackSpeed}", _windowManager.WindowId, e.PlaybackSpeed);
            _browseController.SetPlaybackSpeed(e.PlaybackSpeed);
        }

        /// <summary>
        /// Turning the selection off clears the loop. Any other state sets the loop to the current
        /// selection bounds, whatever the browse time is.
        /// </summary>
        private void _timeline_SelectionStateChanged(object sender, EventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} selection state changed: {SelectionState}", _windowManager.WindowId, _timeline.SelectionState);
            if (_timeline.SelectionState == SelectionState.Disabled)
            {
                _browseController.ClearPlaybackLoopInterval();
            }
            else
            {
                _browseController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
            }
        }

        /// <summary>
        /// Both rows share one hover handler, which decides on the marker tag's type.
        /// </summary>
        private void _timeline_LowerTimelineMarkerHovered(object sender, MarkerEventArgs e)
        {
            HandleTimelineHovered(e.MarkerTag);
        }

        private void _timeline_UpperTimelineMarkerHovered(object sender, MarkerEventArgs e)
        {
            HandleTimelineHovered(e.MarkerTag);
        }
        
        /// <summary>
        /// Closes the preview once the mouse moves more than 5 pixels sideways, or more than 5
        /// pixels away from the side the preview opened on. For example, with the preview above and
        /// a hover point Y of 40, moving to Y 46 closes it, while moving up to Y 30, toward the
        /// preview, keeps it open.
        /// </summary>
        private void _timeline_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_markerPreviewWindow != null)
            {
                var p = e.GetPosition(_timeline);
                if (Math.Abs(p.X - _markerPreviewHoverPoint.X) > 5 ||
                    (MarkerPreviewLocation == BookmarkPreviewLocation.Above && p.Y - _markerPreviewHoverPoint.Y > 5) ||
                    (MarkerPreviewLocation == BookmarkPreviewLocation.Below && _markerPreviewHoverPoint.Y - p.Y > 5))
                    _markerPreviewWindow.Close();
            }
        }

        /// <summary>
        /// A right click on the timeline closes any open preview.
        /// </summary>
        private void _timeline_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_markerPreviewWindow != null)
                _markerPreviewWindow.Close();
        }

        /// <summary>
        /// The cleanup runs on the window's Closed event, so every way a preview closes, including
        /// the preview's own mouse-leave handling, releases its embedded window manager. Clearing
        /// the field lets the next hover open a new preview.
        /// </summary>
        private void _markerPreviewWindow_Closed(object sender, EventArgs e)
        {
            if (_markerPreviewWindow != null)
            {
                // Close the preview window manager.
                _controllerManager.MultiWindowController.CloseEmbeddedWindowManager(
                    _markerPreviewWindow.EmbeddedWindowManager);

                _markerPreviewWindow.MouseLeave -= _markerPreviewWindow_MouseLeave;
                _markerPreviewWindow.Closed -= _markerPreviewWindow_Closed;
                _markerPreviewWindow = null;
            }
        }

        /// <summary>
        /// Leaving the preview back onto the timeline keeps it open, and _timeline_MouseMove then
        /// decides. Leaving anywhere else closes it.
        /// </summary>
        private void _markerPreviewWindow_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if ((_markerPreviewWindow != null) && (!_timeline.IsMouseOver))
                _markerPreviewWindow.Close();
        }

        private void InvalidateTimeLine(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Called from service channel events. The invalidation goes through the application
            // Dispatcher, as WPF requires for changes to the control.
            System.Windows.Application.Current.Dispatcher.InvokeOrCall(
                () => _timeline.InvalidateSequences(new List<Guid>() { deviceId }, startTime, endTime));
        }

        /// <summary>
        /// Rebuilds the whole timeline from the stored devices, drarivel sources, labels and
        /// resolved feature modes: row line visibility, both rows' sequence sources, navigation
        /// button state and time zone.
        /// </summary>
        private void UpdateTimelineState()
        {
            var showMotion = IsFeatureEnabled(_motionFeatureMode, OptionId.ShowMotion);
            var showIncomingAudio = IsFeatureEnabled(_incomingAudioFeatureMode, OptionId.PlayAudio);
            var showOutgoingAudio = IsFeatureEnabled(_outgoingAudioFeatureMode, OptionId.PlayOutgoingAudio);
            var showBookmarks = IsFeatureEnabled(_bookmarksFeatureMode, OptionId.ShowBookmarks);
            var showAllCamerasTimelines = IsFeatureEnabled(_allCamerasTimelineFeatureMode, OptionId.ShowAllCamerasTimelines);
            var showDrarivelData = IsFeatureEnabled(_drarivelDataFeatureMode, OptionId.ShowDrarivelData);
            var showDrarivelMarker = IsFeatureEnabled(_drarivelMarkerFeatureMode, OptionId.ShowDrarivelMarker);

            // The lower row's lines also require the all-cameras feature. For example, with audio
            // shown but all-cameras off, only the upper row's bottom line appears.
            _timeline.ShowUpperTimelineBottomLine = showIncomingAudio || showOutgoingAudio;
            _timeline.ShowUpperTimelineCustomDataLine = showDrarivelData;
            _timeline.ShowLowerTimelineTopLine = showAllCamerasTimelines;
            _timeline.ShowLowerTimelineBottomLine = showAllCamerasTimelines && (showIncomingAudio|| showOutgoingAudio);
            _timeline.ShowLowerTimelineCustomDataLine = showAllCamerasTimelines && showDrarivelData;
            _timeline.UpperTimelineLabel = _upperTimelineLabel;
            _timeline.LowerTimelineLabel = _lowerTimelineLabel;

            var upperSequenceSources = new List<ISequenceSource>();
            var lowerSequenceSources = new List<ISequenceSource>();

            // Ids that resolve to anything other than a camera, microphone or speaker add no
            // sources. This includes an id for which GetDevice returns null, since a null value
            // fails each type test.
            foreach (var deviceId in _upperDeviceIds)
            {
                var device = _applicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
                if (device is Camera cameraDevice)
                {
                    // Edge retrieval is requested only on the upper row. It is requested only for
                    // cameras that support edge storage and whose access allows retrieving edge
                    // recordings, and then both flags are true together.
                    var isEdgeRetrievalSupported = false;
                    var isEdgeRetrievalActive = false;

                    if (cameraDevice.EdgeStorageSupported && cameraDevice.CameraAccess.RetrieveEdgeRecordings)
                    {
                        isEdgeRetrievalSupported = true;
                        isEdgeRetrievalActive = true;
                    }

                    var result = SequenceSourceFactory.CreateSequenceSourceFromCamera(
                        _controllerManager,
                        device.DeviceId,
                        showMotion,
                        showIncomingAudio,
                        showOutgoingAudio,
                        showBookmarks,
                        isEdgeRetrievalSupported,
                        isEdgeRetrievalActive);
                    upperSequenceSources.AddRange(result);
                }
                else if (device is Microphone || device is Speaker)
                {
                    var result = SequenceSourceFactory.CreateSequenceSourceFromAudio(
                        _controllerManager,
                        device.DeviceId,
                        showIncomingAudio,
                        showOutgoingAudio);
                    upperSequenceSources.AddRange(result);
                }
            }

            // Lower-row devices are skipped entirely unless the all-cameras feature is enabled.
            if (showAllCamerasTimelines)
            {
                foreach (var deviceId in _lowerDeviceIds)
                {
                    var device = _applicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
                    if (device is Camera cameraDevice)
                    {
                        // Lower-row cameras never request edge retrieval, whatever the camera
                        // supports.
                        var result = SequenceSourceFactory.CreateSequenceSourceFromCamera(
                            _controllerManager,
                            deviceId,
                            showMotion,
                            showIncomingAudio,
                            showOutgoingAudio,
                            showBookmarks,
                            false,
                            false);

                        lowerSequenceSources.AddRange(result);
                    }
                    else if (device is Microphone || device is Speaker)
                    {
                        var result = SequenceSourceFactory.CreateSequenceSourceFromAudio(
                            _controllerManager,
                            device.DeviceId,
                            showIncomingAudio,
                            showOutgoingAudio);
                        lowerSequenceSources.AddRange(result);
                    }
                }
            }

            // Add DRARIVEL
            if (showDrarivelData || showDrarivelMarker)
            {
                // Marker sources need the drarivel marker feature and ribbon sources need the
                // drarivel data feature. Sources of any other type are never added.
                foreach (var drarivelSequenceSource in _upperDrarivelSequenceSources)
                {
                    if ((drarivelSequenceSource.SourceType == TimelineSequenceSource.TimelineSequenceSourceType.Marker && showDrarivelMarker) ||
                        (drarivelSequenceSource.SourceType == TimelineSequenceSource.TimelineSequenceSourceType.Ribbon && showDrarivelData))
                    {
                        upperSequenceSources.Add(SequenceSourceFactory.CreateSequenceSourceFromDrarivel(_controllerManager,drarivelSequenceSource));
                    }
                }

                // Lower-row drarivel sources follow the same all-cameras condition as lower-row
                // devices.
                if (showAllCamerasTimelines)
                {
                    foreach (var drarivelSequenceSource in _lowerDrarivelSequenceSources)
                    {
                        if ((drarivelSequenceSource.SourceType == TimelineSequenceSource.TimelineSequenceSourceType.Marker && showDrarivelMarker) ||
                            (drarivelSequenceSource.SourceType == TimelineSequenceSource.TimelineSequenceSourceType.Ribbon && showDrarivelData))
                        {
                            lowerSequenceSources.Add(SequenceSourceFactory.CreateSequenceSourceFromDrarivel(_controllerManager,drarivelSequenceSource));
                        }
                    }
                }
            }

            // Both rows are replaced together on every rebuild, even when only one row's inputs
            // changed.
            _timeline.SetSequenceSources(upperSequenceSources, lowerSequenceSources);

            // A forced value wins. Otherwise the buttons are enabled only if the upper row got at
            // least one source. For example, upper device ids that all resolve to other device
            // types give zero sources and disabled buttons.
            if (_forceNavigationButtonsEnabledState.HasValue)
            {
                _timeline.UserPlaybackNavigationControlEnabled = _forceNavigationButtonsEnabledState.Value;
            }
            else if (upperSequenceSources.Count == 0)
            {
                _timeline.UserPlaybackNavigationControlEnabled = false;
            }
            else
            {
                _timeline.UserPlaybackNavigationControlEnabled = true;
            }

            // Update time zone

            _timeline.TimeZone = _applicationController.TimeZoneManager.SelectedTimeZone;
        }

        /// <summary>
        /// Only gap skipping is pushed to the browse controller. It is recomputed on Init, on a
        /// full option load, and when the skip-no-data option changes while the mode follows
        /// options.
        /// </summary>
        private void UpdateBrowseControllerState()
        {
            _browseController.SkipGapsWhenPlaying = IsFeatureEnabled(_skipGapsFeatureMode, OptionId.PlaybackSkipNoData);
        }

        /// <summary>
        /// Enabled returns true and Disabled returns false without reading options. Any other mode
        /// reads the option as an EnumOption whose value is an OptionShowHide. A missing option
        /// counts as shown, so an unset ShowBookmarks under FollowOption still shows bookmarks.
        /// </summary>
        private bool IsFeatureEnabled(FeatureMode featureMode, OptionId optionId)
        {
            if (featureMode == FeatureMode.Enabled)
            {
                return true;
            }

            if (featureMode == FeatureMode.Disabled)
            {
                return false;
            }

            var option = (EnumOption)_applicationController.OptionManager.GetOption(optionId);
            return option == null || (OptionShowHide) option.Value == OptionShowHide.Show;
        }

        /// <summary>
        /// Opens a preview for a bookmark or drarivel marker tag; any other tag is ignored. Nothing
        /// happens while a preview is already open, so at most one exists at a time.
        /// </summary>
        private void HandleTimelineHovered(object markerTag)
        {
            if (_markerPreviewWindow != null)
                return;
            // The cursor position is read in screen coordinates from Windows Forms. It is used to
            // pick the monitor and to place the popup, which is offset vertically from the cursor.
            var cursorPosition = new System.Windows.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y);
            var screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)cursorPosition.X,(int)cursorPosition.Y));

            if (markerTag is VideoOS.Shared.ServerAPI.Bookmark bookmark)
            {
                // Create a fixed, empty preview window manager to display its content in.
                var bookmarkDetails = new BookmarkDetails();
                bookmarkDetails.Bookmark = bookmark;
                bookmarkDetails.TimeZone = _applicationController.TimeZoneManager.SelectedTimeZone;
                bookmarkDetails.Height = 250;

                // A fixed 280 is scaled for the cursor's screen by CalculateScaledPoint. Only the
                // Y of the result is used, as the vertical distance between the cursor and the
                // popup's location.
                double dummyHeigth = 280;
                double screenOffsetY = WindowExtensions.CalculateScaledPoint(new System.Windows.Point(dummyHeigth, dummyHeigth), screen).Y;
                System.Windows.Point popupLocation;

                if (MarkerPreviewLocation == BookmarkPreviewLocation.Above)
                {
                    popupLocation = new System.Windows.Point(cursorPosition.X, cursorPosition.Y - screenOffsetY);
                }
                else
                {
                    popupLocation = new System.Windows.Point(cursorPosition.X, cursorPosition.Y + screenOffsetY);
                }

                // Each preview gets its own embedded window manager, initialized with an empty
                // workroom. _markerPreviewWindow_Closed closes that manager again.
                IEmbeddedWindowManager embeddedWindowManager = _controllerManager.MultiWindowController.CreateEmbeddedWindowManager(_workroom.WindowManager);
                embeddedWindowManager.WorkroomController.InitializeWorkrooms(Guid.Empty, null, true);
                var window = new RecordingPreviewWindow(embeddedWindowManager);
                _markerPreviewWindow = window;
                // The field and handlers are set before Show, so a close during or right after
                // showing still runs the cleanup.
                _markerPreviewWindow.MouseLeave += _markerPreviewWindow_MouseLeave;
                _markerPreviewWindow.Closed += _markerPreviewWindow_Closed;
                // Bookmark begin, trigger and end times are passed to the preview in UTC, together
                // with the bookmark's camera as resolved from the server configuration.
                window.Show(
                    popupLocation,
                    _applicationController.SystemInformation.ServerConfiguration.GetCamera(bookmark.DeviceId),
                    bookmark.TimeBegin.ToUniversalTime(),
                    bookmark.TimeTrigged.ToUniversalTime(),
                    bookmark.TimeEnd.ToUniversalTime(),
                    bookmarkDetails);

                // Recorded after Show, relative to the timeline, as the reference point for the
                // move thresholds in _timeline_MouseMove.
                _markerPreviewHoverPoint = System.Windows.Input.Mouse.GetPosition(_timeline);
                return;
            }

            if (markerTag is DrarivelDataInfo drarivelDataInfo)
            {
                // The source's WPF preview control is preferred. The other preview control is
                // asked for only when that returns null, and if both are null no window opens.
                var externalUserControl = drarivelDataInfo.Source.GetPreviewWpfUserControl(drarivelDataInfo.MarkerId) ?? (object)
                    drarivelDataInfo.Source.GetPreviewUserControl(drarivelDataInfo.MarkerId);
                if (externalUserControl != null)
                {
                    // Create a fixed, empty preview window manager to display its content in.
                    IEmbeddedWindowManager embeddedWindowManager = _controllerManager.MultiWindowController.CreateEmbeddedWindowManager(_workroom.WindowManager);
                    embeddedWindowManager.WorkroomController.InitializeWorkrooms(Guid.Empty, null, true);
                    var window = new DrarivelMarkerPreviewWindow(embeddedWindowManager, drarivelDataInfo.Source.Title, externalUserControl);

                    // The vertical offset here follows the window's own height. For example, a
                    // window 300 high gives 300 / 2 + 17 = 167 before scaling for the screen.
                    double dummyHeigth = window.Height / 2 + 17;
                    double screenOffsetY = WindowExtensions.CalculateScaledPoint(new System.Windows.Point(dummyHeigth, dummyHeigth), screen).Y;
                    System.Windows.Point popupLocation;

                    if (MarkerPreviewLocation == BookmarkPreviewLocation.Above)
                    {
                        popupLocation = new System.Windows.Point(cursorPosition.X, cursorPosition.Y - screenOffsetY);
                    }
                    else
                    {
                        popupLocation = new System.Windows.Point(cursorPosition.X, cursorPosition.Y + screenOffsetY);
                    }

                    // Registered the same way as the bookmark preview, so the same mouse and close
                    // handling applies to drarivel previews.
                    _markerPreviewWindow = window;
                    _markerPreviewWindow.MouseLeave += _markerPreviewWindow_MouseLeave;
                    _markerPreviewWindow.Closed += _markerPreviewWindow_Closed;
                    window.Show(popupLocation);
                    _markerPreviewHoverPoint = System.Windows.Input.Mouse.GetPosition(_timeline);
                }
            }
        }
    }
}
