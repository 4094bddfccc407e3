/*
 * Draws two draggable sample plates on a canvas, each sized from a character height in
 * CharacterSettings. UpdateUI recomputes both viewbox heights, gives each plate a default centre
 * once it has a measurable size, and clamps both centres into the canvas. A mouse press on a plate
 * captures the mouse, each move shifts the stored centre by the drag distance, and release ends
 * the drag. A centre of (0,0) marks a plate that has not been placed yet. Resizing the control
 * scales placed centres in proportion.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage.Internal
{
    /// <summary>
    /// Interaction logic for CharacterControl.xaml
    /// </summary>
    public partial class CharacterControl : UserControl
    {
        public CharacterControl()
        {
            InitializeComponent();
            // Before layout the canvas has zero actual size, so this call gives zero heights and
            // leaves default placement to the size-changed handlers.
            UpdateUI();
        }

        public CharacterSettings CharacterSettings
        {
            get
            {
                return __characterSettings;
            }
            set
            {
                // A null value resets to the default settings instead of storing null, so UpdateUI
                // can read CharacterSettings without a null check.
                if (value == null)
                {
                    __characterSettings = new CharacterSettings();
                }
                else
                {
                    __characterSettings = value;
                }

                UpdateUI();
            }
        }

        private CharacterSettings __characterSettings = new CharacterSettings();

        private void CharacterControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_minViewBoxCenterPoint != new Point(0.0, 0.0))
            {
                // Scales the centre by the resize ratio, so that a width change from 200 to 400
                // moves X from 50 to 100. Centres that are still (0,0) are left for UpdateUI to
                // place.
                _minViewBoxCenterPoint = new Point(_minViewBoxCenterPoint.X * (e.NewSize.Width / e.PreviousSize.Width), _minViewBoxCenterPoint.Y * (e.NewSize.Height / e.PreviousSize.Height));
            }

            if (_maxViewBoxCenterPoint != new Point(0.0, 0.0))
            {
                _maxViewBoxCenterPoint = new Point(_maxViewBoxCenterPoint.X * (e.NewSize.Width / e.PreviousSize.Width), _maxViewBoxCenterPoint.Y * (e.NewSize.Height / e.PreviousSize.Height));
            }
            UpdateUI();
        }

        private void _minSizeViewbox_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateUI();
        }

        private void _maxSizeViewbox_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateUI();
        }

        private void _canvas_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Point pointInMinViewbox = e.GetPosition(_minSizeViewbox);
            Point pointInMaxViewbox = e.GetPosition(_maxSizeViewbox);
            // Hit-tests in each viewbox's own coordinates. The min plate is tested first, so where
            // the two plates overlap the min plate is the one dragged.
            if (pointInMinViewbox.X >= 0.0 && pointInMinViewbox.Y >= 0.0 && pointInMinViewbox.X < _minSizeViewbox.ActualWidth && pointInMinViewbox.Y < _minSizeViewbox.ActualHeight)
            {
                _viewboxBeingMoved = _minSizeViewbox;
                _viewboxMoveStartPoint = _minViewBoxCenterPoint;
            }
            else if (pointInMaxViewbox.X >= 0.0 && pointInMaxViewbox.Y >= 0.0 && pointInMaxViewbox.X < _maxSizeViewbox.ActualWidth && pointInMaxViewbox.Y < _maxSizeViewbox.ActualHeight)
            {
                _viewboxBeingMoved = _maxSizeViewbox;
                _viewboxMoveStartPoint = _maxViewBoxCenterPoint;
            }

            // The canvas captures the mouse only when a plate was hit, so move events keep
            // arriving while the pointer is outside the control.
            if (_viewboxBeingMoved != null)
            {
                _mouseDownPoint = e.GetPosition(_canvas);
                _canvas.CaptureMouse();
            }
        }

        private void _canvas_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_viewboxBeingMoved != null)
            {
                Point newMouseDownPoint = e.GetPosition(_canvas);
                // New centre = start centre + mouse displacement. For a start centre of (100,50),
                // a press at (10,10) and a pointer now at (30,5), the new centre is (120,45).
                Point newViewboxPoint = new Point(newMouseDownPoint.X - _mouseDownPoint.X + _viewboxMoveStartPoint.X, e.GetPosition(_canvas).Y - _mouseDownPoint.Y + _viewboxMoveStartPoint.Y);

                if (_viewboxBeingMoved == _minSizeViewbox)
                {
                    _minViewBoxCenterPoint = newViewboxPoint;
                }
                else if (_viewboxBeingMoved == _maxSizeViewbox)
                {
                    _maxViewBoxCenterPoint = newViewboxPoint;
                }

                UpdateUI();
            }
        }

        private void _canvas_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Runs on every mouse release, whether or not a drag is in progress, and ends any
            // drag.
            _canvas.ReleaseMouseCapture();
            _viewboxBeingMoved = null;
        }

        private void UpdateUI()
        {
            // The viewbox height is canvas height × fraction × 120/79. A 300-high canvas with
            // MinHeight 0.1 gives about 45.6.
            _minSizeViewbox.Height = _canvas.ActualHeight * CharacterSettings.MinHeight * (120.0 / 79.0);
            _maxSizeViewbox.Height = _canvas.ActualHeight * CharacterSettings.MaxHeight * (120.0 / 79.0);

            // The default is set only once the viewbox has been measured, since its actual size is
            // zero before layout.
            if (_minViewBoxCenterPoint == new Point(0.0, 0.0) && _minSizeViewbox.ActualWidth > 0.1 && _minSizeViewbox.ActualHeight > 0.1)
            {
                // Centres the min plate horizontally with its top one tenth of the canvas height
                // from the top. A 300×200 canvas and a 40-high plate give a centre of (150,40).
                _minViewBoxCenterPoint = new Point(_canvas.ActualWidth / 2.0, _minSizeViewbox.ActualHeight / 2.0 + _canvas.ActualHeight / 10.0);
            }
            if (_maxViewBoxCenterPoint == new Point(0.0, 0.0) && _maxSizeViewbox.ActualWidth > 0.1 && _maxSizeViewbox.ActualHeight > 0.1)
            {
                // Places the max plate so its bottom sits one tenth of the canvas height above the
                // canvas bottom.
                _maxViewBoxCenterPoint = new Point(_canvas.ActualWidth / 2.0, _canvas.ActualHeight - _maxSizeViewbox.ActualHeight / 2.0 - _canvas.ActualHeight / 10.0);
            }

            _minSizeTextBlock.Text = CharacterSettings.LicensePlate;
            _maxSizeTextBlock.Text = CharacterSettings.LicensePlate;

            // The clamped centre is written back, so dragging past an edge does not build up an
            // offset outside the canvas.
            _minViewBoxCenterPoint = UpdateSizeViewboxCenter(_minSizeViewbox, _minViewBoxCenterPoint);
            _maxViewBoxCenterPoint = UpdateSizeViewboxCenter(_maxSizeViewbox, _maxViewBoxCenterPoint);
        }

        /// <summary>
        /// Turns the centre into a top-left corner and clamps it so the viewbox stays inside the
        /// canvas. A viewbox larger than the canvas is pinned at 0. The method then positions the
        /// viewbox and returns the resulting centre. With a canvas width of 300, a viewbox width of
        /// 100 and a suggested X of 280, left is 230, which is clamped to 200, and X 250 is
        /// returned.
        /// </summary>
        private Point UpdateSizeViewboxCenter(Viewbox viewbox, Point suggestedCenterPoint)
        {
            double viewboxX = suggestedCenterPoint.X - viewbox.ActualWidth / 2.0;
            double viewboxY = suggestedCenterPoint.Y - viewbox.ActualHeight / 2.0;
            if (viewboxX < 0.0)
            {
                viewboxX = 0.0;
            }
            else if ((viewboxX + viewbox.ActualWidth) > _canvas.ActualWidth)
            {
                viewboxX = System.Math.Max(0.0, _canvas.ActualWidth - viewbox.ActualWidth);
            }
            if (viewboxY < 0.0)
            {
                viewboxY = 0.0;
            }
            else if ((viewboxY + viewbox.ActualHeight) > _canvas.ActualHeight)
            {
                viewboxY = System.Math.Max(0.0, _canvas.ActualHeight - viewbox.ActualHeight);
            }
            Canvas.SetLeft(viewbox, viewboxX);
            Canvas.SetTop(viewbox, viewboxY);
            return new Point(viewboxX + viewbox.ActualWidth / 2.0, viewboxY + viewbox.ActualHeight / 2.0);
        }

        /// <summary>
        /// Null when no drag is in progress. Otherwise it refers to the viewbox that the mouse
        /// moves.
        /// </summary>
        private Viewbox _viewboxBeingMoved;
        private Point _mouseDownPoint;
        /// <summary>
        /// The plate centre at the moment of the press; moves are measured relative to it and to
        /// _mouseDownPoint.
        /// </summary>
        private Point _viewboxMoveStartPoint;
        private Point _minViewBoxCenterPoint = new Point(0, 0);
        private Point _maxViewBoxCenterPoint = new Point(0, 0);
    }
}
