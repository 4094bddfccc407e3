/*
 * Keeps a WPF timeline control and a browse controller in step in both directions, and fills the
 * timeline with the sequence sources for the devices it is given. Init stores the collaborators,
 * subscribes to events from the timeline, options, time zone, bookmarks, service channel and
 * browse controller, and then pushes the current browse state into the timeline. SetDevices and
 * the option and feature-mode handlers all funnel into UpdateTimelineState, which rebuilds every
 * upper and lower sequence source from the stored device lists and feature modes. Hovering a
 * marker opens at most one preview window, and mouse movement or a right click closes it. Close
 * detaches every handler that Init attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.TimelineControl;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.Common.RecordingPreview;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Timeline.Events;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    using Timeline = VideoOS.UI.Common.WPF.Timeline.Timeline;

    /// <summary>
    /// Init must run before any other instance member, because SetDevices, Close and every handler
    /// use the fields it assigns. Close should be called once the timeline is no longer needed, so
    /// the long-lived controllers stop calling back into this instance.
    /// </summary>
    public class SmartClientTimelineLegacyHelper
    {
        /// <summary>
        /// A "Client" category logger, used only for the debug messages written when the user
        /// drives playback from the timeline.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _logger
            = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Upper and lower device lists start empty, so UpdateTimelineState can enumerate them when
        /// Init calls it before SetDevices has supplied any devices.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Guid> _upperDeviceIds = new List<Guid>();
        private System.Collections.Generic.IEnumerable<Guid> _lowerDeviceIds = new List<Guid>();
        /// <summary>
        /// Plug-in supplied sources for each half of the timeline; SetDevices replaces them and
        /// ContainsDrarivelSequenceSource searches them by Id.
        /// </summary>
        private System.Collections.Generic.IEnumerable<VideoOS.Platform.Client.TimelineSequenceSource> _upperDrarivelSequenceSources = new List<VideoOS.Platform.Client.TimelineSequenceSource>();
        private System.Collections.Generic.IEnumerable<VideoOS.Platform.Client.TimelineSequenceSource> _lowerDrarivelSequenceSources = new List<VideoOS.Platform.Client.TimelineSequenceSource>();

        /// <summary>
        /// Assigned only by Init; every handler and UpdateTimelineState dereference it without a
        /// null check.
        /// </summary>
        [NotNull] private VideoOS.UI.Common.WPF.Timeline.Timeline _timeline;
        /// <summary>
        /// Created in Init and set back to null in Close; the bookmark handler returns early once
        /// it is null.
        /// </summary>
        private BookmarkInvalidationCoalescer _bookmarkInvalidation;

        [NotNull] private VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom _workroom;
        [NotNull] private IBrowseController _browseController;
        [NotNull] private IWindowManager _windowManager;
        [NotNull] private IControllerManager _controllerManager;
        [NotNull] private IApplicationController _applicationController;

        /// <summary>
        /// Each mode decides one timeline feature: Enabled forces it on, Disabled forces it off,
        /// and any other mode reads the matching option through IsFeatureEnabled.
        /// </summary>
        private FeatureMode _motionFeatureMode;
        private FeatureMode _incomingAudioFeatureMode;
        private FeatureMode _outgoingAudioFeatureMode;
        private FeatureMode _bookmarksFeatureMode;
        private FeatureMode _allCamerasTimelineFeatureMode;
        private FeatureMode _skipGapsFeatureMode;
        private FeatureMode _drarivelDataFeatureMode;
        private FeatureMode _drarivelMarkerFeatureMode;

        /// <summary>
        /// Labels stored by SetDevices and copied to the timeline on every UpdateTimelineState.
        /// </summary>
        private string _upperTimelineLabel;
        private string _lowerTimelineLabel;
        /// <summary>
        /// When it has a value, it overrides the navigation-button state; when null,
        /// UpdateTimelineState enables the buttons only if the upper timeline has at least one
        /// source.
        /// </summary>
        private bool? _forceNavigationButtonsEnabledState;

        /// <summary>
        /// The one open marker preview, or null when none is open; HandleTimelineHovered ignores
        /// hovers while it is set, and the window's Closed handler clears it.
        /// </summary>
        private IMarkerPreviewWindow _markerPreviewWindow;
        /// <summary>
        /// Mouse position relative to the timeline at the moment a preview was shown;
        /// _timeline_MouseMove measures drift from this point to decide when to close the preview.
        /// </summary>
        private System.Windows.Point _markerPreviewHoverPoint = new System.Windows.Point(0, 0);

        /// <summary>
        /// Chooses whether previews open above or below the pointer, and which vertical mouse
        /// movement closes them.
        /// </summary>
        private BookmarkPreviewLocation _markerPreviewLocation;
        public BookmarkPreviewLocation MarkerPreviewLocation
        {
            get => _markerPreviewLocation;
            set => _markerPreviewLocation = value;
        }

        /// <summary>
        /// Only a real change triggers a rebuild, so assigning the current mode again does not
        /// recreate every sequence source.
        /// </summary>
        public FeatureMode AllCamerasTimelineFeatureMode
        {
            get { return _allCamerasTimelineFeatureMode; }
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
        /// Null checks on the three required arguments come first; the window manager, controller
        /// manager and application controller are then reached through the workroom, so the
        /// workroom's chain must already be populated when this runs.
        /// </summary>
        public void Init([NotNull] Timeline timeline, [NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom, [NotNull] IBrowseController browseController,
            FeatureMode motionFeatureMode, FeatureMode incomingAudioFeatureMode, FeatureMode outgoingAudioFeatureMode,
            FeatureMode bookmarksFeatureMode, FeatureMode allCamerasTimelineFeatureMode, FeatureMode skipGapsFeatureMode, FeatureMode drarivelDataFeatureMode, FeatureMode drarivelMarkerFeatureMode)
        {
            ValidationExtensions.NullCheck(timeline, String.Empty);
            ValidationExtensions.NullCheck(workroom, String.Empty);
            ValidationExtensions.NullCheck(browseController, String.Empty);

            _timeline = timeline;
            _workroom = workroom;
            _browseController = browseController;

            // These three references are kept so Close can unsubscribe from the same objects even
            // if the workroom later exposes different ones.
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

            // Timeline-to-controller direction: user actions on the control become browse
            // controller calls and preview windows.
            _timeline.TimeChanged += _timeline_TimeChanged;
            _timeline.PlaybackNavigationOccurred += _timeline_PlaybackNavigationOccurred;
            _timeline.PlaybackStateChanged += _timeline_PlaybackStateChanged;
            _timeline.PlaybackSpeedChanged += _timeline_PlaybackSpeedChanged;
            _timeline.SelectionStateChanged += _timeline_SelectionStateChanged;

            _timeline.UpperTimelineMarkerHovered += _timeline_UpperTimelineMarkerHovered;
            _timeline.LowerTimelineMarkerHovered += _timeline_LowerTimelineMarkerHovered;
            _timeline.MouseMove += _timeline_MouseMove;
            _timeline.MouseRightButtonDown += _timeline_MouseRightButtonDown;

            // Option, time zone and bookmark changes from the application controller all lead to a
            // timeline rebuild or a targeted invalidation.
            _applicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            _applicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            _applicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            // The coalescer is built before the bookmark event is subscribed, so the handler finds
            // it set from the first event on; it is constructed with InvalidateBookmarkRange as
            // its callback.
            _bookmarkInvalidation = new BookmarkInvalidationCoalescer(InvalidateBookmarkRange);
            _applicationController.BookmarkChangeEvent += ApplicationController_BookmarkChangeEvent;

            // Edge job updates are wired only when the window manager is a main window manager;
            // Close removes the handler in every case, which is harmless because removing a
            // delegate that was never added leaves the event unchanged.
            if (_windowManager is VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager)
            {
                _controllerManager.ServiceChannelController.EdgeJobUpdated += ServiceChannelController_EdgeJobUpdated;
            }

            // Recording changes and edge job updates both invalidate the affected device's time
            // range on the timeline.
            _controllerManager.ServiceChannelController.RecordingsChanged += ServiceChannelController_RecordingsChanged;
            // Controller-to-timeline direction: time, playback mode and speeds set elsewhere are
            // mirrored onto the control.
            _browseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;
            _browseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
            _browseController.PlaybackSpeedChangedEvent += BrowseController_PlaybackSpeedChangedEvent;
            _browseController.PlaybackPrimaryNavigationSpeedChangedEvent += BrowseController_PlaybackPrimaryNavigationSpeedChangedEvent;

            // Cache block, prefetch, keep and refresh settings all come from the application
            // configuration and are handed to the timeline before any sources are set.
            TimelineCacheSettings cacheSettings = new TimelineCacheSettings(ClientApplicationConfiguration.Timeline_BlockLength,
                ClientApplicationConfiguration.Timeline_PrefetchRatio,
                ClientApplicationConfiguration.Timeline_KeepRatio,
                ClientApplicationConfiguration.Timeline_LiveViewsRefreshSpan,
                ClientApplicationConfiguration.Timeline_DatabaseStartRefreshSpan,
                ClientApplicationConfiguration.Timeline_UnusedDataKeepSpan);

            _timeline.InitCacheSettings(cacheSettings);
            _timeline.AnimationDuration = ClientApplicationConfiguration.Timeline_AnimateDuration;
            _timeline.PlaybackSliderMaxSpeed = ClientApplicationConfiguration.Timeline_PlaybackSliderMax;

            // Theme setup has to run before the timeline renders so its styles and brushes resolve
            // from the application theme.
            InitTheme(_controllerManager, _timeline);

            // Seeds the control from the controller's current state, because the change events
            // subscribed above only report later changes.
            _timeline.Time = _browseController.BrowseTime;
            _timeline.TimeZone = _applicationController.TimeZoneManager.SelectedTimeZone;
            SetTimelinePlaybackState(_browseController.PlaybackMode);

            // Builds the initial sequence sources; with no SetDevices call yet the device lists
            // are empty, so only the navigation state and time zone take effect.
            UpdateTimelineState();

            // Applies the skip-gaps feature to the browse controller once at start-up; afterwards
            // only options changes refresh it.
            UpdateBrowseControllerState();
        }

        /// <summary>
        /// Static so other timelines can share the same theming; the presence of the
        /// TimelineButtonStyle key marks an already themed control, which keeps repeated calls from
        /// adding duplicate keys, since ResourceDictionary.Add throws on an existing key.
        /// </summary>
        public static void InitTheme(IControllerManager controllerManager, Timeline timeline)
        {
            if (!timeline.Resources.Contains("TimelineButtonStyle"))
            {
                // The control is registered with the theme controller before the lookups below,
                // which look up the Sc-prefixed base styles by key through the element.
                controllerManager.ThemeController.AddWpfControl(timeline, false);

                // Each new style is based on a theme style found through FindResource, which
                // throws when the key cannot be found, so every one of these base keys must exist
                // in the theme.
                timeline.Resources.Add("TimelineButtonStyle", new Style(typeof(System.Windows.Controls.Button), (Style)((FrameworkElement)timeline).FindResource("ScButton")));
                timeline.Resources.Add("TimelineControlsAreaButtonStyle", new Style(typeof(System.Windows.Controls.Button), (Style)((FrameworkElement)timeline).FindResource("ScToolbarButton")));
                timeline.Resources.Add("TimelineControlsAreaToggleButtonStyle", new Style(typeof(System.Windows.Controls.Primitives.ToggleButton), (Style)((FrameworkElement)timeline).FindResource("ScToolbarToggleButton")));
                timeline.Resources.Add("TimelineCalendarStyle", new Style(typeof(System.Windows.Controls.Calendar), (Style)((FrameworkElement)timeline).FindResource("ScCalendarStyle")));
                timeline.Resources.Add("TimelineTimePickerStyle", new Style(typeof(VideoOS.UI.Common.WPF.Utils.TimePicker.TimePickerTime), (Style)((FrameworkElement)timeline).FindResource("ScTimePickerStyle")));
                timeline.Resources.Add("TimelineMenuItemStyle", new Style(typeof(System.Windows.Controls.MenuItem), (Style)((FrameworkElement)timeline).FindResource("ScMenuItem")));
                timeline.Resources.Add("TimelineContextMenuStyle", new Style(typeof(System.Windows.Controls.ContextMenu), (Style)((FrameworkElement)timeline).FindResource("ScContextMenu")));

                // SetResourceReference binds the property dynamically, so a later theme switch
                // that replaces these resources updates the timeline without calling this method
                // again.
                timeline.SetResourceReference(Timeline.TimelineBackgroundGradientBeginColorProperty, "TimelineBackgroundGradientBeginColor");
                timeline.SetResourceReference(Timeline.TimelineBackgroundGradientMiddleColorProperty, "TimelineBackgroundGradientMiddleColor");
                timeline.SetResourceReference(Timeline.TimelineBackgroundGradientEndColorProperty, "TimelineBackgroundGradientEndColor");
                timeline.SetResourceReference(Timeline.TimelinePrimaryForegroundColorProperty, "TimelinePrimaryForegroundColor");
                timeline.SetResourceReference(Timeline.TimelineTimeTickMarksColorProperty, "TimelineTimeTickMarksColor");

                // Brush roles on a sequence line: the top line draws recordings under motion, the
                // bottom line draws incoming under outgoing audio, and the two extra layers draw
                // the edge-unknown and edge-in-progress states.
                timeline.SetResourceReference(Timeline.TimelineSequenceSourceVisualAppearanceFillTopLineLowZOrderBrushProperty, "TimelineRecordingBrush");
                timeline.SetResourceReference(Timeline.TimelineSequenceSourceVisualAppearanceFillTopLineHighZOrderBrushProperty, "TimelineMotionBrush");
                timeline.SetResourceReference(Timeline.TimelineSequenceSourceVisualAppearanceFillBottomLineLowZOrderBrushProperty, "TimelineIncomingAudioBrush");
                timeline.SetResourceReference(Timeline.TimelineSequenceSourceVisualAppearanceFillBottomLineHighZOrderBrushProperty, "TimelineOutgoingAudioBrush");
                timeline.SetResourceReference(Timeline.TimelineSequenceSourceVisualAppearanceMarkerImageProperty, "ImgTimelineBoomarkMarkerImage");
                timeline.SetResourceReference(Timeline.TimelineSequenceSourceVisualAppearanceFillExtraZOrder1BrushProperty, "TimelineEdgeUnknownBrush");
                timeline.SetResourceReference(Timeline.TimelineSequenceSourceVisualAppearanceFillExtraZOrder2BrushProperty, "TimelineEdgeInProgressBrush");

                // Images for the playback, navigation, setup and divider buttons in the control
                // area.
                timeline.SetResourceReference(Timeline.TimelinePlaybackForwardButtonImageProperty, "ImgTimelinePlaybackForwardButtonImage");
                timeline.SetResourceReference(Timeline.TimelinePlaybackBackwardButtonImageProperty, "ImgTimelinePlaybackBackwardButtonImage");
                timeline.SetResourceReference(Timeline.TimelinePlaybackPauseButtonImageProperty, "ImgTimelinePlaybackPauseButtonImage");
                timeline.SetResourceReference(Timeline.TimelineNavigatePreviousButtonImageProperty, "ImgTimelineNavigatePreviousButtonImage");
                timeline.SetResourceReference(Timeline.TimelineNavigateNextButtonImageProperty, "ImgTimelineNavigateNextButtonImage");
                timeline.SetResourceReference(Timeline.TimelineNavigateFirstButtonImageProperty, "ImgTimelineNavigateFirstButtonImage");
                timeline.SetResourceReference(Timeline.TimelineNavigateLastButtonImageProperty, "ImgTimelineNavigateLastButtonImage");
                timeline.SetResourceReference(Timeline.TimelineNavigatePreviousSequenceButtonImageProperty, "ImgTimelineNavigatePreviousSequenceButtonImage");
                timeline.SetResourceReference(Timeline.TimelineNavigateNextSequenceButtonImageProperty, "ImgTimelineNavigateNextSequenceButtonImage");
                timeline.SetResourceReference(Timeline.TimelineNormalPlaybackSpeedButtonImageProperty, "ImgTimelineNormalPlaybackSpeedButtonImage");
                timeline.SetResourceReference(Timeline.TimelineSetupButtonImageProperty, "ImgTimelineSetupButtonImage");
                timeline.SetResourceReference(Timeline.TimelineControlsDividerImageProperty, "ImgTimelineControlsDividerImage");

                // Resources for the time-selection mode, its markers, the shading outside the
                // selection and the selection info box.
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionToggleModeButtonImageProperty, "ImgTimelineTimeSelectionToggleModeButtonImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionSetTimeButtonImageProperty, "ImgTimelineTimeSelectionSetTimeButtonImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerGradientBeginColorProperty, "TimelineTimeSelectionMarkerGradientBeginColor");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerGradientEndColorProperty, "TimelineTimeSelectionMarkerGradientEndColor");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionExcludedAreaOverlayBrushProperty, "TimelineTimeSelectionExcludedAreaOverlayBrush");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerFromOutOfScopeLeftImageProperty, "ImgTimelineTimeSelectionMarkerFromOutOfScopeLeftImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerCenterOutOfScopeLeftImageProperty, "ImgTimelineTimeSelectionMarkerCenterOutOfScopeLeftImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerToOutOfScopeLeftImageProperty, "ImgTimelineTimeSelectionMarkerToOutOfScopeLeftImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerFromOutOfScopeRightImageProperty, "ImgTimelineTimeSelectionMarkerFromOutOfScopeRightImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerCenterOutOfScopeRightImageProperty, "ImgTimelineTimeSelectionMarkerCenterOutOfScopeRightImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionMarkerToOutOfScopeRightImageProperty, "ImgTimelineTimeSelectionMarkerToOutOfScopeRightImage");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionInfoBackgroundBrushProperty, "TimelineTimeSelectionInfoBackgroundBrush");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionInfoForegroundBrushProperty, "TimelineTimeSelectionInfoForegroundBrush");
                timeline.SetResourceReference(Timeline.TimelineTimeSelectionInfoBorderBrushProperty, "TimelineTimeSelectionInfoBorderBrush");

                // Background and label colours for the two timeline rows.
                timeline.SetResourceReference(Timeline.TimelineTimelinesBackgroundBrushProperty, "TimelineTimelinesBackgroundBrush");
                timeline.SetResourceReference(Timeline.TimelineTimelineLabelBackgroundBrushProperty, "TimelineTimelineLabelBackgroundBrush");
                timeline.SetResourceReference(Timeline.TimelineTimelineLabelForegroundBrushProperty, "TimelineTimelineLabelForegroundBrush");

                // The scroll slider and the playback speed slider share a background image but use
                // different thumb and repeat-button templates.
                timeline.SetResourceReference(Timeline.TimelineSliderThumbTemplateProperty, "HorizontalSliderThumbRoundTemplate");
                timeline.SetResourceReference(Timeline.TimelineSliderBackgroundImageProperty, "HorizontalContinuousSliderBackgroundCenter");
                timeline.SetResourceReference(Timeline.TimelineSliderRepeatButtonLeftTemplateProperty, "HorizontalSliderRepeatButtonLeftMinusTemplate");
                timeline.SetResourceReference(Timeline.TimelineSliderRepeatButtonRightTemplateProperty, "HorizontalSliderRepeatButtonRightPlusTemplate");

                timeline.SetResourceReference(Timeline.TimelinePlaybackSliderThumbTemplateProperty, "HorizontalSliderThumbTemplate");
                timeline.SetResourceReference(Timeline.TimelinePlaybackSliderBackgroundImageProperty, "HorizontalContinuousSliderBackgroundCenter");
                timeline.SetResourceReference(Timeline.TimelinePlaybackSliderRepeatButtonLeftTemplateProperty, "HorizontalSliderRepeatButtonLeftTemplate");
                timeline.SetResourceReference(Timeline.TimelinePlaybackSliderRepeatButtonRightTemplateProperty, "HorizontalSliderRepeatButtonRightTemplate");

                // Brushes and close image for the timeline's popups.
                timeline.SetResourceReference(Timeline.TimelinePopupForegroundBrushProperty, "TimelinePopupForegroundBrush");
                timeline.SetResourceReference(Timeline.TimelinePopupBackgroundBrushProperty, "TimelinePopupBackgroundBrush");
                timeline.SetResourceReference(Timeline.TimelinePopupBorderBrushProperty, "TimelinePopupBorderBrush");
                timeline.SetResourceReference(Timeline.TimelinePopupSeparatorColorProperty, "TimelinePopupSeparatorBrush");
                timeline.SetResourceReference(Timeline.TimelinePopupCloseButtonImageProperty, "ImgTooltipClose");
            }
        }

        /// <summary>
        /// Convenience overload for callers with no plug-in sources: it passes empty source lists
        /// and always replaces the upper timeline as well as the lower one.
        /// </summary>
        public void SetDevices(System.Collections.Generic.IEnumerable<Guid> upperDeviceIds, System.Collections.Generic.IEnumerable<Guid> lowerDeviceIds,
            string upperTimelineLabel, string lowerTimelineLabel, bool? forceNavigationButtonsEnabledState)
        {
            SetDevices(upperDeviceIds, lowerDeviceIds, Enumerable.Empty<VideoOS.Platform.Client.TimelineSequenceSource>(), Enumerable.Empty<VideoOS.Platform.Client.TimelineSequenceSource>(), upperTimelineLabel, lowerTimelineLabel, forceNavigationButtonsEnabledState, redrawUpperTimeline: true);
        }

        /// <summary>
        /// The lower timeline's devices, sources and label are always replaced; the upper ones only
        /// when redrawUpperTimeline is true, otherwise the upper arguments are ignored. The forced
        /// navigation state is always replaced, and the whole timeline is then rebuilt from the
        /// stored values.
        /// </summary>
        public void SetDevices(System.Collections.Generic.IEnumerable<Guid> upperDeviceIds, System.Collections.Generic.IEnumerable<Guid> lowerDeviceIds,
            System.Collections.Generic.IEnumerable<VideoOS.Platform.Client.TimelineSequenceSource> upperDrarivelSequenceSources, System.Collections.Generic.IEnumerable<VideoOS.Platform.Client.TimelineSequenceSource> lowerDrarivelSequenceSources,
            string upperTimelineLabel, string lowerTimelineLabel, bool? forceNavigationButtonsEnabledState, bool redrawUpperTimeline)
        {
            _lowerDeviceIds = lowerDeviceIds;
            _lowerDrarivelSequenceSources = lowerDrarivelSequenceSources;
            _lowerTimelineLabel = lowerTimelineLabel;

            if (redrawUpperTimeline)
            {
                _upperDeviceIds = upperDeviceIds;
                _upperDrarivelSequenceSources = upperDrarivelSequenceSources;
                _upperTimelineLabel = upperTimelineLabel;
            }

            _forceNavigationButtonsEnabledState = forceNavigationButtonsEnabledState;

            UpdateTimelineState();
        }

        /// <summary>
        /// Matches the Id against both the lower and the upper plug-in source lists, returning
        /// false when both are empty.
        /// </summary>
        public bool ContainsDrarivelSequenceSource(Guid id)
        {
            return _lowerDrarivelSequenceSources.Any(s => s.Id == id) || _upperDrarivelSequenceSources.Any(s => s.Id == id);
        }

        /// <summary>
        /// Removes exactly the handlers Init added, so the timeline, option manager, controllers
        /// and browse controller no longer hold this instance through their events.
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

            _applicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
            _applicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            _applicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
            _applicationController.BookmarkChangeEvent -= ApplicationController_BookmarkChangeEvent;
            // The coalescer is stopped and dropped, so bookmark events that still arrive return
            // early in their handler instead of invalidating a closed timeline.
            if (_bookmarkInvalidation != null)
            {
                _bookmarkInvalidation.Stop();
                _bookmarkInvalidation = null;
            }

            _controllerManager.ServiceChannelController.RecordingsChanged -= ServiceChannelController_RecordingsChanged;
            _controllerManager.ServiceChannelController.EdgeJobUpdated -= ServiceChannelController_EdgeJobUpdated;

            _browseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;
            _browseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
            _browseController.PlaybackSpeedChangedEvent -= BrowseController_PlaybackSpeedChangedEvent;
            _browseController.PlaybackPrimaryNavigationSpeedChangedEvent -= BrowseController_PlaybackPrimaryNavigationSpeedChangedEvent;
        }

        /// <summary>
        /// UpdateTimelineState reapplies the selected time zone at its end, so a full rebuild also
        /// picks up the new zone.
        /// </summary>
        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, VideoOS.RemoteClient.Application.Managers.TimeZone.TimeZoneChangedEventArgs e)
        {
            UpdateTimelineState();
        }

        /// <summary>
        /// After a bulk options load any followed option may differ, so both the timeline sources
        /// and the skip-gaps setting are refreshed.
        /// </summary>
        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateTimelineState();
            UpdateBrowseControllerState();
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Each clause is an && pair under ||, so a rebuild happens only when a changed option
            // belongs to a feature whose mode is FollowOption; for example, a ShowMotion change is
            // ignored while motion is forced Enabled or Disabled.
            if (e.HasOptionChanged(OptionId.TimelineStyle_ShowMotion) && _motionFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.TimelineStyle_ShowIncomingAudio) && _incomingAudioFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.TimelineStyle_ShowOutgoingAudio) && _outgoingAudioFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.TimelineStyle_ShowDrarivelData) && _drarivelDataFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.TimelineStyle_ShowBookmarks) && _bookmarksFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.TimelineStyle_ShowDrarivelDataMarker) && _drarivelMarkerFeatureMode == FeatureMode.FollowOption ||
                e.HasOptionChanged(OptionId.TimelineStyle_ShowAllCamerasOnTimelineByDefault) && _allCamerasTimelineFeatureMode == FeatureMode.FollowOption)
            {
                UpdateTimelineState();
            }
            // Skip-gaps touches only the browse controller, so it is checked separately and does
            // not cause a timeline rebuild.
            if (e.HasOptionChanged(OptionId.TimelineFeature_SkipGapsWhenPlaying) && _skipGapsFeatureMode == FeatureMode.FollowOption)
            {
                UpdateBrowseControllerState();
            }
        }

        /// <summary>
        /// Both service channel events carry a device Id and a time range, and only that range of
        /// that device is invalidated.
        /// </summary>
        private void ServiceChannelController_RecordingsChanged(object sender, MessageRecordingsChangedEventArgs e)
        {
            InvalidateTimeLine(e.Data.Id, e.Data.StartTime, e.Data.EndTime);
        }
        private void ServiceChannelController_EdgeJobUpdated(object sender, MessageEdgeJobUpdatedEventArgs e)
        {
            InvalidateTimeLine(e.Data.Id, e.Data.StartTime, e.Data.EndTime);
        }
        private void ApplicationController_BookmarkChangeEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BookmarkChangeEventArgs e)
        {
            // Null after Close, so late bookmark events are dropped.
            if (_bookmarkInvalidation == null)
            {
                return;
            }

            // The bookmark's current range is always queued; when the event also carries a
            // previous range, that one is queued too so a moved or resized bookmark disappears
            // from its old place.
            _bookmarkInvalidation.Add(e.DeviceId, e.TimeBegin, e.TimeEnd);
            if (e.PreviousTimeBegin.HasValue && e.PreviousTimeEnd.HasValue)
            {
                _bookmarkInvalidation.Add(e.DeviceId, e.PreviousTimeBegin.Value, e.PreviousTimeEnd.Value);
            }
        }

        /// <summary>
        /// The camera flags here are all false except the fourth, which in UpdateTimelineState's
        /// calls is the bookmarks flag, so only the bookmark sequence of that camera is rebuilt for
        /// the given range.
        /// </summary>
        private void InvalidateBookmarkRange(Guid deviceId, DateTime timeBegin, DateTime timeEnd)
        {
            List<ISequenceSource> sequenceSources = SequenceSourceFactory
                .CreateSequenceSourceFromCamera(_controllerManager, deviceId, false, false, false, true, false, false)
                .ToList();
            _timeline.InvalidateSequences(sequenceSources, timeBegin, timeEnd);
        }

        /// <summary>
        /// The browse controller may raise this off the UI thread, so the assignment to the WPF
        /// control goes through the application dispatcher.
        /// </summary>
        private void BrowseController_BrowseTimeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                _timeline.Time = e.Time;
            }));
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeEventArgs e)
        {
            SetTimelinePlaybackState(e.PlaybackMode);
        }

        /// <summary>
        /// Maps controller playback modes onto the control; Forward and Reverse map directly, and
        /// every other mode shows as Stopped.
        /// </summary>
        private void SetTimelinePlaybackState(PlaybackModeType playbackModeType)
        {
            switch (playbackModeType)
            {
                case PlaybackModeType.Forward:
                    _timeline.PlaybackState = VideoOS.UI.Common.WPF.Timeline.PlaybackState.Forward;
                    break;
                case PlaybackModeType.Reverse:
                    _timeline.PlaybackState = VideoOS.UI.Common.WPF.Timeline.PlaybackState.Backward;
                    break;
                default:
                    _timeline.PlaybackState = VideoOS.UI.Common.WPF.Timeline.PlaybackState.Stopped;
                    break;
            }
        }

        private void BrowseController_PlaybackSpeedChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs e)
        {
            _timeline.PlaybackSpeed = e.Speed;
        }

        private void BrowseController_PlaybackPrimaryNavigationSpeedChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs e)
        {
            _timeline.PlaybackPrimaryNavigationSpeed = e.Speed;
        }

        /// <summary>
        /// The time is pushed back only when it differs from the controller's time in UTC, so a
        /// time that BrowseController_BrowseTimeChangedEvent put into the timeline and that returns
        /// through this event is not sent back again.
        /// </summary>
        private void _timeline_TimeChanged(object sender, DateTimeEventArgs e)
        {
            if (e.DateTime != _browseController.BrowseTime.ToUniversalTime())
            {
                _browseController.SetBrowseTime(e.DateTime, true, true);
            }
        }

        /// <summary>
        /// Playback is stopped before jumping, so every navigation lands on a still frame; a
        /// navigation type not listed below only stops playback.
        /// </summary>
        private void _timeline_PlaybackNavigationOccurred(object sender, PlaybackNavigationEventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} playback navigation occurred: {PlaybackNavigation}", _windowManager.WindowId, e.PlaybackNavigation);

            _browseController.SetPlaybackMode(PlaybackModeType.Stop, true);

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
        /// The timeline reports the user's play, reverse or stop choice, and this turns it into
        /// controller calls.
        /// </summary>
        private void _timeline_PlaybackStateChanged(object sender, PlaybackStateEventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} playback state changed: {PlaybackState}", _windowManager.WindowId, e.PlaybackState);

            // Stopping also clears the loop interval, so a later play with no selection does not
            // keep looping the earlier range.
            if (e.PlaybackState == VideoOS.UI.Common.WPF.Timeline.PlaybackState.Stopped)
            {
                _browseController.ClearPlaybackLoopInterval();
                _browseController.SetPlaybackMode(PlaybackModeType.Stop, true);
            }
            else
            {
                // A loop is set only when a selection is enabled and the browse time lies inside
                // it, bounds included; with a selection from 10:00 to 10:05, playing at 10:02
                // loops that range, while playing at 10:07 sets no new loop.
                if (_timeline.SelectionState == SelectionState.Enabled && _browseController.BrowseTime >= _timeline.SelectionFromTime && _browseController.BrowseTime <= _timeline.SelectionToTime)
                {
                    _browseController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
                }
                // Any state other than Stopped and Forward is treated as reverse play.
                if (e.PlaybackState == VideoOS.UI.Common.WPF.Timeline.PlaybackState.Forward)
                {
                    _browseController.SetPlaybackMode(PlaybackModeType.Forward, true);
                }
                else
                {
                    _browseController.SetPlaybackMode(PlaybackModeType.Reverse, true);
                }
            }
        }

        /// <summary>
        /// The speed chosen on the timeline is passed to the controller unchanged.
        /// </summary>
        private void _timeline_PlaybackSpeedChanged(object sender, VideoOS.UI.Common.WPF.Timeline.Events.PlaybackSpeedEventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} playback speed changed: {PlaybackSpeed}", _windowManager.WindowId, e.PlaybackSpeed);

            _browseController.SetPlaybackSpeed(e.PlaybackSpeed, true);
        }

        /// <summary>
        /// Turning selection off clears the loop interval; any other selection state sets the loop
        /// to the current selection, whatever the browse time.
        /// </summary>
        private void _timeline_SelectionStateChanged(object sender, EventArgs e)
        {
            _logger.LogDebug("Timeline for window id {WindowId} selection state changed: {SelectionState}", _windowManager.WindowId, _timeline.SelectionState);

            if (_timeline.SelectionState == VideoOS.UI.Common.WPF.Timeline.SelectionState.Disabled)
            {
                _browseController.ClearPlaybackLoopInterval();
            }
            else
            {
                _browseController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
            }
        }

        /// <summary>
        /// Both rows forward the marker's tag to the same handler, which decides the preview kind
        /// by the tag's type.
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
        /// Only runs its checks while a preview is open, comparing the pointer with the point
        /// recorded when that preview was shown.
        /// </summary>
        private void _timeline_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_markerPreviewWindow != null)
            {
                System.Windows.Point currentPosition = e.GetPosition(_timeline);

                // Horizontal drift of more than 5 units in either direction closes the preview;
                // vertically only movement away from the preview counts, since WPF y grows
                // downward. With the preview above and a hover point at y 40, moving to y 46
                // closes it, while moving up to y 20 toward the preview keeps it open.
                if (Math.Abs(currentPosition.X - _markerPreviewHoverPoint.X) > 5 ||  // Mouse moved horizontally
                    _markerPreviewLocation == BookmarkPreviewLocation.Above && currentPosition.Y - _markerPreviewHoverPoint.Y > 5 ||  // Mouse moved vertically for the above case
                    _markerPreviewLocation == BookmarkPreviewLocation.Below && _markerPreviewHoverPoint.Y - currentPosition.Y > 5 )    // Mouse moved vertically for the below case
                {
                    // Close window as we no longer are hovering the marker
                    _markerPreviewWindow.Close();
                }
            }
        }

        /// <summary>
        /// A right click closes any open preview so it does not stay over the context menu area.
        /// </summary>
        private void _timeline_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_markerPreviewWindow != null)
            {
                _markerPreviewWindow.Close();
            }
        }

        /// <summary>
        /// Releases the embedded window manager created for this preview, detaches this handler and
        /// clears the field, which lets the next hover open a new preview.
        /// </summary>
        private void _markerPreviewWindow_Closed(object sender, EventArgs e)
        {
            if (_markerPreviewWindow != null)
            {
                _controllerManager.MultiWindowController.CloseEmbeddedWindowManager(_markerPreviewWindow.EmbeddedWindowManager);
                _markerPreviewWindow.Closed -= _markerPreviewWindow_Closed;
                _markerPreviewWindow = null;
            }
        }

        /// <summary>
        /// Used for recording and edge job changes; unlike bookmark changes these go straight to
        /// the timeline for the device's whole sequence set in the given range.
        /// </summary>
        private void InvalidateTimeLine(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
            {
                _timeline.InvalidateSequences(new List<Guid> { deviceId }, startTime, endTime);
            }));
        }
        
        /// <summary>
        /// Rebuilds all sequence sources from scratch from the stored device lists, plug-in
        /// sources, labels and feature modes; every feature flag is resolved once here so both
        /// timelines use the same values.
        /// </summary>
        private void UpdateTimelineState()
        {
            bool motionEnabled = IsFeatureEnabled(_motionFeatureMode, OptionId.TimelineStyle_ShowMotion);
            bool incomingAudioEnabled = IsFeatureEnabled(_incomingAudioFeatureMode, OptionId.TimelineStyle_ShowIncomingAudio);
            bool outgoingAudioEnabled = IsFeatureEnabled(_outgoingAudioFeatureMode, OptionId.TimelineStyle_ShowOutgoingAudio);
            bool bookmarksEnabled = IsFeatureEnabled(_bookmarksFeatureMode, OptionId.TimelineStyle_ShowBookmarks);
            bool allCamerasEnabled = IsFeatureEnabled(_allCamerasTimelineFeatureMode, OptionId.TimelineStyle_ShowAllCamerasOnTimelineByDefault);
            bool drarivelEnabled = IsFeatureEnabled(_drarivelDataFeatureMode, OptionId.TimelineStyle_ShowDrarivelData);
            bool drarivelMarkerEnabled = IsFeatureEnabled(_drarivelMarkerFeatureMode, OptionId.TimelineStyle_ShowDrarivelDataMarker);

            // The upper bottom line shows audio when either audio direction is on; the lower row's
            // three lines additionally require the all-cameras feature.
            _timeline.ShowUpperTimelineBottomLine = incomingAudioEnabled || outgoingAudioEnabled;
            _timeline.ShowUpperTimelineCustomDataLine = drarivelEnabled;

            _timeline.ShowLowerTimelineTopLine = allCamerasEnabled;
            _timeline.ShowLowerTimelineBottomLine = allCamerasEnabled && (incomingAudioEnabled || outgoingAudioEnabled);
            _timeline.ShowLowerTimelineCustomDataLine = allCamerasEnabled && drarivelEnabled;

            _timeline.UpperTimelineLabel = _upperTimelineLabel;
            _timeline.LowerTimelineLabel = _lowerTimelineLabel;

            // Fresh lists on every call; SetSequenceSources receives them complete, so sources for
            // removed devices or disabled features are not carried over.
            List<ISequenceSource> upperSequenceSources = new List<ISequenceSource>();
            List<ISequenceSource> lowerSequenceSources = new List<ISequenceSource>();

            // Devices that resolve to neither a camera nor a microphone or speaker, including ids
            // the server configuration does not return, add nothing.
            foreach (Guid upperDeviceId in _upperDeviceIds)
            {
                Device device = _applicationController.SystemInformation.ServerConfiguration.GetDevice(upperDeviceId);

                if (device is Camera camera)
                {
                    bool edgePlaybackEnabled = false;
                    bool edgePlaybackAutoLoad = false;
                    // Edge playback and its automatic load are turned on together, and only when
                    // the camera supports edge storage and its access settings allow retrieving
                    // edge recordings.
                    if (camera.EdgeStorageSupported && camera.CameraAccess.RetrieveEdgeRecordings)
                    {
                        edgePlaybackEnabled = true;
                        edgePlaybackAutoLoad = true;
                    }

                    IEnumerable<ISequenceSource> sources = SequenceSourceFactory.CreateSequenceSourceFromCamera(_controllerManager, device.DeviceId,
                        motionEnabled, incomingAudioEnabled, outgoingAudioEnabled, bookmarksEnabled, edgePlaybackEnabled, edgePlaybackAutoLoad);
                    upperSequenceSources.AddRange(sources);
                }
                else if (device is Microphone || device is Speaker)
                {
                    // Audio devices get sources only for the audio directions that are enabled.
                    IEnumerable<ISequenceSource> sources = SequenceSourceFactory.CreateSequenceSourceFromAudio(_controllerManager, device.DeviceId,
                        incomingAudioEnabled, outgoingAudioEnabled);
                    upperSequenceSources.AddRange(sources);
                }
            }

            // Lower devices are processed only with the all-cameras feature on; otherwise the
            // lower row gets no sources at all.
            if (allCamerasEnabled)
            {
                foreach (Guid lowerDeviceId in _lowerDeviceIds)
                {
                    Device device = _applicationController.SystemInformation.ServerConfiguration.GetDevice(lowerDeviceId);
                    if (device is Camera)
                    {
                        // Lower-row cameras never use edge playback, whatever their edge support.
                        IEnumerable<ISequenceSource> sources = SequenceSourceFactory.CreateSequenceSourceFromCamera(_controllerManager, lowerDeviceId,
                            motionEnabled, incomingAudioEnabled, outgoingAudioEnabled, bookmarksEnabled, false, false);
                        lowerSequenceSources.AddRange(sources);
                    }
                    else if (device is Microphone || device is Speaker)
                    {
                        IEnumerable<ISequenceSource> sources = SequenceSourceFactory.CreateSequenceSourceFromAudio(_controllerManager, device.DeviceId,
                            incomingAudioEnabled, outgoingAudioEnabled);
                        lowerSequenceSources.AddRange(sources);
                    }
                }
            }

            // Plug-in sources are skipped entirely when both plug-in features are off.
            if (drarivelEnabled || drarivelMarkerEnabled)
            {
                foreach (VideoOS.Platform.Client.TimelineSequenceSource drarivelTimelineSequence in _upperDrarivelSequenceSources)
                {
                    // A Marker source needs the marker feature and a Ribbon source needs the data
                    // feature; a source of any other type is never added.
                    if ((drarivelTimelineSequence.SourceType == VideoOS.Platform.Client.TimelineSequenceSource.TimelineSequenceSourceType.Marker && drarivelMarkerEnabled) ||
                        (drarivelTimelineSequence.SourceType == VideoOS.Platform.Client.TimelineSequenceSource.TimelineSequenceSourceType.Ribbon && drarivelEnabled))
                    {
                        upperSequenceSources.Add(SequenceSourceFactory.CreateSequenceSourceFromDrarivel(_controllerManager, drarivelTimelineSequence));
                    }
                }

                // Plug-in sources for the lower row follow the same all-cameras rule as lower
                // devices.
                if (allCamerasEnabled)
                {
                    foreach (VideoOS.Platform.Client.TimelineSequenceSource drarivelTimelineSequence in _lowerDrarivelSequenceSources)
                    {
                        if ((drarivelTimelineSequence.SourceType == VideoOS.Platform.Client.TimelineSequenceSource.TimelineSequenceSourceType.Marker && drarivelMarkerEnabled) ||
                            (drarivelTimelineSequence.SourceType == VideoOS.Platform.Client.TimelineSequenceSource.TimelineSequenceSourceType.Ribbon && drarivelEnabled))
                        {
                            lowerSequenceSources.Add(SequenceSourceFactory.CreateSequenceSourceFromDrarivel(_controllerManager, drarivelTimelineSequence));
                        }
                    }
                }
            }

            _timeline.SetSequenceSources(upperSequenceSources, lowerSequenceSources);

            // A forced state wins; otherwise the buttons are enabled only when the upper row got
            // at least one source, plug-in sources included. With no upper devices and no matching
            // plug-in sources they are disabled.
            if (_forceNavigationButtonsEnabledState.HasValue)
            {
                _timeline.UserPlaybackNavigationControlEnabled = _forceNavigationButtonsEnabledState.Value;
            }
            else
            {
                if (upperSequenceSources.Count == 0)
                {
                    _timeline.UserPlaybackNavigationControlEnabled = false;
                }
                else
                {
                    _timeline.UserPlaybackNavigationControlEnabled = true;
                }
            }

            // Reapplied on every rebuild, which is why the time zone handler only needs to call
            // this method.
            _timeline.TimeZone = _applicationController.TimeZoneManager.SelectedTimeZone;
        }

        /// <summary>
        /// Skip-gaps is the only browse controller setting driven from here, resolved with the same
        /// mode and option rule as the timeline features.
        /// </summary>
        private void UpdateBrowseControllerState()
        {
            _browseController.SkipGapsWhenPlaying = IsFeatureEnabled(this._skipGapsFeatureMode, OptionId.TimelineFeature_SkipGapsWhenPlaying);
        }

        /// <summary>
        /// Enabled and Disabled ignore the option; for any other mode the option is read and the
        /// feature is on when the option is missing or set to Show, so an absent option defaults to
        /// on.
        /// </summary>
        private bool IsFeatureEnabled(FeatureMode featureMode, OptionId optionId)
        {
            if (featureMode == FeatureMode.Enabled)
            {
                return true;
            }
            else if (featureMode == FeatureMode.Disabled)
            {
                return false;
            }
            else
            {
                EnumOption option = (EnumOption)_applicationController.OptionManager.GetOption(optionId);
                return option == null || (VideoOS.Common.SharedComponent.Options.OptionShowHide)option.Value == VideoOS.Common.SharedComponent.Options.OptionShowHide.Show;
            }
        }

        /// <summary>
        /// Only one preview may be open at once; a further hover while one is open is ignored until
        /// that window closes and clears the field. The tag decides the kind of preview: a Bookmark
        /// gets a recording preview, a DrarivelDataInfo gets the plug-in's own control, and any other
        /// tag gets nothing.
        /// </summary>
        private void HandleTimelineHovered(object markerTag)
        {
            // A hover while a preview is open is dropped, so moving across nearby markers does not
            // stack windows.
            if (_markerPreviewWindow != null)
            {
                return;
            }

            System.Windows.Point showPosition;

            // Bookmark markers get a recording preview of the bookmark's camera with its begin,
            // trigger and end times.
            VideoOS.Shared.ServerAPI.Bookmark bookmark = markerTag as VideoOS.Shared.ServerAPI.Bookmark;
            if (bookmark != null)
            {
                BookmarkDetails bookmarkDetails = new BookmarkDetails();
                bookmarkDetails.Bookmark = bookmark;
                bookmarkDetails.TimeZone = _applicationController.TimeZoneManager.SelectedTimeZone;
                // The details panel is fixed at 250 units high, and the window is then placed 280
                // units above or below the pointer.
                bookmarkDetails.Height = 250;

                switch (MarkerPreviewLocation)
                {
                    case BookmarkPreviewLocation.Above:
                        // Control.MousePosition is in screen coordinates, so the offset moves the
                        // window vertically on screen: the Above case subtracts, and every other
                        // location adds.
                        showPosition = new System.Windows.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y - 280);
                        break;
                    default:
                        showPosition = new System.Windows.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y + 280);
                        break;
                }

                // Each preview owns its own embedded window manager, created from the workroom's
                // window manager; _markerPreviewWindow_Closed releases it when the window closes.
                VideoOS.RemoteClient.Application.Controllers.WindowManager.IEmbeddedWindowManager embeddedWindowManager = _controllerManager.MultiWindowController.CreateEmbeddedWindowManager(_workroom.WindowManager);
                embeddedWindowManager.WorkroomController.InitializeWorkrooms(new Guid(), null, true);

                RecordingPreviewWindow recordingPreviewWindow = new RecordingPreviewWindow(embeddedWindowManager);
                // The field and Closed handler are set before Show, so a preview that closes at
                // any point after being shown is still cleaned up and clears the field.
                _markerPreviewWindow = recordingPreviewWindow;
                _markerPreviewWindow.Closed += _markerPreviewWindow_Closed;

                recordingPreviewWindow.Show(showPosition, _applicationController.SystemInformation.ServerConfiguration.GetCamera(bookmark.DeviceId), bookmark.TimeBegin.ToUniversalTime(), bookmark.TimeTrigged.ToUniversalTime(), bookmark.TimeEnd.ToUniversalTime(), bookmarkDetails);
                // The hover point is taken relative to the timeline, the same frame
                // _timeline_MouseMove uses, rather than in screen coordinates.
                _markerPreviewHoverPoint = System.Windows.Input.Mouse.GetPosition(_timeline);
                
                // Returns so a bookmark tag is never also tried as plug-in data.
                return;
            }

            // Plug-in markers show the source's own control; a WPF control is preferred, and the
            // other kind is asked for only when none is returned.
            DrarivelDataInfo drarivelDataInfo = markerTag as DrarivelDataInfo;
            if (drarivelDataInfo != null)
            {
                object control = drarivelDataInfo.Source.GetPreviewWpfUserControl(drarivelDataInfo.MarkerId);
                if (control == null)
                {
                    control = drarivelDataInfo.Source.GetPreviewUserControl(drarivelDataInfo.MarkerId);
                }

                // When the source offers no control at all, no window or embedded window manager
                // is created and the field stays null, so the next hover is tried again.
                if (control != null)
                {
                    VideoOS.RemoteClient.Application.Controllers.WindowManager.IEmbeddedWindowManager embeddedWindowManager = _controllerManager.MultiWindowController.CreateEmbeddedWindowManager(_workroom.WindowManager);
                    embeddedWindowManager.WorkroomController.InitializeWorkrooms(new Guid(), null, true);

                    DrarivelMarkerPreviewWindow drarivelMarkerPreviewWindow = new DrarivelMarkerPreviewWindow(embeddedWindowManager, drarivelDataInfo.Source.Title, control);

                    // The offset is half the window's height plus 17; a window 200 units high is
                    // placed 117 units above or below the pointer.
                    switch (MarkerPreviewLocation)
                    {
                        case BookmarkPreviewLocation.Above:
                            showPosition = new System.Windows.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y - (drarivelMarkerPreviewWindow.Height / 2 + 17));
                            break;
                        default:
                            showPosition = new System.Windows.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y + (drarivelMarkerPreviewWindow.Height / 2 + 17));
                            break;
                    }

                    _markerPreviewWindow = drarivelMarkerPreviewWindow;
                    _markerPreviewWindow.Closed += _markerPreviewWindow_Closed;

                    drarivelMarkerPreviewWindow.Show(showPosition);
                    // Recorded after Show, in the same timeline-relative frame that
                    // _timeline_MouseMove compares against.
                    _markerPreviewHoverPoint = System.Windows.Input.Mouse.GetPosition(_timeline);
                }
            }
        }
    }
}
