/*
 * A marker element for a time selection that shows the From, Center or To shape picked by
 * SelectionMarkerType, plus a time label that is visible only while selected. Setting the type,
 * the selection state or either bound re-runs Update, which switches visibility and places the
 * label. The label is centred over the marker but clamped between LeftBounds and RightBounds.
 * Mouse events on the marker canvas are re-raised as Marker events with this element as sender.
 * Capture helpers let an owner keep the pointer during a drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Selection
{
    /// <summary>
    /// Interaction logic for SelectionMarker.xaml
    /// </summary>
    public partial class SelectionMarker : System.Windows.Controls.Grid
    {
        public SelectionMarker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised from the matching canvas handlers with the marker itself as sender, so an owner
        /// can tell which marker was hit.
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> MarkerMouseLeftButtonDown;
        public event EventHandler<MouseEventArgs> MarkerMouseMove;
        public event EventHandler<MouseButtonEventArgs> MarkerMouseLeftButtonUp;

        /// <summary>
        /// Picks which of the three shapes Update shows; defaults to Center.
        /// </summary>
        private VideoOS.UI.Common.WPF.Timeline.SelectionMarker _selectionMarkerType = VideoOS.UI.Common.WPF.Timeline.SelectionMarker.Center;
        public VideoOS.UI.Common.WPF.Timeline.SelectionMarker SelectionMarkerType
        {
            get
            {
                return _selectionMarkerType;
            }
            set
            {
                if (_selectionMarkerType != value)
                {
                    _selectionMarkerType = value;

                    Update();
                }
            }
        }

        /// <summary>
        /// Set-only; it decides only whether the time label is visible.
        /// </summary>
        private bool _selected = false;
        public bool Selected
        {
            set
            {
                if (_selected != value)
                {
                    _selected = value;

                    Update();
                }
            }
        }

        /// <summary>
        /// Writes the label text directly without calling Update; a width change re-runs Update
        /// through the label grid's SizeChanged handler.
        /// </summary>
        public string Time
        {
            set
            {
                _timeTekstBlock.Text = value;
            }
        }

        /// <summary>
        /// Lowest left edge allowed for the label, in the marker's canvas coordinates; the right
        /// bound defaults to MaxValue, which leaves the right side unclamped.
        /// </summary>
        private double _leftBounds = -25;
        public double LeftBounds
        {
            set
            {
                if(_leftBounds != value)
                {
                    _leftBounds = value;

                    Update();
                }
            }
        }

        private double _rightBounds = Double.MaxValue;
        public double RightBounds
        {
            set
            {
                if(_rightBounds != value)
                {
                    _rightBounds = value;

                    Update();
                }
            }
        }

        #region Internal API

        /// <summary>
        /// Capture is on the canvas whose handlers forward the Marker events, so a drag keeps
        /// reporting after the pointer leaves it.
        /// </summary>
        internal void MarkerCaptureMouse()
        {
            _markerCanvas.CaptureMouse();
        }

        internal void MarkerReleaseMouseCapture()
        {
            _markerCanvas.ReleaseMouseCapture();
        }

        /// <summary>
        /// Sizes the marker from the caller's layout values: triangles sit at half the marker
        /// height, and the centre rectangle is 2 px shorter than the marker.
        /// </summary>
        internal void UpdateOffsets(int textAreaHeight, int markerHeight, int trackOffset, BitmapImage centerImage)
        {
            _timeTextBorder.Height = textAreaHeight;
            _markerCanvas.Height = markerHeight;
            Canvas.SetTop(_fromTriangle, markerHeight / 2d);
            Canvas.SetTop(_toTriangle, markerHeight / 2d);
            _centerRectangle.Height = markerHeight - 2;
            _centerImage.Source = centerImage;
            Canvas.SetTop(_centerImage, trackOffset);
            // Centres the image on the marker line, e.g. PixelWidth 9 gives -(8)/2 - 1 = -5.
            Canvas.SetLeft(_centerImage, -(centerImage.PixelWidth - 1) / 2d - 1);
        }


        internal void ApplyTheme(ThemeType themeType)
        {
            ThemeManager.Instance.ApplyThemeOnElement(_timeTextBorder, themeType);
        }

        #endregion

        #region Event Handlers

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void _timeTextBlockGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Update();
        }

        private void Update()
        {
            // Changes made before loading are applied when Grid_Loaded calls Update.
            if (!IsLoaded)
                return;

            _fromBorder.Visibility = SelectionMarkerType == VideoOS.UI.Common.WPF.Timeline.SelectionMarker.From ? Visibility.Visible : Visibility.Hidden;
            _fromTriangle.Visibility = SelectionMarkerType == VideoOS.UI.Common.WPF.Timeline.SelectionMarker.From ? Visibility.Visible : Visibility.Hidden;

            _centerRectangle.Visibility = SelectionMarkerType == VideoOS.UI.Common.WPF.Timeline.SelectionMarker.Center ? Visibility.Visible : Visibility.Hidden;
            _centerImage.Visibility = SelectionMarkerType == VideoOS.UI.Common.WPF.Timeline.SelectionMarker.Center ? Visibility.Visible : Visibility.Hidden;

            _toBorder.Visibility = SelectionMarkerType == VideoOS.UI.Common.WPF.Timeline.SelectionMarker.To ? Visibility.Visible : Visibility.Hidden;
            _toTriangle.Visibility = SelectionMarkerType == VideoOS.UI.Common.WPF.Timeline.SelectionMarker.To ? Visibility.Visible : Visibility.Hidden;

            // Start with the label centred over the marker's x = 0.
            double leftPosition = -_timeTextGrid.ActualWidth / 2;

            leftPosition = Math.Max(_leftBounds, leftPosition);
            // The right clamp is applied last, so it wins when the bounds conflict. E.g. width 80
            // gives -40, which rises to -25 under the left bound, then drops to -50 when
            // RightBounds is 30.
            leftPosition = Math.Min(_rightBounds - _timeTextGrid.ActualWidth, leftPosition);

            Canvas.SetLeft(_timeTextGrid, leftPosition);

            _timeTextGrid.Visibility = _selected ? Visibility.Visible : Visibility.Hidden;
        }

        private void _markerCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MarkerMouseLeftButtonDown != null)
                MarkerMouseLeftButtonDown.Invoke(this, e);
        }

        private void _markerCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (MarkerMouseMove != null)
                MarkerMouseMove.Invoke(this, e);
        }

        private void _markerCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MarkerMouseLeftButtonUp != null)
                MarkerMouseLeftButtonUp.Invoke(this, e);
        }

        #endregion
    }
}
