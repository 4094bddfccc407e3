using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.UI.Extensions;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;
using VideoOS.RemoteClient.UI.Common.WPF.Workroom;
using VideoOS.RemoteClient.UI.Common.WPF.Workroom.Dependencies;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results
{
    internal partial class VideoSearchResultUserControl : SearchResultUserControl, IWorkroomInjector, IRecyclableItem
    {
        private SearchResultData _resultData;
        private ICancelableRequest _imageRequest;
        private readonly DispatcherTimer _resizeRefreshTimer;
        private CancellationTokenSource _boundingShapesCancellationTokenSource;
        private readonly Brush _defaultBoundingShapeLineBrush;
        private IWorkroom _workroom;
        private IApplicationController _applicationController;
        private readonly TaskScheduler _originalScheduler;
        private bool _initialPreviewGenerationPending = true;

        public VideoSearchResultUserControl()
        {
            // Captured before any await so thumbnail continuations run back on the UI thread;
            // constructing this off a synchronization context throws.
            _originalScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            InitializeComponent();
            _defaultBoundingShapeLineBrush = (Brush)TryFindResource("ScSearchBoundingShapeBrush");
            _resizeRefreshTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
            _resizeRefreshTimer.Tick += ResizeRefreshTimer_OnTick;
            _resizeRefreshTimer.Interval = TimeSpan.FromMilliseconds(300);
            DefaultLoadingVisualizationMargin = new Thickness(10, 10, 10, 29);
        }

        /// <summary>
        /// Initializes the result user control for first use.
        /// Required for each instance at least once before any other methods are called.
        /// </summary>
        /// <param name="searchResultData">The search result data for the user control to initialize with.</param>
        /// <exception cref="ArgumentNullException">The search result data cannot be null.</exception>
        /// <remarks>
        /// This method initializes the result user control for its initial use.
        /// It is required for each instance to be called at least once before any other methods are called.
        /// This is needed since the result user controls are recycled by video searches 
        /// which means this method could be called for the same user control instance multiple times. 
        /// Actions initialized once for an instance that should occur for each usage of the instance should be performed here.
        /// For example, events should be subscribed to here, as the instance is reused.
        /// </remarks>
        public override void Init(SearchResultData searchResultData)
        {
            if (searchResultData == null)
            {
                throw new ArgumentNullException(nameof(searchResultData));
            }

            _resultData = searchResultData;

            // Cancels the request of the previous use of this recycled instance so its late result
            // is dropped by HandleThumbnailData.
            if (_imageRequest != null)
            {
                _imageRequest.Canceled = true;
            }

            IsLoading = false;
            // Resetting IsLoading first and then entering Loading mode clears any image left from
            // a previous result.
            UpdateDisplayMode(DisplayMode.Loading);

            if (_resizeRefreshTimer.IsEnabled)
            {
                _resizeRefreshTimer.Stop();
            }

            // Lets the next SizeChanged generate the preview immediately; the timer started below
            // covers the case where no size change follows.
            _initialPreviewGenerationPending = true;
            _resizeRefreshTimer.Start();
        }

        /// <inheritdoc cref="IWorkroomInjector" />
        public void Initialize([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            _workroom = workroom;
            _applicationController = _workroom.WindowManager.ControllerManager.ApplicationController;
            // Unsubscribed in Close, so Initialize must be paired with Close to avoid a duplicate
            // handler on the next use.
            _applicationController.SearchManager.ShowObjectIndicationsChanged += SearchManager_ShowObjectIndicationsChanged; ;
            DataContext = this;

            UpdateBoundingShapesCanvasVisibility();
        }

        /// <summary>
        /// Cleans up the result user control when recycling, similar to un-initialize.
        /// Called each time when the current instance is about to be removed from the results list.
        /// </summary>
        /// <remarks>
        /// This method cleans up a result user control when recycled, and it is called each time when an instance of it is about to be removed from a results list to be recycled.
        /// In the user control is re-used the init method will be called correspondingly.
        /// This is needed since the result user controls are recycled by video searches.
        /// Actions related to the instance usage should be performed here to reset it for another usage.
        /// Event handlers added each time the instance is being used, which does not require corresponding event handler removal elsewhere, for example, should be removed here.
        /// </remarks>
        public override void Close()
        {
            _resizeRefreshTimer.Stop();
            _boundingShapesCancellationTokenSource?.Cancel();
            BoundingShapesCanvas.Children.Clear();
            PreviewImage.Source = null;
            if (_imageRequest != null)
            {
                _imageRequest.Canceled = true;
                _imageRequest = null;
            }
            // Close requires Initialize to have run, as _applicationController is dereferenced
            // here.
            _applicationController.SearchManager.ShowObjectIndicationsChanged -= SearchManager_ShowObjectIndicationsChanged; ;
            _workroom = null;
            _applicationController = null;
            _resultData = null;
            // Raised after all references are dropped so the owner can move the instance out of
            // the results list for reuse.
            ReadyToBeRecycled?.Invoke(this, EventArgs.Empty);
            DataContext = null;
        }

        /// <summary>
        /// The event should be triggered by the result user control when it has completed it clean-up so it can be recycled.
        /// If the result user control requires any async clean-up task to finish that should be done so that the task 
        /// triggers this event when it is completed and then the control can be recycled.
        /// </summary>
        /// <remarks>
        /// This event occurs when the current used result user control needs to be recycled. A video search will move 
        /// the instance out of its results list and call the Close() method and then wait until the ReadyToBeRecycled event   
        /// is triggered before it will move the user control instance out of the video search results list so it can be 
        /// re-used by another video search.
        /// </remarks>
        public event EventHandler ReadyToBeRecycled;

        /// <summary>
        /// Returns a string representation of the trigger time associated with the result data in the user control.
        /// If valid results data could not be loaded, returns the placeholder "-".
        /// </summary>
        /// <returns>A string representation of the trigger time of the result data in the user control or "-".</returns>
        /// <remarks>
        /// Intended to be displayed in the toolbar next to the video preview,
        /// and provide the same information as the "Detailed time" setting in the "Date and time" settings page of the Management Client.
        /// </remarks>
        public string TriggerTime
        {
            get
            {
                if (_resultData == null)
                {
                    return "-";
                }
                // Depends on _applicationController; reading this before Initialize with result
                // data set throws.
                return _applicationController.TimeZoneManager.ConvertAndFormat("G", _resultData.TriggerTime);
            }
        }

        /// <summary>
        /// Returns a string representation of the clip length associated with the result data in the user control,
        /// always shown in a hh:mm:ss format. If valid results data is not available the placeholder "( - )" is returned.
        /// </summary>
        /// <returns>A string representation of the clip length of the result data in the user control or "( - )"</returns>
        /// <remarks>Intended to be displayed in the toolbar next to the video preview.</remarks>
        public string ClipLength
        {
            get
            {
                if (_resultData == null)
                {
                    return "( - )";
                }
                // Uses the padded times and rounds to whole seconds; TotalHours keeps spans over
                // 24 hours, e.g. 25h 3m 4.6s shows as "(25:03:05)".
                var span = (_resultData.EndTimeWithPadding - _resultData.BeginTimeWithPadding).RoundToSecond(TimeSpanUnitRounding.Nearest);
                return $"({(int)span.TotalHours:D2}:{span.Minutes:D2}:{span.Seconds:D2})";
            }
        }

        private void GeneratePreview()
        {
            if (_resultData == null)
            {
                return;
            }

            if (_imageRequest != null)
            {
                _imageRequest.Canceled = true;
                _imageRequest = null;
            }

            // We want to avoid generating a new image if the size did not actually change significantly. 
            // Precision loss is likely to cause small width differences, so we use a tiny margin at comparison.
            var size = GetPreviewSize();
            // Only width is compared because height is derived from it; a null source always
            // requests, so the first preview is never skipped.
            if (PreviewImage.Source == null || Math.Abs(size.Width - PreviewImage.Source.Width) > 1e-10)
            {
                var curContext = TaskScheduler.FromCurrentSynchronizationContext();

                // The callback may run on a queue thread, so HandleThumbnailData marshals all UI
                // work back to the dispatcher or the captured scheduler.
                _imageRequest = ThumbnailQueue.Instance.Enqueue(_resultData.Item, _resultData.TriggerTime, ThumbnailQueue.ThumbnailGetStrategy.PreferNextFrame, size, HandleThumbnailData);
            }
        }

        /// <summary>
        /// Each path rechecks request.Canceled and _resultData on the UI thread, because Init or
        /// Close may have recycled this control while the request was in flight; without it a stale
        /// image could land on a reused tile.
        /// </summary>
        private void HandleThumbnailData(ICancelableRequest request, BitmapDataResult data)
        {
            if (data.BitmapData == null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if (_resultData == null || request.Canceled)
                    {
                        return;
                    }

                    if (data.NoImageAvailable)
                    {
                        UpdateDisplayMode(DisplayMode.NoImage);
                    }
                    else if (data.FailedToRetrieveImage)
                    {
                        UpdateDisplayMode(DisplayMode.Failure);
                    }
                }));

                return;
            }

            ThumbnailQueue.Instance.ConvertToBitmapSource(data.BitmapData)
                .ContinueWith(task =>
                {
                    if (_resultData == null || request.Canceled)
                    {
                        return;
                    }

                    var fadeImage = IsImageInGap(data, _resultData.TriggerTime);

                    // task.Result is read on the UI scheduler; a faulted conversion rethrows here
                    // as an AggregateException.
                    UpdateDisplayMode(DisplayMode.PreviewImage, task.Result, fadeImage);
                }, _originalScheduler);
        }

        /// <summary>
        /// Returns true when the frame found is more than 2 seconds from the trigger time, or when
        /// the trigger falls before the frame and the gap to the next frame exceeds 2 seconds.
        /// Example: frame at 10:00:05 for trigger 10:00:00 is dimmed; frame at 10:00:01 is not.
        /// </summary>
        internal static bool IsImageInGap(BitmapDataResult data, DateTime resultTriggerTime)
        {
            if ((data.BitmapData.DateTime - resultTriggerTime).Duration() > InGapThreshold)
            {
                // Trigger time is outside known image time
                return true;
            }

            // A frame at or after the trigger within the threshold counts as covering it.
            if (data.BitmapData.DateTime >= resultTriggerTime)
            {
                // Almost in the middle of gap
                return false;
            }

            return (data.BitmapData.DateTime - data.BitmapData.NextDateTime).Duration() > InGapThreshold;
        }

        /// <summary>
        /// Every mode sets all overlay visibilities explicitly so a recycled control never keeps
        /// text or dimming from its previous result.
        /// </summary>
        private void UpdateDisplayMode(DisplayMode displayMode, BitmapSource? bitmapSource = null, bool fadeImage = true)
        {
            switch (displayMode)
            {
                case DisplayMode.Loading:
                    PreviewImage.Source = null;
                    ImageFadeRectangle.Visibility = Visibility.Hidden;
                    FailedToRetrieveImageText.Visibility = Visibility.Hidden;
                    NoImageAvailableText.Visibility = Visibility.Hidden;
                    IsLoading = true;
                    LoadingBackground.Visibility = Visibility.Visible;
                    break;

                case DisplayMode.PreviewImage:
                    NoImageAvailableText.Visibility = Visibility.Hidden;
                    FailedToRetrieveImageText.Visibility = Visibility.Hidden;
                    // Fill is used only for an exact 16:9 bitmap, so the image stretches with no
                    // visible distortion; other ratios keep their aspect with Uniform.
                    PreviewImage.Stretch = IsBitmapIn16x9Format(bitmapSource) ? Stretch.Fill : Stretch.Uniform;
                    PreviewImage.Source = bitmapSource;
                    ImageFadeRectangle.Visibility = fadeImage ? Visibility.Visible : Visibility.Hidden;
                    IsLoading = false;
                    LoadingBackground.Visibility = Visibility.Hidden;
                    break;

                case DisplayMode.NoImage:
                    PreviewImage.Source = null;
                    ImageFadeRectangle.Visibility = Visibility.Hidden;
                    FailedToRetrieveImageText.Visibility = Visibility.Hidden;
                    NoImageAvailableText.Visibility = Visibility.Visible;
                    IsLoading = false;
                    LoadingBackground.Visibility = Visibility.Visible;
                    break;

                case DisplayMode.Failure:
                    PreviewImage.Source = null;
                    ImageFadeRectangle.Visibility = Visibility.Hidden;
                    NoImageAvailableText.Visibility = Visibility.Hidden;
                    FailedToRetrieveImageText.Visibility = Visibility.Visible;
                    IsLoading = false;
                    LoadingBackground.Visibility = Visibility.Visible;
                    break;

                default:
                    throw new InvalidOperationException("Unsupported display mode.");
            }

            // Runs after each mode change because the canvas depends on the image source and the
            // fade state set above.
            UpdateBoundingShapesCanvasVisibility();
        }

        /// <summary>
        /// Throws OperationCanceledException when a newer resize cancels it; the existing shapes
        /// are cleared first so a cancelled load leaves the canvas empty rather than stale.
        /// </summary>
        internal async Task LoadBoundingShapes(CancellationToken cancellationToken)
        {
            // Try to get bounding shapes if present.
            BoundingShapesCanvas.Children.Clear();

            cancellationToken.ThrowIfCancellationRequested();

            // Shapes are scaled to the canvas, which is bound to the image's rendered size.
            var shapes = await _resultData.GetBoundingShapesAsync(SearchResultDataExtensions.BoundingShapeSources.FromBoundingShapes | SearchResultDataExtensions.BoundingShapeSources.FromMetadataObjects,
                _resultData.TriggerTime, new Size(BoundingShapesCanvas.ActualWidth, BoundingShapesCanvas.ActualHeight), _defaultBoundingShapeLineBrush, null,
                cancellationToken: cancellationToken);

            // Checked again after the await so shapes computed for an old canvas size are not
            // added.
            cancellationToken.ThrowIfCancellationRequested();

            foreach (var shape in shapes)
            {
                BoundingShapesCanvas.Children.Add(shape);
            }
        }

        private static bool IsBitmapIn16x9Format(BitmapSource bitmapSource)
        {
            var bitmapRatio = (double)bitmapSource.PixelWidth / (double)bitmapSource.PixelHeight;
            return Math.Abs(Ratio16x9 - bitmapRatio) < 1e-10;
        }

        private const double Ratio16x9 = 16 / 9d;

        private static readonly TimeSpan InGapThreshold = TimeSpan.FromSeconds(2);

        private Size GetPreviewSize()
        {
            // Width is snapped to the next multiple of 160 above the current width, so small
            // resizes reuse one request size. Example: 300 gives 320, 320 gives 480, 0 gives 160.
            var width = Math.Floor(ActualWidth / 160) * 160 + 160;
            // Height always follows 16:9 regardless of the control's own shape, e.g. 320 wide
            // gives 180 high.
            var height = width / Ratio16x9;
            return new Size(width, height);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The first size change after Init requests the preview at once; later resizes are
            // debounced through the 300 ms timer so dragging does not flood the thumbnail queue.
            if (PreviewImage.Source == null && _initialPreviewGenerationPending)
            {
                _initialPreviewGenerationPending = false;
                GeneratePreview();
            }
            else
            {

                if (_resizeRefreshTimer.IsEnabled)
                {
                    _resizeRefreshTimer.Stop();
                }

                _resizeRefreshTimer.Start();
            }

            UpdateToolbarElementsVisibility();
        }

        private async void BoundingShapesCanvas_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _boundingShapesCancellationTokenSource?.Cancel();
            // Skips loading while the image has no rendered area, since shape coordinates would be
            // scaled to zero.
            if (PreviewImage.ActualWidth > 0 && PreviewImage.ActualHeight > 0)
            {
                _boundingShapesCancellationTokenSource = new CancellationTokenSource();
                var ct = _boundingShapesCancellationTokenSource.Token;

                try
                {
                    await LoadBoundingShapes(ct);
                }
                catch (OperationCanceledException)
                {
                    // Task cancelled. Ignore.
                }
            }
        }

        private void ResizeRefreshTimer_OnTick(object sender, EventArgs e)
        {
            // Stopped first so one debounce period yields a single request.
            _resizeRefreshTimer.Stop();
            GeneratePreview();
        }

        private void ToolbarElements_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateToolbarElementsVisibility();
        }

        private void SearchManager_ShowObjectIndicationsChanged(object sender, EventArgs e)
        {
            UpdateBoundingShapesCanvasVisibility();
        }

        private void UpdateBoundingShapesCanvasVisibility()
        {
            // Shapes show only over a real, undimmed image with object indications on.
            if (PreviewImage.Source != null &&
                ImageFadeRectangle.Visibility != Visibility.Visible && // No bounding shapes while dimming is on, since we cannot presume the image is in there
                _applicationController.SearchManager.ShowObjectIndications == Application.Managers.SearchManagers.SearchObjectIndicationsEnum.On)
            {
                BoundingShapesCanvas.Visibility = Visibility.Visible;
            }
            else
            {
                BoundingShapesCanvas.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// While re-sizing the Search Preview too small, the toolbar labels should not be shown.
        /// </summary>
        private void UpdateToolbarElementsVisibility()
        {
            // Each label is hidden when it would be clipped by the control, so narrow tiles show
            // no cut-off text.
            ResultClipLength.Visibility = ResultClipLength.IsCompletelyVisibleWithin(this) ? Visibility.Visible : Visibility.Hidden;
            ResultTriggerTime.Visibility = ResultTriggerTime.IsCompletelyVisibleWithin(this) ? Visibility.Visible : Visibility.Hidden;
        }

        private enum DisplayMode
        {
            Loading,
            PreviewImage,
            NoImage,
            Failure
        }
    }
}
