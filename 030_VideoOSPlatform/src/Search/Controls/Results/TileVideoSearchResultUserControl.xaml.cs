/*
 * Shows one search result as a tile with a preview image sized to the tile's current width, plus
 * the trigger time and the clip length. Init only stores the data. The first SizeChanged requests
 * the preview once a real width is known, and later resizes restart a 300 ms timer, so only the
 * last resize in a burst requests a new image. Each request cancels the one before it, and its
 * callback hands results to the UI thread, where UpdateDisplayMode switches between the image, a
 * no-image text and a failure text. Toolbar texts are hidden whenever they don't fit completely
 * inside the tile.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Data;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.Search.Controls.Results
{
    internal partial class TileVideoSearchResultUserControl
    {
        /// <summary>
        /// This ratio sets the height of each requested preview and decides whether a returned
        /// bitmap may be stretched to fill.
        /// </summary>
        private const double Ratio16x9 = 16.0 / 9.0;
        /// <summary>
        /// Doubles from division rarely match exactly, so widths and aspect ratios are compared
        /// within this tolerance.
        /// </summary>
        private const double ComparisonTolerance = 1e-10;

        private SearchResultData _resultData;
        private ICancelableRequest _imageRequest;
        /// <summary>
        /// This flag stays set until the first size change, which requests the preview at once
        /// instead of waiting for the timer.
        /// </summary>
        private bool _initialPreviewGenerationPending = true;
        private readonly DispatcherTimer _resizeRefreshTimer;

        public TileVideoSearchResultUserControl()
        {
            InitializeComponent();
            // The timer is bound to the control's Dispatcher, so Tick runs on the UI thread, where
            // GeneratePreview may touch PreviewImage.
            _resizeRefreshTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
            _resizeRefreshTimer.Tick += ResizeRefreshTimer_OnTick;
            _resizeRefreshTimer.Interval = TimeSpan.FromMilliseconds(300);
        }

        public override void Init(SearchResultData searchResultData)
        {
            if (searchResultData == null)
            {
                throw new ArgumentNullException("searchResultData");
            }
            _resultData = searchResultData;
            // The data context is the control itself, so bindings resolve against its own
            // properties, such as TriggerTime and ClipLength, rather than against the result data.
            DataContext = this;
            IsLoading = true;
            // update preview in OnSizeChanged - as only there we know the true size
        }

        public override void Close()
        {
            PreviewImage.Source = null;
            if (_imageRequest != null)
            {
                _imageRequest.Canceled = true;
                _imageRequest = null;
            }
        }

        private enum DisplayMode
        {
            PreviewImage,
            NoImage,
            Failure
        }

        /// <summary>
        /// Gets the trigger time formatted.
        /// </summary>
        public string TriggerTime
        {
            get
            {
                // The UTC trigger time is converted to the client's selected time zone and shown
                // as short date and long time, separated by two spaces.
                return _resultData == null ?
                    "-" :
                    string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        "{0:d}  {0:T}", TimeZoneInfo.ConvertTimeFromUtc(_resultData.TriggerTime, ClientControl.Instance.SelectedTimeZoneInfo));
            }
        }

        /// <summary>
        /// Gets the clip length always as (HH:mm:ss).
        /// </summary>
        public string ClipLength
        {
            get
            {
                if (_resultData == null)
                {
                    return "( - )";
                }
                var diff = _resultData.EndTime - _resultData.BeginTime;
                // The total hours are cast to int, so clips longer than a day keep counting hours.
                // For example, 26 h 5 min 7 s gives (26:05:07), and D2 only pads, so 100 hours
                // prints three digits.
                return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "({0:D2}:{1:D2}:{2:D2})", (int)diff.TotalHours, diff.Minutes, diff.Seconds);
            }
        }

        public override Thickness DefaultLoadingVisualizationMargin
        {
            // This overrides the base margin for the loading visual, with a wider bottom edge than
            // the other sides.
            get { return new Thickness(10, 10, 10, 29); }
        }

        private void GeneratePreview()
        {
            // Any earlier request is marked canceled even when the check below keeps the current
            // image and sends no new request.
            if (_imageRequest != null)
            {
                _imageRequest.Canceled = true;
                _imageRequest = null;
            }
            Size size = GetPreviewSize();

            // if no preview or the existing one doesn't match just request a new preview
            if (PreviewImage.Source == null || Math.Abs(size.Width - PreviewImage.Source.Width) > ComparisonTolerance)
            {
                // Only a missing image, or one whose width differs from the newly computed width,
                // gets this far; the height is not compared.
                TaskScheduler originalScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                _imageRequest = ThumbnailQueue.Instance.Enqueue(_resultData.Item, _resultData.TriggerTime, size, data =>
                {
                    // Without bitmap data, the flags choose which text to show. If neither
                    // NoImageAvailable nor FailedToRetrieveImage is set, nothing changes and the
                    // loading state stays on.
                    if (data.BitmapData == null)
                    {
                        // BeginInvoke queues the update on the control's dispatcher because
                        // UpdateDisplayMode changes UI elements.
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            if (data.NoImageAvailable)
                            {
                                UpdateDisplayMode(DisplayMode.NoImage);
                            }
                            else if (data.FailedToRetrieveImage)
                            {
                                UpdateDisplayMode(DisplayMode.Failure);
                            }
                        }));
                    }
                    else
                    {
                        ThumbnailQueue.Instance.ConvertToBitmapSource(data.BitmapData).ContinueWith(task =>
                        {
                            // The continuation runs on the UI scheduler captured above, so the
                            // image can be set directly.
                            var bitmapSource = task.Result;
                            UpdateDisplayMode(DisplayMode.PreviewImage, bitmapSource);
                        }, originalScheduler);
                    }
                });
            }
        }

        /// <summary>
        /// Each mode sets both texts, the image, the loading flag and the background together, so
        /// nothing from the previous mode stays visible. The bitmap is used only in PreviewImage
        /// mode.
        /// </summary>
        private void UpdateDisplayMode(DisplayMode displayMode, BitmapSource bitmapSource = null)
        {
            switch (displayMode)
            {
                case DisplayMode.PreviewImage:
                    NoImageAvailableText.Visibility = Visibility.Hidden;
                    FailedToRetrieveImageText.Visibility = Visibility.Hidden;
                    // A bitmap that is already 16:9 fills the image area. Any other ratio uses
                    // Uniform and keeps its proportions.
                    PreviewImage.Stretch = IsBitmapIn16x9Format(bitmapSource) ? Stretch.Fill : Stretch.Uniform;
                    PreviewImage.Source = bitmapSource;
                    IsLoading = false;
                    LoadingBackground.Visibility = Visibility.Hidden;
                    break;
                case DisplayMode.NoImage:
                    PreviewImage.Source = null;
                    FailedToRetrieveImageText.Visibility = Visibility.Hidden;
                    NoImageAvailableText.Visibility = Visibility.Visible;
                    IsLoading = false;
                    LoadingBackground.Visibility = Visibility.Visible;
                    break;
                case DisplayMode.Failure:
                    PreviewImage.Source = null;
                    NoImageAvailableText.Visibility = Visibility.Hidden;
                    FailedToRetrieveImageText.Visibility = Visibility.Visible;
                    IsLoading = false;
                    LoadingBackground.Visibility = Visibility.Visible;
                    break;
                default:
                    throw new InvalidOperationException("Unsupported display mode.");
            }
        }

        private static bool IsBitmapIn16x9Format(BitmapSource bitmapSource)
        {
            // For example, 1920×1080 gives 1.777…, which is within the tolerance of 16/9, while
            // 640×480 gives 1.333 and is not 16:9. A zero height gives infinity or NaN, and the
            // check returns false.
            var bitmapAspectRatio = bitmapSource.PixelWidth / (double)bitmapSource.PixelHeight;
            return Math.Abs(Ratio16x9 - bitmapAspectRatio) < ComparisonTolerance;
        }

        private Size GetPreviewSize()
        {
            // The width is rounded down to a multiple of 160 and one more 160 step is added, so
            // the request is always wider than the tile. For example, 300 gives 320 with height
            // 180, 320 gives 480 with height 270, and 0 gives 160 with height 90.
            var fittingWidth = Math.Floor(ActualWidth / 160) * 160 + 160;
            var fittingHeight = fittingWidth / Ratio16x9;
            return new Size(fittingWidth, fittingHeight);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // If the control is being created for the first time (i.e. the user
            // is switching to this view from the List view or this view is the
            // default one), regenerate preview immediately; not after the timer
            // elapses. Additionally, do it AFTER the first measurement has been
            // done (size of the control must not be zero).
            if (PreviewImage.Source == null && _initialPreviewGenerationPending)
            {
                // The flag is cleared first, so later size changes go through the timer even while
                // the image is still null.
                _initialPreviewGenerationPending = false;
                GeneratePreview();
            }
            else
            {
                // Restarting on every size change debounces resizing: Tick requests a new preview
                // only after 300 ms pass with no further change.
                if (_resizeRefreshTimer.IsEnabled)
                {
                    _resizeRefreshTimer.Stop();
                }
                _resizeRefreshTimer.Start();
            }

            // This runs on every size change because whether the toolbar texts fit depends on the
            // current tile size.
            UpdateToolbarElementsVisibility();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateToolbarElementsVisibility();
        }

        private void UpdateToolbarElementsVisibility()
        {
            // Hidden rather than Collapsed keeps each text's layout space, so a later check can
            // show it again once the tile is large enough.
            ResultClipLength.Visibility = ResultClipLength.IsCompletelyVisibleWithin(this) ? Visibility.Visible : Visibility.Hidden;
            ResultTriggerTime.Visibility = ResultTriggerTime.IsCompletelyVisibleWithin(this) ? Visibility.Visible : Visibility.Hidden;
        }

        private void ResizeRefreshTimer_OnTick(object sender, EventArgs e)
        {
            // The timer is stopped so it fires once per burst of resizes rather than repeating
            // every 300 ms.
            _resizeRefreshTimer.Stop();
            GeneratePreview();
        }
    }
}
