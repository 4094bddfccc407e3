/*
 * Lets the user edit a camera's view zone cone on the map by dragging two corner handles and a
 * rotate handle, with the Ctrl key switching each drag to a second mode. StartEdit copies depth
 * (meters), direction and field of view (radians) from a ViewZoneMapItem, turns them into pixels
 * through the extent manager's pixels-per-meter ratio, and publishes the corner, center and handle
 * points through PropertyChanged for the XAML bindings. Mouse-down captures the mouse on a handle,
 * mouse-move rebuilds the cone from the pointer, and mouse-up writes the values back to the map
 * item and refreshes its layer. MapExtentManager must be set before StartEdit, and EndEdit or
 * Dispose detaches the event handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using VideoOS.RemoteClient.GisMapData.Annotations;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.CameraMarker
{
    /// <summary>
    /// Interaction logic for ViewZoneEditControl.xaml
    /// </summary>
    public partial class ViewZoneEditControl : UserControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True while the left corner handle owns the drag; every assignment sets at most one of
        /// the two flags, and resize code may swap them mid-drag when the pointer crosses the fixed
        /// corner.
        /// </summary>
        private bool _leftResizeHandleMouseDown;
        private bool _rightResizeHandleMouseDown;
        /// <summary>
        /// Screen width divided by extent width in meters; refreshed only by UpdatePixelsPerMeter,
        /// so conversions made before that call use the previous scale.
        /// </summary>
        private double _pixelsPerMeter;
        /// <summary>
        /// View depth in pixels; it is the radius of the cone circle and of each corner point.
        /// </summary>
        private double _viewDepthInScreenSpace;

        [CanBeNull]
        private Cursor _rotateCursor;
        /// <summary>
        /// During a fixed-point resize, the corner that stays put, which is the one opposite the
        /// grabbed handle; reset to (0,0) on mouse-up.
        /// </summary>
        private Point _fixedCornerPoint;
        /// <summary>
        /// Signed angle in degrees from the mouse vector to the fixed corner vector at the previous
        /// mouse event; HasMouseCrossedFixedVector compares its sign with the current angle.
        /// </summary>
        private double _lastAngleBetweenMouseVectorAndFixedVector;
        private bool _isEditing;
        /// <summary>
        /// Reference direction for GetAngle, so corner angles are measured from the positive x
        /// axis.
        /// </summary>
        private readonly Vector _horizontalVector = new Vector(1, 0);
        /// <summary>
        /// Set when a drag begins on a full 360 degree cone, where both corners share one spot;
        /// ResizeWithFixedPoint acts on it on the first move and then clears it.
        /// </summary>
        private bool _startResizeFrom360;
        /// <summary>
        /// Camera marker radius in pixels; keeps the rotate handle outside the marker when the cone
        /// is shorter than it.
        /// </summary>
        private double _cameraMarkerRadius;
        private ViewZoneMapItem _viewZoneMapItem;
        private IThinkGeoMapExtentManager _mapExtentManager;
        private Point _leftConeCorner;
        private Point _rightConeCorner;
        /// <summary>
        /// Camera position and origin of the control's cartesian space; it has no setter, and
        /// several methods use point coordinates directly as vectors from it.
        /// </summary>
        private Point _startPoint = new Point(0, 0);
        private Point _centerConePoint;
        private Point _rotateHandlePoint;
        private Size _coneCircleSize;
        private double _viewDepth;
        private bool _isWideCone;
        private double _viewDirection;
        private double _fieldOfView;
        private bool _isFieldOfView360;
        private bool _rotateHandleMoving;
        private bool _disposed;

        /// <summary>
        /// The control is its own DataContext, so the XAML binds straight to the point, size and
        /// visibility properties below.
        /// </summary>
        public ViewZoneEditControl()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// MapExtentManager must already be set, because attaching handlers and computing
        /// pixels-per-meter both dereference it.
        /// </summary>
        internal void StartEdit([NotNull] ViewZoneMapItem viewZoneMapItem)
        {
            if (viewZoneMapItem == null) throw new ArgumentNullException("viewZoneMapItem");
            _viewZoneMapItem = viewZoneMapItem;
            AddEventHandlers();
            _isEditing = true;
            RotateHandleMoving = false;
            InitializeStateFrom(_viewZoneMapItem);
        }

        /// <summary>
        /// The property setters run with the old pixel scale; CalculateCorners then refreshes the
        /// scale, the circle size and every point, so it has to come last.
        /// </summary>
        private void InitializeStateFrom([NotNull] ViewZoneMapItem viewZone)
        {
            ViewDepth = viewZone.ViewDepth;
            ViewDirection = viewZone.ViewDirection;
            FieldOfView = viewZone.FieldOfView;
            CalculateCorners();
        }

        /// <summary>
        /// The scale is refreshed first because every Calculate helper reads
        /// _viewDepthInScreenSpace along with ViewDirection and FieldOfView.
        /// </summary>
        private void CalculateCorners()
        {
            UpdatePixelsPerMeter();
            LeftConeCorner = CalculateLeftCornerPoint();
            RightConeCorner = CalculateRightCornerPoint();
            CenterConePoint = CalculateCenterConePoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        internal void SetCameraMarkerRadius(double radius)
        {
            _cameraMarkerRadius = radius;
        }

        private void UpdatePixelsPerMeter()
        {
            // Example: a map 1000 pixels wide showing 500 meters gives 2 pixels per meter, so a 30
            // meter depth becomes a 60 pixel radius and ConeCircleSize 60 by 60.
            _pixelsPerMeter = _mapExtentManager.GetMapScreenRect().Width / _mapExtentManager.CurrentExtentInMeters.Width;
            _viewDepthInScreenSpace = _viewDepth*_pixelsPerMeter;
            ConeCircleSize = new Size(
                width: _viewDepthInScreenSpace,
                height: _viewDepthInScreenSpace);
        }

        /// <summary>
        /// Only stored here; handlers on it are attached later by StartEdit.
        /// </summary>
        public IThinkGeoMapExtentManager MapExtentManager
        {
            get { return _mapExtentManager; }
            set
            {
                if (_mapExtentManager != value)
                {
                    _mapExtentManager = value;
                }
            }
        }

        public Point LeftConeCorner
        {
            get { return _leftConeCorner; }
            set
            {
                _leftConeCorner = value;
                OnPropertyChanged("LeftConeCorner");
            }
        }

        public Point RightConeCorner
        {
            get { return _rightConeCorner; }
            set
            {
                _rightConeCorner = value;
                OnPropertyChanged("RightConeCorner");
            }
        }

        public Point StartPoint
        {
            get { return _startPoint; }
        }

        public Point CenterConePoint
        {
            get { return _centerConePoint; }
            set
            {
                _centerConePoint = value;
                OnPropertyChanged("CenterConePoint");
            }
        }

        public Point RotateHandlePoint
        {
            get { return _rotateHandlePoint; }
            set
            {
                _rotateHandlePoint = value;
                OnPropertyChanged("RotateHandlePoint");
            }
        }

        public Size ConeCircleSize
        {
            get { return _coneCircleSize; }
            set
            {
                _coneCircleSize = value;
                OnPropertyChanged("ConeCircleSize");
            }
        }

        public double ViewDepth
        {
            get { return _viewDepth; }
            set
            {
                // Only the circle size is announced, not ViewDepth itself, and it uses the current
                // _pixelsPerMeter, which stays as it is until UpdatePixelsPerMeter runs.
                if (_viewDepth != value)
                {
                    _viewDepth = value;
                    _viewDepthInScreenSpace = _viewDepth*_pixelsPerMeter;
                    ConeCircleSize = new Size(_viewDepthInScreenSpace, _viewDepthInScreenSpace);
                }
            }
        }

        public bool IsWideCone
        {
            get { return _isWideCone; }
            set
            {
                _isWideCone = value;
                OnPropertyChanged("IsWideCone");
            }
        }

        public double ViewDirection
        {
            get { return _viewDirection; }
            set
            {
                _viewDirection = value;
                OnPropertyChanged("ViewDirection");
            }
        }

        public double FieldOfView
        {
            get { return _fieldOfView; }
            set
            {
                _fieldOfView = value;
                // Counts as a full circle when less than 1e-6 below 2π, or anything above it.
                IsFieldOfView360 = (2d*Math.PI) - _fieldOfView < 0.000001;
                OnPropertyChanged("FieldOfView");
                // A cone wider than π (180 degrees) turns on corner snapping in ShouldPointsSnap.
                IsWideCone = _fieldOfView > Math.PI;
            }
        }

        public bool IsFieldOfView360
        {
            get { return _isFieldOfView360; }
            set
            {
                _isFieldOfView360 = value;
                OnPropertyChanged("IsFieldOfView360");
            }
        }

        public Visibility RotateHandleVisibility
        {
            // Hidden, with opacity 0, while the rotate handle is dragged.
            get { return RotateHandleMoving ? Visibility.Hidden : Visibility.Visible; }
        }

        public double RotateHandleOpacity
        {
            get { return RotateHandleMoving ? 0 : 1.0; }
        }

        private double RotateIconMargin
        {
            get { return 15.0; }
        }

        private bool RotateHandleMoving
        {
            get { return _rotateHandleMoving; }
            set
            {
                // Setting the same value does nothing; a change notifies both derived properties
                // and swaps between the rotate cursor and the arrow.
                if (_rotateHandleMoving != value)
                {
                    _rotateHandleMoving = value;
                    OnPropertyChanged("RotateHandleVisibility");
                    OnPropertyChanged("RotateHandleOpacity");

                    if (_rotateHandleMoving)
                    {
                        SetRotateCursor();
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Left corner sits FieldOfView/2 above the direction, the right corner the same below:
        /// direction 0 and field π/2 put the corners at π/4 and -π/4.
        /// </summary>
        private Point CalculateLeftCornerPoint()
        {
            var angle = ViewDirection + FieldOfView / 2.0;
            return MathHelper.PointOnCirclePerimeterRadians(
                _viewDepthInScreenSpace,
                StartPoint,
                angle);
        }

        private Point CalculateRightCornerPoint()
        {
            var angle = ViewDirection - FieldOfView / 2.0;
            return MathHelper.PointOnCirclePerimeterRadians(
                _viewDepthInScreenSpace,
                StartPoint,
                angle);
        }

        private Point CalculateCenterConePoint()
        {
            return MathHelper.PointOnCirclePerimeterRadians(
                      _viewDepthInScreenSpace,
                      StartPoint,
                      ViewDirection);
        }

        private Point CalculateRotateHandlePoint()
        {
            // Radius is the larger of cone radius and marker radius plus 15 pixels: a 60 pixel
            // cone and 20 pixel marker put the handle 75 pixels out along the view direction.
            return MathHelper.PointOnCirclePerimeterRadians(
                Math.Max(_viewDepthInScreenSpace, _cameraMarkerRadius) + RotateIconMargin,
                StartPoint,
                ViewDirection);
        }

        private void ResizeHandle_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only while a corner handle is pressed. With Ctrl the cone stays
            // symmetric about its direction and the corner on the pointer's side moves; without
            // Ctrl the opposite corner stays fixed.
            if (!_leftResizeHandleMouseDown && !_rightResizeHandleMouseDown)
            {
                return;
            }

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (IsMouseOnLeftSideOfCenterVector())
                {
                    ResizeConeWithLeftCornerSymmetrical();
                }
                else
                {
                    ResizeConeWithRightCornerSymmetrical();
                }
            }
            else
            {
                ResizeWithFixedPoint();
            }

            e.Handled = true;
        }

        private void ResizeHandleLeft_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clears the drag state and capture, then commits the values; the map item is changed
            // only in the mouse-up handlers.
            _fixedCornerPoint = new Point();
            _leftResizeHandleMouseDown = false;
            _rightResizeHandleMouseDown = false;
            Mouse.Capture(null);
            e.Handled = true;
            UpdateMapItem();
        }

        private void ResizeHandleLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The right corner becomes the fixed point, and the starting crossing angle is
            // recorded before any move so the first crossing test has a baseline.
            _startResizeFrom360 = IsFieldOfView360;

            _fixedCornerPoint = RightConeCorner;
            _leftResizeHandleMouseDown = true;
            _rightResizeHandleMouseDown = false;

            _lastAngleBetweenMouseVectorAndFixedVector = AngleBetweenMouseVectorAndFixedVector();

            // Capture keeps move and up events coming to this handle after the pointer leaves it.
            Mouse.Capture((Rectangle)sender);
            e.Handled = true;
        }

        private void ResizeHandleRight_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _fixedCornerPoint = new Point();
            _rightResizeHandleMouseDown = false;
            _leftResizeHandleMouseDown = false;
            Mouse.Capture(null);
            e.Handled = true;
            UpdateMapItem();
        }

        private void ResizeHandleRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _startResizeFrom360 = IsFieldOfView360;

            // Mirror of the left handle: the left corner stays fixed.
            _fixedCornerPoint = LeftConeCorner;
            _rightResizeHandleMouseDown = true;
            _leftResizeHandleMouseDown = false;

            _lastAngleBetweenMouseVectorAndFixedVector = AngleBetweenMouseVectorAndFixedVector();

            Mouse.Capture((Rectangle)sender);
            e.Handled = true;
        }

        private bool IsMouseOnLeftSideOfCenterVector()
        {
            double angleBetweenMouseVectorAndCenterVector = AngleBetweenMouseVectorAndCenterVector();
            // Vector.AngleBetween gives signed degrees in (-180, 180]; zero or less counts as the
            // left side, so a pointer exactly on the center line moves the left corner.
            return angleBetweenMouseVectorAndCenterVector <= 0;
        }

        private double AngleBetweenMouseVectorAndCenterVector()
        {
            var mousePosition = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            var mouseVector = new Vector(
                x: mousePosition.X,
                y: mousePosition.Y);
            var centerPointVector = new Vector(x: CenterConePoint.X, y: CenterConePoint.Y);
            // Raw coordinates serve as vectors because StartPoint is the origin.
            return Vector.AngleBetween(mouseVector, centerPointVector);
        }

        private void ResizeWithFixedPoint()
        {
            // Two start cases need a handle choice first: a full circle, handled once per drag,
            // and a cone of exactly zero width, checked on each move while it stays at 0.
            if (_startResizeFrom360)
            {
                ResizeFrom360Fix();
                _startResizeFrom360 = false;
            }
            else if (FieldOfView == 0)
            {
                ResizeFrom0Fix();
            }

            // A crossing of the fixed corner swaps which handle is active before the resize runs.
            SwitchResizeHandleIfFixedVectorCrossed();

            if (_leftResizeHandleMouseDown)
            {
                ResizeConeWithLeftCornerAndFixedPoint();
            }
            else if (_rightResizeHandleMouseDown)
            {
                ResizeConeWithRightCornerAndFixedPoint();
            }
        }

        /// <summary>
        /// Depth follows the pointer distance, and the fixed right corner keeps its angle but moves
        /// onto the new radius. Example: fixed corner at 330°, pointer at 30° gives a 60° field and
        /// direction 30 - 30 = 0.
        /// </summary>
        private void ResizeConeWithLeftCornerAndFixedPoint()
        {
            var mousePosition = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(mousePosition, StartPoint) / _pixelsPerMeter;
            bool shouldPointsSnap = ShouldPointsSnap(mousePosition, RightConeCorner);
            double fixedCornerAngle = GetAngle(_fixedCornerPoint);
            RightConeCorner = MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, fixedCornerAngle);
            double some360Corner;

            // In a wide cone, a pointer within 10 pixels of the other corner makes the cone a full
            // circle with both corners at the fixed angle, and the direction becomes the fixed
            // angle minus π.
            if (shouldPointsSnap)
            {
                some360Corner = fixedCornerAngle;
                LeftConeCorner = MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, some360Corner);
                FieldOfView = 2 * Math.PI;
            }
            else
            {
                LeftConeCorner = mousePosition;
                some360Corner = GetAngle(LeftConeCorner);
                FieldOfView = MathHelper.ConvertToRadians(GetFieldOfView(some360Corner, fixedCornerAngle));
            }

            ViewDirection = GetViewDirection(MathHelper.ConvertToRadians(some360Corner), FieldOfView);
            CenterConePoint = CalculateCenterConePoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        /// <summary>
        /// Mirror of the left case, but the direction is taken from the fixed left angle. Example:
        /// fixed left at 100°, pointer at 40° gives a 60° field and direction 70°.
        /// </summary>
        private void ResizeConeWithRightCornerAndFixedPoint()
        {
            var mousePosition = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(mousePosition, StartPoint) / _pixelsPerMeter;
            var shouldPointsSnap = ShouldPointsSnap(mousePosition, LeftConeCorner);
            var fixedCornerAngle = GetAngle(_fixedCornerPoint);
            LeftConeCorner = MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, fixedCornerAngle);
            double some360Corner;

            if (shouldPointsSnap)
            {
                some360Corner = fixedCornerAngle;
                RightConeCorner = MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, some360Corner);
                FieldOfView = 2*Math.PI;
            }
            else
            {
                RightConeCorner = mousePosition;
                some360Corner = GetAngle(RightConeCorner);
                FieldOfView = MathHelper.ConvertToRadians(GetFieldOfView(fixedCornerAngle, some360Corner));
            }

            ViewDirection = GetViewDirection(MathHelper.ConvertToRadians(fixedCornerAngle), FieldOfView);
            CenterConePoint = CalculateCenterConePoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        private bool ShouldPointsSnap(Point point1, Point point2)
        {
            if (IsWideCone)
            {
                // Distance in pixels between the two points.
                if ((point1 - point2).Length < 10.0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Degrees from the x axis folded into [0, 360): an AngleBetween result of -90 becomes 270.
        /// </summary>
        private double GetAngle(Point point)
        {
            var vector = new Vector(point.X, point.Y);
            var angle = Vector.AngleBetween(_horizontalVector, vector);

            if (angle < 0)
            {
                angle = 360 + angle;
            }

            return angle;
        }

        /// <summary>
        /// Degrees from the right corner round to the left corner, wrapping past 0: left 100 and
        /// right 40 give 60, left 30 and right 330 give 60, and equal angles give 360.
        /// </summary>
        private double GetFieldOfView(double leftAngle, double rightAngle)
        {
            if (leftAngle > rightAngle)
            {
                return leftAngle - rightAngle;
            }
            else
            {
                return 360 - rightAngle + leftAngle;
            }
        }

        /// <summary>
        /// Units follow the arguments (both callers pass radians); the result is the midpoint
        /// between the corners.
        /// </summary>
        private double GetViewDirection(double leftAngle, double fieldOfView)
        {
            return leftAngle - fieldOfView / 2.0;
        }

        /// <summary>
        /// On a full circle the corners coincide, so the grabbed handle may be the wrong one. If
        /// the right handle is held and the pointer is on the positive side of the fixed vector,
        /// the left handle takes over the drag and the capture.
        /// </summary>
        private void ResizeFrom360Fix()
        {
            var angleBetweenMouseVectorAndFixedVector = AngleBetweenMouseVectorAndFixedVector();

            if (!_rightResizeHandleMouseDown)
            {
                // A left-handle drag returns here and leaves the stored crossing angle unchanged.
                return;
            }

            if (AngleBetweenMouseVectorAndFixedVector() > 0)
            {
                _leftResizeHandleMouseDown = true;
                _rightResizeHandleMouseDown = false;
                Mouse.Capture(ResizeHandleLeft);
            }

            _lastAngleBetweenMouseVectorAndFixedVector = angleBetweenMouseVectorAndFixedVector;
        }

        /// <summary>
        /// Same choice for a zero-width cone, except that the switch to the left handle happens on
        /// a negative angle.
        /// </summary>
        private void ResizeFrom0Fix()
        {
            var angleBetweenMouseVectorAndFixedVector = AngleBetweenMouseVectorAndFixedVector();

            if (!_rightResizeHandleMouseDown)
            {
                return;
            }

            var mouseAngle = AngleBetweenMouseVectorAndFixedVector();
            if (mouseAngle < 0)
            {
                _leftResizeHandleMouseDown = true;
                _rightResizeHandleMouseDown = false;
                Mouse.Capture(ResizeHandleLeft);
            }

            _lastAngleBetweenMouseVectorAndFixedVector = angleBetweenMouseVectorAndFixedVector;
        }

        private void SwitchResizeHandleIfFixedVectorCrossed()
        {
            // The second check cannot undo the first within one move: HasMouseCrossedFixedVector
            // has just stored the current angle, so the repeat call sees no sign change.
            if (_leftResizeHandleMouseDown && HasMouseCrossedFixedVector())
            {
                _leftResizeHandleMouseDown = false;
                _rightResizeHandleMouseDown = true;
                Mouse.Capture(ResizeHandleRight);
            }

            if (_rightResizeHandleMouseDown && HasMouseCrossedFixedVector())
            {
                _rightResizeHandleMouseDown = false;
                _leftResizeHandleMouseDown = true;
                Mouse.Capture(ResizeHandleLeft);
            }
        }

        private bool HasMouseCrossedFixedVector()
        {
            bool hasCrossedFixedVector = false;
            double angleBetweenMouseVectorAndFixedVector = AngleBetweenMouseVectorAndFixedVector();

            // A crossing needs a sign flip while both angles are small: last 5 and now -3 sum to
            // 8, a crossing; last 170 and now -175 sum to 345, the pointer went round the back and
            // it does not count. Moving from or to exactly 0 also changes the sign.
            if (Math.Sign(_lastAngleBetweenMouseVectorAndFixedVector) != Math.Sign(angleBetweenMouseVectorAndFixedVector)
                && (Math.Abs(_lastAngleBetweenMouseVectorAndFixedVector) + Math.Abs(angleBetweenMouseVectorAndFixedVector)) < 90.0)
            {
                hasCrossedFixedVector = true;
            }

            // Stored on each call, so each test compares with the previous call.
            _lastAngleBetweenMouseVectorAndFixedVector = angleBetweenMouseVectorAndFixedVector;
            return hasCrossedFixedVector;
        }

        private double AngleBetweenMouseVectorAndFixedVector()
        {
            var mousePosition = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            var mouseVector = new Vector(x: mousePosition.X, y: mousePosition.Y);
            var fixedAngleVector = new Vector(x: _fixedCornerPoint.X, y: _fixedCornerPoint.Y);

            return Vector.AngleBetween(mouseVector, fixedAngleVector);
        }

        /// <summary>
        /// The pointer becomes the left corner, the center is recomputed on the unchanged direction
        /// at the new depth, and the field is twice their angle: 40 degrees off center gives 80.
        /// Since the angle is at most 180, the field reaches 360 at most.
        /// </summary>
        private void ResizeConeWithLeftCornerSymmetrical()
        {
            var mousePosition = Mouse.GetPosition(this);
            LeftConeCorner = MathHelper.PixelPointToCartesianPoint(mousePosition);
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(LeftConeCorner, StartPoint) / _pixelsPerMeter;
            CenterConePoint = CalculateCenterConePoint();
            var vector1 = new Vector(x: LeftConeCorner.X, y: LeftConeCorner.Y);
            var vector2 = new Vector(x: CenterConePoint.X, y: CenterConePoint.Y);
            var angle = Vector.AngleBetween(vector1, vector2);
            FieldOfView = MathHelper.ConvertToRadians(Math.Abs(angle) * 2);
            RightConeCorner = CalculateRightCornerPoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        /// <summary>
        /// Mirror of the left case, with the left corner rebuilt from the new field.
        /// </summary>
        private void ResizeConeWithRightCornerSymmetrical()
        {
            var mousePosition = Mouse.GetPosition(this);
            RightConeCorner = MathHelper.PixelPointToCartesianPoint(mousePosition);
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(RightConeCorner, StartPoint) / _pixelsPerMeter;
            CenterConePoint = CalculateCenterConePoint();
            var vector1 = new Vector(x: RightConeCorner.X, y: RightConeCorner.Y);
            var vector2 = new Vector(x: CenterConePoint.X, y: CenterConePoint.Y);
            double angle = Vector.AngleBetween(vector2, vector1);
            FieldOfView = MathHelper.ConvertToRadians(Math.Abs(angle) * 2);
            LeftConeCorner = CalculateLeftCornerPoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        private void RotateAndResizeCone()
        {
            // Depth and direction follow the pointer while the field of view stays; the center is
            // placed on the pointer.
            var mousePosition = Mouse.GetPosition(this);
            Point cartesianPoint = MathHelper.PixelPointToCartesianPoint(mousePosition);
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(StartPoint, mousePosition) / _pixelsPerMeter;
            ViewDirection = MathHelper.AngleOfLineThroughTwoPointsRadians(cartesianPoint, StartPoint);
            LeftConeCorner = CalculateLeftCornerPoint();
            RightConeCorner = CalculateRightCornerPoint();
            CenterConePoint = cartesianPoint;
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        private void RotateCone()
        {
            // Ctrl rotation keeps the depth, so the center follows the pointer off the perimeter
            // until mouse-up recomputes it.
            var mousePosition = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            ViewDirection = MathHelper.AngleOfLineThroughTwoPointsRadians(mousePosition, StartPoint);
            LeftConeCorner = CalculateLeftCornerPoint();
            RightConeCorner = CalculateRightCornerPoint();
            CenterConePoint = mousePosition;
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        private void RotateHandle_MouseMove(object sender, MouseEventArgs e)
        {
            if (RotateHandleMoving)
            {
                // Here Ctrl means rotate only; without it the drag rotates and resizes.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    RotateCone();
                }
                else
                {
                    RotateAndResizeCone();
                }

                e.Handled = true;
            }
        }

        private void RotateHandle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps moves arriving after the pointer leaves the ellipse;
            // RotateHandleMoving then hides the handle and shows the rotate cursor.
            Mouse.Capture((Ellipse)sender);
            RotateHandleMoving = true;
            e.Handled = true;
        }

        private void RotateHandle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            RotateHandleMoving = false;
            // Put back on the perimeter, because during the drag the center tracked the pointer.
            CenterConePoint = CalculateCenterConePoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
            e.Handled = true;
            UpdateMapItem();
        }

        private void AddEventHandlers()
        {
            // Paired with RemoveEventHandlers, which EndEdit calls.
            _mapExtentManager.CurrentScaleChanged += MapExtentManagerOnCurrentScaleChanged;
            _viewZoneMapItem.StateReset += ViewZoneMapItemOnStateReset;
        }

        private void RemoveEventHandlers()
        {
            // Needs _viewZoneMapItem still set; EndEdit calls this before clearing it.
            _viewZoneMapItem.StateReset -= ViewZoneMapItemOnStateReset;
            _mapExtentManager.CurrentScaleChanged -= MapExtentManagerOnCurrentScaleChanged;
        }

        /// <summary>
        /// A scale change alters pixels-per-meter, so all screen geometry is rebuilt from the
        /// stored meter and radian values, and MainCanvas is made visible.
        /// </summary>
        private void MapExtentManagerOnCurrentScaleChanged(object sender, EventArgs e)
        {
            MainCanvas.Visibility = Visibility.Visible;
            CalculateCorners();
        }

        private void ViewZoneMapItemOnStateReset(object sender, EventArgs eventArgs)
        {
            // Replaces the control's values with those of the item.
            InitializeStateFrom(_viewZoneMapItem);
        }

        /// <summary>
        /// The cursor is read from an application resource once and cached; its stream is closed
        /// once the Cursor is built, and Dispose releases the cached cursor. If no resource info
        /// comes back, Cursor is set to null.
        /// </summary>
        private void SetRotateCursor()
        {
            if (_rotateCursor == null)
            {
                var resourceInfo = Application.GetResourceStream(new Uri("pack://application:,,,/VideoOS.RemoteClient.Plugin.GisMap;component/resources/cursors/rotate-cursor-32x32.cur"));
                if (resourceInfo != null)
                {
                    using (var stream = resourceInfo.Stream)
                    {
                        _rotateCursor = new Cursor(stream);
                    }
                }
            }

            Cursor = _rotateCursor;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local before the null check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal does anything, and later calls return at once.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // Ending an active edit removes the event subscriptions before the extent manager
            // reference is dropped.
            if (_isEditing)
            {
                EndEdit();
            }

            if (_rotateCursor != null)
            {
                _rotateCursor.Dispose();
                _rotateCursor = null;
            }

            _mapExtentManager = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void EndEdit()
        {
            // Handlers go first because RemoveEventHandlers needs the item reference cleared just
            // after.
            RemoveEventHandlers();
            _isEditing = false;
            _viewZoneMapItem = null;
            ViewDepth = 0;
            ViewDirection = 0;
            // Zeroing the field of view also clears IsFieldOfView360 and IsWideCone.
            FieldOfView = 0;
        }

        private void UpdateMapItem()
        {
            // Writes meters and radians back, then asks the camera's layer to redraw only this
            // item with the layer model's UI context.
            _viewZoneMapItem.ViewDirection = ViewDirection;
            _viewZoneMapItem.FieldOfView = FieldOfView;
            _viewZoneMapItem.ViewDepth = ViewDepth;
            _viewZoneMapItem.Camera.Layer.UpdateItems(new List<MapItem>{_viewZoneMapItem}, _viewZoneMapItem.Camera.Layer.Model.UiContext);
        }

        private void UserControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled keeps context menus from opening over the editor.
            e.Handled = true;
        }
    }
}
