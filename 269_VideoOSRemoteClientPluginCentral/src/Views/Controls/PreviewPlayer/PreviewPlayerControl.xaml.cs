/*
 * Plays a short preview of one search result's video clip inside a WPF control that is bound to a
 * workroom. The image viewer is built only once the control is loaded and has a workroom, and
 * UpdatePlayer then connects the camera, sets the start time, the stop and loop times and the
 * progress bar, and loads metadata filters. PlaybackTime and Playing are dependency properties
 * whose change callbacks push values into the viewer's async browse controller. Browse-time events
 * from that controller flow back into PlaybackTime and clamp it at the padded clip end. Bounding
 * shapes and metadata object IDs are fetched asynchronously, with at most one bounding-shape fetch
 * running at a time. Dispose cancels both fetches, detaches from the workroom and closes the
 * viewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.PlaybackProgressBar;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.RemoteClient.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.DateTimeHelper;
using DateTime = System.DateTime;
using FlowDirection = System.Windows.FlowDirection;
using ScaleTransform = System.Windows.Media.ScaleTransform;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.PreviewPlayer
{
    /// <summary>
    /// Interaction logic for PreviewPlayer.xaml
    /// </summary>
    public partial class PreviewPlayerControl : UserControl, IDisposable
    {
        /// <summary>
        /// Height in pixels kept for the area below the video. ResizeHeight16x9 subtracts it from
        /// AvailableHeight and also uses it as the smallest cap on the video height.
        /// </summary>
        private const int _lowerSpacingMinHeight = 190;

        /// <summary>
        /// Cancels the metadata object fetch started last. UpdateMetadataObjectIds cancels it and
        /// replaces it each time it runs, so a late result cannot overwrite newer filters.
        /// </summary>
        private System.Threading.CancellationTokenSource _metadataObjectIdsCancellationTokenSource;

        /// <summary>
        /// Marks a bounding-shape fetch in flight: it is non-null from the start of a fetch until
        /// the fetch's continuation resets it to null. UpdateBoundingShapes starts no second fetch
        /// while it is set.
        /// </summary>
        private System.Threading.CancellationTokenSource _boundingShapesCancellationTokenSource;

        /// <summary>
        /// Line brush handed to the bounding-shape factory. It is looked up once in the constructor
        /// and is null if the resource cannot be found.
        /// </summary>
        private readonly Brush _defaultBoundingShapeLineBrush;
        private IImageViewerControlWithOverlay _imageViewerControl;
        /// <summary>
        /// Records whether the clip was playing when the user began dragging the progress bar, so
        /// that finishing the drag can resume playback.
        /// </summary>
        private bool _resumePlaybackAfterUserTimeChangeHasCompleted;
        /// <summary>
        /// Holds the playback time and the played-to-end flag saved when the control became
        /// inactive. UpdatePlayer restores them once and clears this field, instead of resetting to
        /// the trigger time.
        /// </summary>
        private Tuple<DateTime, bool> _inactivePlayingState;
        private bool _dianosticsEnabled;
        /// <summary>
        /// Set when an update is requested while a fetch is running. The running fetch's
        /// continuation then runs UpdateBoundingShapes(false) once more.
        /// </summary>
        private bool _updateBoundingShapePending;
        private bool _disposed;

        /// <summary>
        /// Gets the play button command.
        /// </summary>
        /// <value>Click command for the play button</value>
        public DelegateCommand PlayButtonCommand { get; }

        /// <summary>
        /// Gets the play button command.
        /// </summary>
        /// <value>Click command for the play back sync button</value>
        public DelegateCommand PlayBackSyncButtonCommand { get; }

        /// <summary>
        /// Is the play back sync button visible?
        /// </summary>
        public Visibility PlayBackSyncButtonVisible => IsPlaybackTabAllowed ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Is the play back sync button enabled?
        /// </summary>
        internal bool PlayBackSyncButtonEnabled
        {
            get { return (bool)GetValue(PlayBackSyncButtonEnabledProperty); }
            set { SetValue(PlayBackSyncButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Written only by UpdatePlayBackSyncButtonEnabled, and re-evaluated when the search result
        /// or the workroom's selected view changes.
        /// </summary>
        internal static readonly DependencyProperty PlayBackSyncButtonEnabledProperty =
            DependencyProperty.Register(nameof(PlayBackSyncButtonEnabled), typeof(bool), typeof(PreviewPlayerControl), new PropertyMetadata(false));

        public static readonly DependencyProperty WorkroomProperty =
            DependencyProperty.Register(nameof(Workroom), typeof(IWorkroom), typeof(PreviewPlayerControl), new PropertyMetadata(null, WorkroomChanged));

        /// <summary>
        /// Moves the SelectedViewChanged subscription from the old workroom to the new one, then
        /// rebuilds the viewer, because the viewer is constructed against a specific workroom.
        /// CreateImageViewerControl does nothing until the control is loaded, so setting the
        /// workroom before Loaded is deferred to the Loaded handler.
        /// </summary>
        private static void WorkroomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var previewPlayerControl = (PreviewPlayerControl)d;
            if (e.OldValue is IWorkroom oldWorkroom)
                oldWorkroom.WindowManager.WindowViewSelection.SelectedViewChanged -= previewPlayerControl.WindowViewSelection_SelectedViewChanged;
            if (e.NewValue is IWorkroom newWorkroom)
                newWorkroom.WindowManager.WindowViewSelection.SelectedViewChanged += previewPlayerControl.WindowViewSelection_SelectedViewChanged;

            previewPlayerControl.CreateImageViewerControl();
        }

        [NotNull]
        public IWorkroom Workroom
        {
            get { return (IWorkroom)GetValue(WorkroomProperty); }
            set { SetValue(WorkroomProperty, value); }
        }

        /// <summary>
        /// Reads through Workroom, so it needs Workroom to be set; with a null Workroom this throws
        /// a NullReferenceException.
        /// </summary>
        [NotNull]
        public IControllerManager ControllerManager => Workroom.WindowManager.ControllerManager;

        [NotNull]
        private IApplicationController ApplicationController => ControllerManager.ApplicationController;

        public static readonly DependencyProperty SearchResultsAvailableProperty =
            DependencyProperty.Register(nameof(SearchResultsAvailable), typeof(bool), typeof(PreviewPlayerControl), new PropertyMetadata(false));

        /// <summary>
        /// Gets/sets whether search results are available.
        /// </summary>
        public bool SearchResultsAvailable
        {
            get { return (bool)GetValue(SearchResultsAvailableProperty); }
            set { SetValue(SearchResultsAvailableProperty, value); }
        }

        /// <summary>
        /// Every change of the result moves the DataChanged subscription and refreshes the player,
        /// the sync button and the bounding shapes.
        /// </summary>
        public static readonly DependencyProperty SearchResultProperty =
            DependencyProperty.Register(nameof(SearchResult), typeof(ISearchResultDataWrapper), typeof(PreviewPlayerControl),
                new PropertyMetadata(null, (d, e) => ((PreviewPlayerControl)d).SearchResultPropertyChanged(e)));

        /// <summary>
        /// Gets/sets the search result to preview.
        /// </summary>
        public ISearchResultDataWrapper SearchResult
        {
            get { return (ISearchResultDataWrapper)GetValue(SearchResultProperty); }
            set { SetValue(SearchResultProperty, value); }
        }

        public static readonly DependencyProperty ShowBoundingBoxesProperty =
            DependencyProperty.Register(nameof(ShowBoundingBoxes), typeof(bool), typeof(PreviewPlayerControl),
                new PropertyMetadata(false, (d, e) => ((PreviewPlayerControl)d).ShowBoundingBoxesPropertyChanged(e)));

        /// <summary>
        /// Should bounding boxes be shown when available?
        /// </summary>
        public bool ShowBoundingBoxes
        {
            get { return (bool)GetValue(ShowBoundingBoxesProperty); }
            set { SetValue(ShowBoundingBoxesProperty, value); }
        }

        /// <summary>
        /// Only the change to true acts, by pausing and saving the position. Going active again
        /// does nothing here; the saved position is restored by the next UpdatePlayer.
        /// </summary>
        public static readonly DependencyProperty InactiveProperty =
            DependencyProperty.Register(nameof(Inactive), typeof(bool), typeof(PreviewPlayerControl), new PropertyMetadata(false, (d, e) => ((PreviewPlayerControl)d).InactivePropertyChanged(d, e)));

        /// <summary>
        /// Sets if the control should reset the playback when changing inactive and keep playback when changing active.
        /// </summary>
        public bool Inactive
        {
            get { return (bool)GetValue(InactiveProperty); }
            set { SetValue(InactiveProperty, value); }
        }

        /// <summary>
        /// Each change clears ClipPlayedToEnd and seeks the browse controller without stopping
        /// playback. WPF calls the callback only when the value actually differs.
        /// </summary>
        public static readonly DependencyProperty PlaybackTimeProperty =
            DependencyProperty.Register(nameof(PlaybackTime), typeof(DateTime), typeof(PreviewPlayerControl),
                new PropertyMetadata(default(DateTime), (d, e) => ((PreviewPlayerControl)d).PlaybackTimePropertyChanged()));

        public DateTime PlaybackTime
        {
            get { return (DateTime)GetValue(PlaybackTimeProperty); }
            set { SetValue(PlaybackTimeProperty, value); }
        }

        /// <summary>
        /// Each change switches the browse controller between forward playback and stop.
        /// </summary>
        public static readonly DependencyProperty PlayingProperty =
            DependencyProperty.Register(nameof(Playing), typeof(bool), typeof(PreviewPlayerControl),
                new PropertyMetadata(false, (d, e) => ((PreviewPlayerControl)d).PlayingPropertyChanged()));

        public bool Playing
        {
            get { return (bool)GetValue(PlayingProperty); }
            set { SetValue(PlayingProperty, value); }
        }

        /// <summary>
        /// True after playback reached the padded end time. The play button then rewinds to the
        /// padded start before it toggles Playing.
        /// </summary>
        public static readonly DependencyProperty ClipPlayedToEndProperty =
            DependencyProperty.Register(nameof(ClipPlayedToEnd), typeof(bool), typeof(PreviewPlayerControl), new PropertyMetadata(false));

        public bool ClipPlayedToEnd
        {
            get { return (bool)GetValue(ClipPlayedToEndProperty); }
            set { SetValue(ClipPlayedToEndProperty, value); }
        }

        /// <summary>
        /// Supplies tooltip text for times on the progress bar. The constructor sets it to
        /// GenerateTimeTooltip.
        /// </summary>
        public static readonly DependencyProperty CustomTooltipFunctionProperty =
            DependencyProperty.Register(nameof(CustomTooltipFunction), typeof(Func<DateTime, bool, List<PlaybackProgressBarMarker>, string>), typeof(PreviewPlayerControl), new PropertyMetadata(null));

        public Func<DateTime, bool, List<PlaybackProgressBarMarker>, string> CustomTooltipFunction
        {
            get { return (Func<DateTime, bool, List<PlaybackProgressBarMarker>, string>)GetValue(CustomTooltipFunctionProperty); }
            set { SetValue(CustomTooltipFunctionProperty, value); }
        }

        /// <summary>
        /// Set to true by UpdatePlayer when the result's camera lacks the browse right, and back to
        /// false when the right is present.
        /// </summary>
        public static readonly DependencyProperty hideProperty =
            DependencyProperty.Register(nameof(Hide), typeof(bool), typeof(PreviewPlayerControl), new PropertyMetadata(false));

        public bool Hide
        {
            get { return (bool)GetValue(hideProperty); }
            set { SetValue(hideProperty, value); }
        }

        /// <summary>
        /// Recomputes the video height from the current width each time the available height
        /// changes.
        /// </summary>
        public static readonly DependencyProperty AvailableHeightProperty =
            DependencyProperty.Register(nameof(AvailableHeight), typeof(double), typeof(PreviewPlayerControl),
                new PropertyMetadata(0d, (o, args) =>
                {
                    var previewPlayerControl = o as PreviewPlayerControl;
                    previewPlayerControl.ResizeHeight16x9(previewPlayerControl.ActualWidth);
                }));

        public double AvailableHeight
        {
            get { return (double)GetValue(AvailableHeightProperty); }
            set { SetValue(AvailableHeightProperty, value); }
        }

        /// <summary>
        /// Raised on a double-click in the video, with the content control that hosts the video as
        /// the event content.
        /// </summary>
        public event EventHandler<VideoDoubleClickedEventArgs> VideoDoubleClicked;

        public PreviewPlayerControl()
        {
            // Both commands start disabled. UpdatePlayer enables them only when a result with a
            // browsable camera is shown.
            PlayButtonCommand = new DelegateCommand(_ => PlayButtonCommandExecuted()) { Enabled = false };
            PlayBackSyncButtonCommand = new DelegateCommand(_ => PlaybackSyncButtonCommandExecuted()) { Enabled = false };

            InitializeComponent();

            // TryFindResource returns null when no resource with this key is found in scope.
            _defaultBoundingShapeLineBrush =
                (Brush)TryFindResource("ScSearchBoundingShapeBrush");

            CustomTooltipFunction = GenerateTimeTooltip;

            // With diagnostics enabled, the time of each displayed image is shown in
            // _imageTimeTextBlock, which is filled in the recorded-image event.
            if (ClientApplicationConfiguration.EnableDiagnostics)
            {
                _dianosticsEnabled = true;
                _imageTimeTextBlock.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Formats times in the selected time zone. "T" (time only) is used unless the padded clip
        /// spans two calendar days in that zone; for example, a clip padded from 23:55 to 00:05
        /// gives different "d" strings and so uses "G", which includes the date.
        /// </summary>
        protected string GenerateTimeTooltip(DateTime time, bool isMouseOverKnob, List<PlaybackProgressBarMarker> markers)
        {
            string formatter = "T";
            if (SearchResult != null)
            {
                string triggerDay = DateTimeFormatter.ConvertAndFormat("d", ApplicationController.TimeZoneManager.SelectedTimeZone,
                    SearchResult.BeginTimeWithPadding);
                string endDay = DateTimeFormatter.ConvertAndFormat("d", ApplicationController.TimeZoneManager.SelectedTimeZone,
                    SearchResult.EndTimeWithPadding);
                if (triggerDay != endDay)
                    formatter = "G";
            }

            // Outside the knob, when markers lie under the mouse, shows marker text instead of the
            // plain time.
            if (!isMouseOverKnob && markers.Any())
            {
                // The single-line form is chosen by the count of the progress bar's own Markers,
                // and it takes its tooltip from that collection and its timestamp from the markers
                // argument.
                if (_playbackProgressBar.Markers.Count() == 1)
                {
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Properties.Strings.PreviewPlayer_TooltipMarkerFormat,
                        _playbackProgressBar.Markers.First().ToolTip,
                        DateTimeFormatter.ConvertAndFormat(formatter, ApplicationController.TimeZoneManager.SelectedTimeZone, markers.First().Timestamp));
                }
                // For several markers, builds one "tooltip, time" line per marker and joins the
                // lines with newlines.
                var toolTips = new List<string>();
                foreach (var marker in markers)
                {
                    string toolTip = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Properties.Strings.PreviewPlayer_TooltipMarkerFormat,
                        marker.ToolTip,
                        DateTimeFormatter.ConvertAndFormat(formatter, ApplicationController.TimeZoneManager.SelectedTimeZone, marker.Timestamp));
                    toolTips.Add(toolTip);
                }

                return string.Join(Environment.NewLine, toolTips);
            }

            return DateTimeFormatter.ConvertAndFormat(formatter, ApplicationController.TimeZoneManager.SelectedTimeZone, time);
        }

        private void WindowViewSelection_SelectedViewChanged(object sender, Application.Controllers.ViewSelection.SelectedViewChangedEventArgs e)
        {
            UpdatePlayBackSyncButtonEnabled();
        }

        /// <summary>
        /// Sync is enabled only when there is a result, a workroom, and a last shared view that is
        /// not a camera view.
        /// </summary>
        private void UpdatePlayBackSyncButtonEnabled()
        {
            PlayBackSyncButtonEnabled = SearchResult != null
                                        && Workroom != null
                                        && Workroom.WindowManager.WindowViewSelection.LastSharedView != null
                                        && Workroom.WindowManager.WindowViewSelection.LastSharedView.ViewType != Application.Data.Configuration.View.ViewTypes.CameraView;
        }

        /// <summary>
        /// The viewer is created on Loaded and closed on Unloaded, so every reload builds a fresh
        /// viewer.
        /// </summary>
        private void PreviewPlayerControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            CreateImageViewerControl();
        }

        private void PreviewPlayerControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseImageViewerControl();
        }

        private void _imageViewerContentControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeHeight16x9(e.NewSize.Width);
        }

        /// <summary>
        /// Fits a 16:9 frame to the width, capped by the space left above the lower area. With
        /// AvailableHeight 600 and width 800, the cap is max(410, 190) = 410 and 16:9 gives 450, so
        /// the height is 410. With AvailableHeight 300, the cap becomes the floor of 190.
        /// </summary>
        private void ResizeHeight16x9(double newWidth)
        {
            double remainingSpace = Math.Max(AvailableHeight - _lowerSpacingMinHeight, _lowerSpacingMinHeight); //Prevent negative values 

            _imageViewerContentControl.Height = Math.Min(newWidth / (16.0 / 9), remainingSpace);
        }

        /// <summary>
        /// After the clip has played to its end, pressing play rewinds to the padded start first,
        /// so the toggle restarts the clip rather than pausing at the end.
        /// </summary>
        private void PlayButtonCommandExecuted()
        {
            if (ClipPlayedToEnd)
            {
                PlaybackTime = SearchResult.BeginTimeWithPadding;
                ClipPlayedToEnd = false;
            }

            Playing = !Playing;
        }

        /// <summary>
        /// TrySwitchMasterWorkroom returns null when there is no workroom to switch to, and then
        /// nothing happens.
        /// </summary>
        private void PlaybackSyncButtonCommandExecuted()
        {
            //find the other main workspace, and set the browse time to our current time, then switch to 'Browse' mode

            IWorkroom workRoom = ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController
                .TrySwitchMasterWorkroom(WorkSpaceController.WsViewId);
            if (workRoom == null)
                return;

            // Sets the other workroom to this preview's current time and switches it to playback
            // mode.
            workRoom.BrowseController.SetBrowseTime(PlaybackTime, true, true);
            workRoom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);

            //track feature usage
            ClientControl.Instance.TelemetryClient.TrackEvent("Sync timeline action",
                new Dictionary<string, string>
                {
                    {"Window Number", Workroom.WindowManager.WindowNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {"Workroom Type", workRoom.WorkSpaceItem.Id.ToString()}
                });
        }

        /// <summary>
        /// Pauses during a drag on the progress bar so that playback does not move the knob under
        /// the user. The completed handler resumes playback only if it was playing when the drag
        /// began.
        /// </summary>
        private void PlaybackProgressBar_OnTimeChangeByUserInitiated(object sender, EventArgs e)
        {
            _resumePlaybackAfterUserTimeChangeHasCompleted = Playing;
            Playing = false;
        }

        private void PlaybackProgressBar_OnTimeChangeByUserCompleted(object sender, EventArgs e)
        {
            if (_resumePlaybackAfterUserTimeChangeHasCompleted)
                Playing = true;
        }

        /// <summary>
        /// Mirrors the controller's time into PlaybackTime, which feeds it back to the controller
        /// without stopping playback. At or past the padded end, playback stops and the time is
        /// clamped: with the end at 10:00:05 and an event at 10:00:06, Playing becomes false,
        /// PlaybackTime becomes 10:00:05 and ClipPlayedToEnd becomes true.
        /// </summary>
        private void AsyncBrowseController_BrowseTimeChangedEvent(object sender, Application.Controllers.BrowseController.TimeEventArgs e)
        {
            if (SearchResult != null)
            {
                if (e.Time >= SearchResult.EndTimeWithPadding)
                {
                    Playing = false;
                    PlaybackTime = SearchResult.EndTimeWithPadding;
                    // This must follow the PlaybackTime assignment, because that assignment's
                    // callback resets ClipPlayedToEnd to false.
                    ClipPlayedToEnd = true;
                }
                else
                {
                    PlaybackTime = e.Time;
                }
            }
        }

        private void SearchResultPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old wrapper stops its later data changes from refreshing this
            // control.
            if (e.OldValue is ISearchResultDataWrapper oldWrapper)
                oldWrapper.DataChanged -= SearchResultData_DataChanged;
            if (e.NewValue is ISearchResultDataWrapper newWrapper)
                newWrapper.DataChanged += SearchResultData_DataChanged;

            UpdatePlayer();
            UpdatePlayBackSyncButtonEnabled();
            // true clears the old result's shapes at once, so they never appear over the new clip.
            UpdateBoundingShapes(true);
        }

        private void ShowBoundingBoxesPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdatePlayer();
            UpdateBoundingShapes(true);
        }

        private void SearchResultData_DataChanged(object sender, EventArgs e)
        {
            UpdatePlayer();
            UpdateBoundingShapes(true);
        }

        /// <summary>
        /// Any new time means the clip is no longer at its end, so the flag is cleared before
        /// seeking.
        /// </summary>
        private void PlaybackTimePropertyChanged()
        {
            ClipPlayedToEnd = false;
            _imageViewerControl.AsyncBrowseController.SetBrowseTime(PlaybackTime, stopPlayback: false);
        }

        private void PlayingPropertyChanged()
        {
            // Playing plays forward; paused stops, which shows single frames.
            _imageViewerControl.AsyncBrowseController.SetPlaybackMode(Playing ? PlaybackModeType.Forward : PlaybackModeType.Stop, true);
        }

        /// <summary>
        /// Method that handles the change between active and inactive state.
        /// </summary>
        private void InactivePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Pauses first, then stores the current time and end flag for UpdatePlayer to restore.
            if ((bool)e.NewValue)
            {
                Playing = false;
                _inactivePlayingState = new Tuple<DateTime, bool>(PlaybackTime, ClipPlayedToEnd);
            }
        }

        /// <summary>
        /// Brings the viewer in line with SearchResult. It reconnects only when the camera changed,
        /// then sets the time, the stop and loop times, auto-play and the metadata filters. It is
        /// called by CreateImageViewerControl and on result, data and bounding-box setting changes.
        /// </summary>
        private void UpdatePlayer()
        {
            // Without a viewer there is nothing to update; CreateImageViewerControl calls this
            // again once it has built one.
            if (_imageViewerControl == null)
                return;

            // Resets any digital zoom, so each update starts unzoomed.
            Workroom.DigitalZoomController.DigitalZoomPtz(VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes.UnZoomAll);

            Camera camera = null;
            MetadataDevice metadataDevice = null;
            // Resolves the camera from the result item's object ID and takes the first related
            // metadata device, if any.
            if (SearchResult != null && SearchResult.Item != null)
            {
                camera = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(SearchResult.Item.FQID.ObjectId);
                metadataDevice = (MetadataDevice)camera?.RelatedDevices.FirstOrDefault(x => x is MetadataDevice);
            }

            // Both commands need a result and a camera the user may browse.
            PlayButtonCommand.Enabled = PlayBackSyncButtonCommand.Enabled = SearchResult != null && camera != null && camera.CameraAccess.Browse;

            // The same camera keeps its connection; only the time state below is reset.
            if (_imageViewerControl.CameraDevice != camera)
            {
                // Closes the old camera's session. The overlay ID belonged to that session, so it
                // is reset to Empty.
                if (_imageViewerControl.CameraDevice != null)
                {
                    _imageViewerControl.Disconnect(true);
                    _imageViewerControl.Close();
                    _imageViewerControl.CameraDevice = null;
                    _shapesOverlayId = Guid.Empty;
                }

                if (camera != null)
                {
                    // Without the browse right the viewer is still created, but Hide is set and an
                    // info text naming the camera is shown.
                    if (!camera.CameraAccess.Browse)
                    {
                        Hide = true;
                        _imageViewerControl.InfoText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Strings.PreviewPlayerControlBrowseNotAllowed, camera.Name);
                    }
                    else
                    {
                        Hide = false;
                    }

                    _imageViewerControl.ViewItem = CreateCameraViewItem(camera, true);

                    _imageViewerControl.CameraDevice = camera;
                    _imageViewerControl.Create(ImageViewerType.CentralizedSearchPreview);

                    // Panoramic cameras get no shapes overlay, so _shapesOverlayId stays Empty and
                    // UpdateBoundingShapes returns at once for them.
                    if (!camera.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        _shapesOverlayId = _imageViewerControl.ShapesOverlayAdd(new List<Shape>(), new VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters { FollowDigitalZoom = true });
                    }

                    _imageViewerControl.UpdateStates();
                    _imageViewerControl.Initialize();
                    _imageViewerControl.Connect();
                    _imageViewerContentControl.Visibility = Visibility.Visible;
                }
                else
                {
                    _imageViewerContentControl.Visibility = Visibility.Collapsed;
                }
            }

            // Restores a position saved on going inactive exactly once. Otherwise the player is
            // paused at the trigger time, or at DateTime.MinValue when there is no result.
            if (_inactivePlayingState != null)
            {
                _imageViewerControl.AsyncBrowseController.SetBrowseTime(_inactivePlayingState.Item1, stopPlayback: false);
                PlaybackTime = _inactivePlayingState.Item1;
                ClipPlayedToEnd = _inactivePlayingState.Item2;
                _inactivePlayingState = null;
            }
            else
            {
                Playing = false;
                ClipPlayedToEnd = false;
                PlaybackTime = SearchResult?.TriggerTime ?? DateTime.MinValue;
            }

            // The progress bar and the browse limits are refreshed after the time is set.
            // SetBrowseControllerPlaybackTimes may then override Playing and PlaybackTime for
            // auto-play.
            UpdatePlaybackProgressBar();
            SetBrowseControllerPlaybackTimes();

            UpdateMetadataObjectIds(metadataDevice);
        }

        /// <summary>
        /// Empty when the current viewer has no shapes overlay; no viewer yet, panoramic lenses or
        /// a closed session all leave it Empty.
        /// </summary>
        private Guid _shapesOverlayId = Guid.Empty;

        /// <summary>
        /// If the wrapper provides bounding shapes, draws or updates the bounding boxes in the image viewer control based on <see cref="SearchResult"/>
        /// and <see cref="ShowBoundingBoxes"/>.
        /// Otherwise it does nothing.
        /// </summary>
        /// <param name="clearCurrent"><c>true</c> when current bounding shapes should be cleared at once and new ones will be
        /// drawn when they are available. Otherwise <c>false</c> when the current bounding shapes are kept on the overlay until
        /// the new ones are available.</param>
        private void UpdateBoundingShapes(bool clearCurrent)
        {
            // Without an overlay there is nowhere to draw shapes.
            if (_shapesOverlayId == Guid.Empty)
            {
                return;
            }

            if (clearCurrent)
            {
                _imageViewerControl.ShapesOverlayUpdate(_shapesOverlayId, Enumerable.Empty<Shape>().ToList());
            }

            // A fetch is already running: only a rerun is queued. With clearCurrent the running
            // fetch is also cancelled, and its continuation then starts the queued rerun.
            if (_boundingShapesCancellationTokenSource != null)
            {
                _updateBoundingShapePending = true;

                if (clearCurrent)
                {
                    // We cancel the running task to avoid having unused results being generated during the cancellation wait
                    _boundingShapesCancellationTokenSource.Cancel();
                }

                return;
            }


            // MinCompatibilityTime means no image has been shown yet. With no image, no result or
            // bounding boxes turned off, the overlay is emptied instead of fetching.
            DateTime imageTime = _imageViewerControl.CurrentImageTime;
            if (ShowBoundingBoxes
                && SearchResult != null
                && imageTime != Application.Common.TimeConverter.MinCompatibilityTime)
            {
                _boundingShapesCancellationTokenSource = new CancellationTokenSource();
                // Shapes are requested for the shown image time and scaled to the viewer's paint
                // size, so they line up with the drawn frame.
                var task = SearchResult.GetBoundingShapesAsync(
                    SearchResultDataExtensions.BoundingShapeSources.FromBoundingShapes,
                    imageTime,
                    new System.Windows.Size(_imageViewerControl.PaintSize.Width, _imageViewerControl.PaintSize.Height),
                    _defaultBoundingShapeLineBrush,
                    null,
                    _boundingShapesCancellationTokenSource.Token);

                // The continuation runs on the synchronization context captured here (the UI
                // thread), so it can touch the overlay. Results are applied only if the fetch
                // completed, was not cancelled and the viewer still exists.
                task.ContinueWith(_ =>
                {
                    if (task.Status == TaskStatus.RanToCompletion
                        && _boundingShapesCancellationTokenSource != null
                        && !_boundingShapesCancellationTokenSource.Token.IsCancellationRequested
                        && _imageViewerControl != null)
                    {
                        _imageViewerControl.ShapesOverlayUpdate(_shapesOverlayId, task.Result.Cast<Shape>().ToList());
                    }

                    // Reset on success, fault and cancellation alike, so that the next call can
                    // start a fetch.
                    _boundingShapesCancellationTokenSource = null; // This is used even in cancellation case

                    // The queued rerun passes false, so the current shapes stay visible until
                    // their replacements arrive.
                    if (_updateBoundingShapePending)
                    {
                        _updateBoundingShapePending = false;
                        UpdateBoundingShapes(false);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                _imageViewerControl.ShapesOverlayUpdate(_shapesOverlayId, Enumerable.Empty<Shape>().ToList());
            }
        }


        /// <summary>
        /// Updates the metadata object IDs that are supplied to the image viewer control. <see cref="IImageViewerControl.BoundingBoxFilters"/> 
        /// property is updated accordingly.
        /// </summary>
        /// <param name="metadataDevice">Metadata device that should be used</param>
        private void UpdateMetadataObjectIds(MetadataDevice metadataDevice)
        {
            // Cancels the previous fetch so that its result is discarded.
            _metadataObjectIdsCancellationTokenSource?.Cancel();

            // Filters are emptied at once and filled only when the new fetch completes, so old
            // filters never apply to a new result.
            _imageViewerControl.BoundingBoxFilters = new List<SearchResultDataMetadataObjects>();
            if (ShowBoundingBoxes && SearchResult != null && metadataDevice != null)
            {
                _metadataObjectIdsCancellationTokenSource = new System.Threading.CancellationTokenSource();
                CancellationToken cancellationToken = _metadataObjectIdsCancellationTokenSource.Token;
                var task = SearchResult.GetMetadataObjectsAsync(cancellationToken);
                // Passing the token to ContinueWith skips the continuation if cancellation happens
                // before it is scheduled; the inner check covers cancellation after that.
                task.ContinueWith(_ =>
                {
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        _imageViewerControl.BoundingBoxFilters =
                            task.Result.ToList();
                    }
                }, cancellationToken, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Makes the progress bar's min time, max time and markers, and the duration text, re-read
        /// their binding sources after the result changed.
        /// </summary>
        private void UpdatePlaybackProgressBar()
        {
            BindingOperations.GetBindingExpression(_playbackProgressBar, PlaybackProgressBar.MinTimeProperty)?.UpdateTarget();
            BindingOperations.GetBindingExpression(_playbackProgressBar, PlaybackProgressBar.MaxTimeProperty)?.UpdateTarget();
            BindingOperations.GetBindingExpression(_playbackProgressBar, PlaybackProgressBar.MarkersProperty)?.UpdateTarget();
            BindingOperations.GetMultiBindingExpression(_resultDuration, TextBlock.TextProperty)?.UpdateTarget();
        }

        /// <summary>
        /// With the loop option set to Yes and a result present, playback loops over the padded
        /// interval and the stop times are unbounded. Otherwise it stops at the padded bounds, or
        /// is unbounded with no result, and any loop is cleared.
        /// </summary>
        private void SetBrowseControllerPlaybackTimes()
        {
            var optionForLooping = ApplicationController?.OptionManager?.GetOption(OptionId.LoopVideoClip) as EnumOption;
            if (optionForLooping?.Value is OptionYesNo && ((OptionYesNo)optionForLooping.Value) == OptionYesNo.Yes && SearchResult != null)
            {
                _imageViewerControl.AsyncBrowseController.SetPlaybackLoopInterval(SearchResult.BeginTimeWithPadding, SearchResult.EndTimeWithPadding);
                _imageViewerControl.AsyncBrowseController.SetPlaybackStopTimes(DateTime.MinValue, DateTime.MaxValue);
            }
            else
            {
                _imageViewerControl.AsyncBrowseController.SetPlaybackStopTimes(SearchResult?.BeginTimeWithPadding ?? DateTime.MinValue, SearchResult?.EndTimeWithPadding ?? DateTime.MaxValue);
                _imageViewerControl.AsyncBrowseController.ClearPlaybackLoopInterval();
            }

            // With a result, auto-play rewinds to the padded start and plays; otherwise playback
            // is paused. With no result, Playing is left unchanged.
            if (SearchResult != null)
            {
                var optionAutoPlay = ApplicationController?.OptionManager?.GetOption(OptionId.AutoPlayPreview) as EnumOption;
                if (optionAutoPlay?.Value is OptionYesNo && ((OptionYesNo)optionAutoPlay.Value) == OptionYesNo.Yes)
                {
                    PlaybackTime = SearchResult.BeginTimeWithPadding;
                    Playing = true;
                }
                else
                {
                    Playing = false;
                }
            }
        }

        /// <summary>
        /// Runs from both WorkroomChanged and Loaded, and acts only when the workroom is set and
        /// the control is loaded, whichever of the two happens last. Any existing viewer is closed
        /// first, so only one viewer is subscribed at a time.
        /// </summary>
        private void CreateImageViewerControl()
        {
            if (Workroom != null && IsLoaded)
            {
                if (_imageViewerControl != null)
                    CloseImageViewerControl();

                _imageViewerControl = CreateImageViewer(Workroom);

                _imageViewerControl.AsyncBrowseController.BrowseTimeChangedEvent += AsyncBrowseController_BrowseTimeChangedEvent;
                _imageViewerControl.DoubleClickEvent += ImageViewerOnDoubleClick;
                _imageViewerControl.OnImageOrPaintSizeChanged += _imageViewerControl_OnImageOrPaintSizeChanged;
                _imageViewerControl.ImageViewerRecordedImageDisplayedEvent += _imageViewerControl_ImageViewerRecordedImageDisplayedEvent;
                _imageViewerControl.AsyncBrowseController.SkipGapsWhenPlaying = false; //do not jump to the next possible image if it is outside the loop range

                _imageViewerContentControl.Content = _imageViewerControl.WpfPanel;

                // Mirrors the play button icon in right-to-left layouts.
                if (RtlUtility.SelectedFlowDirection == FlowDirection.RightToLeft)
                    _playButtonScaleTransform.ScaleX = -1;
                UpdatePlayer();
            }
        }

        /// <summary>
        /// Unsubscribes the viewer's handlers, closes and disposes it, and drops the overlay ID
        /// that belonged to it. Nothing happens when there is no viewer.
        /// </summary>
        private void CloseImageViewerControl()
        {
            if (_imageViewerControl != null)
            {
                _imageViewerControl.DoubleClickEvent -= ImageViewerOnDoubleClick;
                _imageViewerControl.OnImageOrPaintSizeChanged -= _imageViewerControl_OnImageOrPaintSizeChanged;
                _imageViewerControl.ImageViewerRecordedImageDisplayedEvent -= _imageViewerControl_ImageViewerRecordedImageDisplayedEvent;

                _imageViewerControl.Close();
                _shapesOverlayId = Guid.Empty;
                _imageViewerControl.Dispose();
                _imageViewerControl = null;
            }
        }

        /// <summary>
        /// A new image or paint size changes where shapes must be drawn, so the old ones are
        /// cleared and fetched again.
        /// </summary>
        private void _imageViewerControl_OnImageOrPaintSizeChanged(object sender, EventArgs e)
        {
            UpdateBoundingShapes(true);
        }

        /// <summary>
        /// Each displayed recorded frame refreshes the shapes without clearing them first, so boxes
        /// follow playback without flicker.
        /// </summary>
        private void _imageViewerControl_ImageViewerRecordedImageDisplayedEvent(object sender, RecordedImageDisplayedEventArgs e)
        {
            UpdateBoundingShapes(false);

            if (_dianosticsEnabled)
                _imageTimeTextBlock.Text = ApplicationController.TimeZoneManager.ConvertAndFormat(
                    "G",
                    _imageViewerControl.CurrentImageTime,
                    true, false);
        }

        private void ImageViewerOnDoubleClick(object sender, EventArgs e)
        {
            VideoDoubleClicked?.Invoke(this, new VideoDoubleClickedEventArgs(_imageViewerContentControl));
        }

        /// <summary>
        /// Builds a viewer with zoom, PTZ and mouse controls and recorded-image events enabled, and
        /// starts it in async playback state at DateTime.MinValue.
        /// </summary>
        private static IImageViewerControlWithOverlay CreateImageViewer(IWorkroom workroom)
        {
            var imageViewer = new ImageViewerControlWithOverlay(workroom,
                enableDigitalZoom: true,
                enableIpix: true)
            {
                EnableBrowseMode = true,
                EnableSetupMode = false,
                EnableSmartSearch = false,
                EnableMouseControlledPtz = true,
                EnableOverlayPtzControl = true,
                EnableScrollWheel = true,
                EnableMiddleButtonClick = true,
                EnableRecordedImageDisplayedEvent = true,
                IgnoreTimelineOffset = true,
                ReceiveLiveInformationStatePackages = false,
                SuppressUpdateOnMotionOnly = false,
                Selected = true,
                Hidden = false,
                ShowImageViewer = true,
                ForceDigitalZoom = ImageViewerEnums.ForceDigitalZoomType.NoForce,
            };

            imageViewer.SetImageViewerStateAsyncPlayback(DateTime.MinValue);

            return imageViewer;
        }

        /// <summary>
        /// The view item uses the camera as both default and current camera and hides the title
        /// bar. UpdatePlayer passes true, which turns bounding box layers on.
        /// </summary>
        private static CameraViewItem CreateCameraViewItem(Camera camera, bool showBoundingBoxes = false)
        {
            var viewItem = new CameraViewItem
            {
                DefaultCameraId = camera.DeviceId,
                CameraId = camera.DeviceId,
                LastKnownDefaultCameraDisplayName = camera.Name,
                UseDefaultDisplaySettings = false,
                ShowTitlebar = false,
                ShowBoundingBoxLayers = showBoundingBoxes
            };
            return viewItem;
        }

        /// <summary>
        /// Both the AllowPlaybackTab option and the server's browse permission must allow playback.
        /// When the option is missing or not an OptionAvailable value, only the permission decides.
        /// </summary>
        private static bool IsPlaybackTabAllowed
        {
            get
            {
                ISystemInformation systemInformation = Application.Application.ControllerManager.ApplicationController.SystemInformation;
                SmartClientSecurity clientSecurity = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

                bool tabAllowed = true;
                EnumOption tabBrowseSecurity = Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowPlaybackTab) as EnumOption;
                if (tabBrowseSecurity?.Value is OptionAvailable)
                {
                    tabAllowed = ((OptionAvailable)(tabBrowseSecurity.Value)) == OptionAvailable.Available;
                }

                return tabAllowed && clientSecurity.SmartClientBrowse;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Acts once, and only when called with disposing true. It detaches from the workroom,
        /// cancels and disposes both fetch token sources, then closes the viewer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;

                if (Workroom != null)
                {
                    Workroom.WindowManager.WindowViewSelection.SelectedViewChanged -= WindowViewSelection_SelectedViewChanged;
                }

                if (_metadataObjectIdsCancellationTokenSource != null)
                {
                    _metadataObjectIdsCancellationTokenSource.Cancel();
                    _metadataObjectIdsCancellationTokenSource.Dispose();
                    _metadataObjectIdsCancellationTokenSource = null;
                }

                if (_boundingShapesCancellationTokenSource != null)
                {
                    _boundingShapesCancellationTokenSource.Cancel();
                    _boundingShapesCancellationTokenSource.Dispose();
                    _boundingShapesCancellationTokenSource = null;
                }

                CloseImageViewerControl();
            }
        }
    }

    public partial class VideoDoubleClickedEventArgs : EventArgs
    {
        public VideoDoubleClickedEventArgs(object content)
        {
            Content = content;
        }

        public object Content { get; }
    }
}
