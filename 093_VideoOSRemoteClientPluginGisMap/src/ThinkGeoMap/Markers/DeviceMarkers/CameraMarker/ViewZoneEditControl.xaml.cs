/*
 * Lets the user reshape a camera's view cone on the map by dragging handles: depth in meters, and
 * direction and field of view in radians. StartEdit copies those values from a view zone map item,
 * subscribes to map scale changes and item resets, and turns the values into screen-space corner,
 * center and rotate-handle points that the XAML binds to through PropertyChanged. Each mouse move
 * during a drag recomputes these points from the cursor, with Ctrl switching modes, and mouse up
 * writes the three values back to the item and asks its layer to refresh it. MapExtentManager must
 * be set before StartEdit, and EndEdit or Dispose unsubscribes and zeroes the values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Shapes;
using VideoOS.RemoteClient.GisMapData.MapItems.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.CameraMarker
{
    using Application = System.Windows.Application;
    internal sealed partial class ViewZoneEditControl : UserControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Reference axis for GetAngle; angles are measured from it in degrees, so a point at
        /// (0,-1) gives -90, which is then wrapped to 270.
        /// </summary>
        private readonly Vector _horizontalVector = new Vector(1.0, 0.0);

        private bool _leftResizeHandleMouseDown;
        private bool _rightResizeHandleMouseDown;
        private double _pixelsPerMeter;
        private double _viewDepthInScreenSpace;
        [CanBeNull]
        private Cursor _rotateCursor;
        /// <summary>
        /// Corner that stays put while the opposite handle is dragged; mouse down sets it to the
        /// other corner and mouse up resets it to (0,0).
        /// </summary>
        private Point _fixedCornerPoint;
        /// <summary>
        /// Signed angle in degrees, in the range (-180, 180], between the mouse vector and the
        /// fixed corner at the previous move; HasMouseCrossedFixedVector compares each new angle
        /// against it.
        /// </summary>
        private double _lastAngleBetweenMouseVectorAndFixedVector;
        private bool _isEditing;
        /// <summary>
        /// True when a drag starts with the cone at a full circle; ResizeWithFixedPoint consumes it
        /// on the first move and clears it.
        /// </summary>
        private bool _startResizeFrom360;
        private double _cameraMarkerRadius;
        private ViewZoneMapItem _viewZoneMapItem;
        private IThinkGeoMapExtentManager _mapExtentManager;


        public ViewZoneEditControl()
        {
            InitializeComponent();
            // The XAML binds to this control's own properties, so each setter that raises
            // PropertyChanged redraws the matching shape.
            DataContext = this;
        }

        internal void StartEdit([NotNull]ViewZoneMapItem viewZoneMapItem)
        {
            // The item is assigned before AddEventHandlers because that method subscribes to the
            // item's StateReset event; the map extent manager must already be set at that point.
            viewZoneMapItem.NullCheck();

            _viewZoneMapItem = viewZoneMapItem;
            AddEventHandlers();
            _isEditing = true;
            RotateHandleMoving = false;
            InitializeStateFrom(_viewZoneMapItem);
        }

        private void InitializeStateFrom([NotNull] ViewZoneMapItem viewZone)
        {
            viewZone.NullCheck();

            // The ViewDepth setter converts with the current _pixelsPerMeter, which may be out of
            // date; CalculateCorners then recomputes the scale and the screen-space depth, so this
            // order gives correct points.
            ViewDepth = viewZone.ViewDepth;
            ViewDirection = viewZone.ViewDirection;
            FieldOfView = viewZone.FieldOfView;

            CalculateCorners();
        }

        private void CalculateCorners()
        {
            // The scale must be refreshed first, because every corner calculation reads
            // _viewDepthInScreenSpace.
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
        
        /// <summary>
        /// Pixels per meter is the screen width divided by the extent width in meters, for example
        /// 800 px / 400 m = 2, so a 30 m depth becomes a 60 px radius and a 60 by 60
        /// ConeCircleSize.
        /// </summary>
        private void UpdatePixelsPerMeter()
        {
            _pixelsPerMeter = _mapExtentManager.GetMapScreenRect().Width /
                              _mapExtentManager.CurrentExtentInMeters.Width;

            _viewDepthInScreenSpace = _viewDepth * _pixelsPerMeter;
            ConeCircleSize = new Size(_viewDepthInScreenSpace, _viewDepthInScreenSpace);
        }

        /// <summary>
        /// Must be set before StartEdit, because StartEdit subscribes to this manager's scale event
        /// and reads its extent through UpdatePixelsPerMeter.
        /// </summary>
        public IThinkGeoMapExtentManager MapExtentManager
        {
            get => _mapExtentManager;
            set
            {
                if (_mapExtentManager != value)
                {
                    _mapExtentManager = value;
                }
            }
        }

        private Point _leftConeCorner;
        public Point LeftConeCorner
        {
            get => _leftConeCorner;
            set
            {
                _leftConeCorner = value;
                OnPropertyChanged(nameof(LeftConeCorner));
            }
        }

        private Point _rightConeCorner;
        public Point RightConeCorner
        {
            get => _rightConeCorner;
            set
            {
                _rightConeCorner = value;
                OnPropertyChanged(nameof(RightConeCorner));
            }
        }

        private Point _startPoint = new Point(0, 0);
        /// <summary>
        /// Origin of the cone in cartesian space; every corner is placed on a circle around this
        /// point, and every mouse distance is measured from it.
        /// </summary>
        public Point StartPoint => _startPoint;

        private Point _centerConePoint;
        public Point CenterConePoint
        {
            get => _centerConePoint;
            set
            {
                _centerConePoint = value;
                OnPropertyChanged(nameof(CenterConePoint));
            }
        }

        private Point _rotateHandlePoint;
        public Point RotateHandlePoint
        {
            get => _rotateHandlePoint;
            set
            {
                _rotateHandlePoint = value;
                OnPropertyChanged(nameof(RotateHandlePoint));
            }
        }

        private Size _coneCircleSize;
        public Size ConeCircleSize
        {
            get => _coneCircleSize;
            set
            {
                _coneCircleSize = value;
                OnPropertyChanged(nameof(ConeCircleSize));
            }
        }

        private double _viewDepth;
        /// <summary>
        /// Stored in meters; the setter keeps the screen-space radius and ConeCircleSize in step,
        /// but does nothing when the value is unchanged and raises no change event for ViewDepth
        /// itself.
        /// </summary>
        public double ViewDepth
        {
            get => _viewDepth;
            set
            {
                if (_viewDepth != value)
                {
                    _viewDepth = value;
                    _viewDepthInScreenSpace = _viewDepth * _pixelsPerMeter;
                    ConeCircleSize = new Size(_viewDepthInScreenSpace, _viewDepthInScreenSpace);
                }
            }
        }

        private bool _isWideCone;
        public bool IsWideCone
        {
            get => _isWideCone;
            set
            {
                _isWideCone = value;
                OnPropertyChanged(nameof(IsWideCone));
            }
        }

        private double _viewDirection;
        public double ViewDirection
        {
            get => _viewDirection;
            set
            {
                _viewDirection = value;
                OnPropertyChanged(nameof(ViewDirection));
            }
        }

        private double _fieldOfView;
        public double FieldOfView
        {
            get => _fieldOfView;
            set
            {
                _fieldOfView = value;
                // Treated as a full circle when within 1e-6 of 2π or above it; IsWideCone is set
                // for any cone wider than π, which is the only case in which ShouldPointsSnap
                // allows snapping.
                IsFieldOfView360 = 2 * Math.PI - _fieldOfView < 0.000001;
                OnPropertyChanged(nameof(FieldOfView));
                IsWideCone = _fieldOfView > Math.PI;
            }
        }

        private bool _isFieldOfView360;
        public bool IsFieldOfView360
        {
            get => _isFieldOfView360;
            set
            {
                _isFieldOfView360 = value;
                OnPropertyChanged(nameof(IsFieldOfView360));
            }
        }

        private bool _rotateHandleMoving;
        private bool _disposed;

        /// <summary>
        /// Both computed properties follow RotateHandleMoving, so its setter raises their change
        /// events and hides the handle while it is being dragged.
        /// </summary>
        public Visibility RotateHandleVisibility
        {
            get { return !RotateHandleMoving ? Visibility.Visible : Visibility.Hidden; }
        }

        public double RotateHandleOpacity
        {
            get { return !RotateHandleMoving ? 1 : 0; }
        }

        /// <summary>
        /// Gap in screen units between the outer edge of the cone or marker and the rotate handle.
        /// </summary>
        private double RotateIconMargin => 15;

        private bool RotateHandleMoving
        {
            get => _rotateHandleMoving;
            set
            {
                if (_rotateHandleMoving != value)
                {
                    _rotateHandleMoving = value;
                    OnPropertyChanged(nameof(RotateHandleVisibility));
                    OnPropertyChanged(nameof(RotateHandleOpacity));
                    if (_rotateHandleMoving)
                    {
                        // A rotate drag shows the rotate cursor, and ending the drag restores the
                        // arrow.
                        SetRotateCursor();
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        private Point CalculateLeftCornerPoint()
        {
            // The left corner is at direction plus half the field of view and the right corner at
            // direction minus half, both on the depth circle; for a direction of 0 and a field of
            // view of π/2 they sit at π/4 and -π/4.
            var angle = ViewDirection + (FieldOfView / 2.0);
            return MathHelper.PointOnCirclePerimeterRadians(_viewDepthInScreenSpace, StartPoint, angle);
        }

        private Point CalculateRightCornerPoint()
        {
            var angle = ViewDirection - (FieldOfView / 2.0);
            return MathHelper.PointOnCirclePerimeterRadians(_viewDepthInScreenSpace, StartPoint, angle);
        }

        private Point CalculateCenterConePoint()
        {
            return MathHelper.PointOnCirclePerimeterRadians(_viewDepthInScreenSpace, StartPoint, ViewDirection);
        }

        private Point CalculateRotateHandlePoint()
        {
            // Placing the handle beyond the larger of the cone radius and the marker radius keeps
            // it outside the camera marker when the cone is short; a depth of 10 px with a marker
            // of 25 gives 25 + 15 = 40.
            var radius = Math.Max(_viewDepthInScreenSpace, _cameraMarkerRadius);

            return MathHelper.PointOnCirclePerimeterRadians(radius + RotateIconMargin, StartPoint,
                ViewDirection);
        }

        private void ResizeHandle_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves matter only while one of the resize handles has been pressed and captured.
            if (!(_leftResizeHandleMouseDown || _rightResizeHandleMouseDown))
            {
                return;
            }

            // Ctrl resizes both sides symmetrically about the current view direction; without
            // Ctrl, the opposite corner stays fixed.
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
            _fixedCornerPoint = new Point();
            _leftResizeHandleMouseDown = false;
            _rightResizeHandleMouseDown = false;
            Mouse.Capture(null);
            e.Handled = true;
            UpdateMapItem();
        }

        /// <summary>
        /// The right corner becomes the fixed point, and the starting angle to it is recorded so
        /// that the first move can detect a crossing; the sender must be a Rectangle, or the cast
        /// throws.
        /// </summary>
        private void ResizeHandleLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _startResizeFrom360 = IsFieldOfView360;
            _fixedCornerPoint = RightConeCorner;
            _leftResizeHandleMouseDown = true;
            _rightResizeHandleMouseDown = false;

            // Capturing the mouse keeps move and up events coming to this handle after the cursor
            // leaves it.
            _lastAngleBetweenMouseVectorAndFixedVector = AngleBetweenMouseVectorAndFixedVector();

            Mouse.Capture((Rectangle) sender);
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

        /// <summary>
        /// Mirror of the left handler, with the left corner fixed.
        /// </summary>
        private void ResizeHandleRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _startResizeFrom360 = IsFieldOfView360;
            _fixedCornerPoint = LeftConeCorner;
            _rightResizeHandleMouseDown = true;
            _leftResizeHandleMouseDown = false;

            _lastAngleBetweenMouseVectorAndFixedVector = AngleBetweenMouseVectorAndFixedVector();

            Mouse.Capture((Rectangle) sender);
            e.Handled = true;
        }

        private bool IsMouseOnLeftSideOfCenterVector()
        {
            // A signed angle of zero or less between the mouse vector and the center vector counts
            // as the left side; this decides which corner the symmetric resize moves.
            return AngleBetweenMouseVectorAndCenterVector() <= 0;
        }

        private double AngleBetweenMouseVectorAndCenterVector()
        {
            var mousePosition = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            var mouseVector = new Vector(mousePosition.X, mousePosition.Y);
            var centerVector = new Vector(CenterConePoint.X, CenterConePoint.Y);
            return Vector.AngleBetween(mouseVector, centerVector);
        }

        /// <summary>
        /// At a full circle or at zero width both corners coincide, so which handle is dragging is
        /// unclear; the fix methods pick it from the side of the fixed vector the mouse moved to
        /// before the normal crossing check runs.
        /// </summary>
        private void ResizeWithFixedPoint()
        {
            if (_startResizeFrom360)
            {
                ResizeFrom360Fix();
                // Cleared after one move, so the full-circle fix applies only at the start of a
                // drag.
                _startResizeFrom360 = false; ;
            }
            else if (FieldOfView == 0)
            {
                ResizeFrom0Fix();
            }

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
        /// The mouse sets both the new depth and the new left corner, and the fixed right corner is
        /// projected onto the new depth circle at its old angle. With the right corner at 30° and
        /// the mouse at 100°, the field of view is 70° and the direction is 100 - 35 = 65°,
        /// converted to radians.
        /// </summary>
        private void ResizeConeWithLeftCornerAndFixedPoint()
        {
            var mousePoint = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(mousePoint, StartPoint) / _pixelsPerMeter;

            // Checked against the right corner's old position, before it is projected onto the new
            // radius.
            var snapToReferencePoint = ShouldPointsSnap(mousePoint, RightConeCorner);

            var fixAngle = GetAngle(_fixedCornerPoint);
            RightConeCorner = MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, fixAngle);

            double moveAngle;
            if (snapToReferencePoint)
            {
                moveAngle = fixAngle;
                LeftConeCorner =MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, moveAngle);
                // Snapping closes the cone into a full circle, with both corners on the fixed
                // angle.
                FieldOfView = 2 * Math.PI;
            }
            else
            {
                LeftConeCorner = mousePoint;
                moveAngle = GetAngle(LeftConeCorner);
                FieldOfView = MathHelper.ConvertToRadians(GetFieldOfView(moveAngle, fixAngle));
            }

            // GetAngle works in degrees, while ViewDirection and FieldOfView are stored in
            // radians, so the corner angle is converted before use.
            ViewDirection = GetViewDirection(MathHelper.ConvertToRadians(moveAngle), FieldOfView);

            CenterConePoint = CalculateCenterConePoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        /// <summary>
        /// Mirror of the left-corner resize with the left corner fixed; the field of view runs from
        /// the moving right corner counterclockwise to the fixed left corner, and the direction is
        /// taken from the fixed left angle.
        /// </summary>
        private void ResizeConeWithRightCornerAndFixedPoint()
        {
            var mousePoint = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(mousePoint, StartPoint) / _pixelsPerMeter;

            var snapToReferencePoint = ShouldPointsSnap(mousePoint, LeftConeCorner);

            var fixAngle = GetAngle(_fixedCornerPoint);
            LeftConeCorner = MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, fixAngle);

            double moveAngle;
            if (snapToReferencePoint)
            {
                moveAngle = fixAngle;
                RightConeCorner = MathHelper.PointOnCirclePerimeterDegrees(_viewDepthInScreenSpace, StartPoint, moveAngle);
                FieldOfView = 2 * Math.PI;
            }
            else
            {
                RightConeCorner = mousePoint;
                moveAngle = GetAngle(RightConeCorner);
                FieldOfView = MathHelper.ConvertToRadians(GetFieldOfView(fixAngle, moveAngle));
            }
            ViewDirection = GetViewDirection(MathHelper.ConvertToRadians(fixAngle), FieldOfView);

            CenterConePoint = CalculateCenterConePoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        /// <summary>
        /// Snapping happens only for cones wider than π, and only when the points are closer than
        /// 10 units.
        /// </summary>
        private bool ShouldPointsSnap(Point point1, Point point2)
        {
            var snapToReferencePoint = false;
            if (IsWideCone)
            {
                if ((point1 - point2).Length < 10)
                    snapToReferencePoint = true;
            }

            return snapToReferencePoint;
        }

        /// <summary>
        /// Vector.AngleBetween returns degrees in (-180, 180]; negative values are moved into [0,
        /// 360), so -45 becomes 315.
        /// </summary>
        private double GetAngle(Point point)
        {
            var vector = new Vector(point.X, point.Y);
            var angle = Vector.AngleBetween(_horizontalVector, vector);
            if (angle < 0)
                angle = 360 + angle;
            return angle;
        }

        /// <summary>
        /// Counterclockwise span from the right angle to the left angle in degrees: left 100 and
        /// right 30 give 70; left 30 and right 300 wrap to 360 - 300 + 30 = 90; equal angles give
        /// 360.
        /// </summary>
        private double GetFieldOfView(double leftAngle, double rightAngle)
        {
            if (leftAngle > rightAngle)
                return leftAngle - rightAngle;
            return 360 - rightAngle + leftAngle;
        }

        /// <summary>
        /// The direction bisects the cone, so it lies half the field of view clockwise from the
        /// left corner; both arguments and the result are in radians.
        /// </summary>
        private double GetViewDirection(double leftAngle, double fieldOfView)
        {
            return leftAngle - fieldOfView / 2;
        }

        /// <summary>
        /// When a drag starts from a full circle with the right handle, a positive angle to the
        /// fixed vector switches the drag to the left handle; the angle is stored so that the
        /// following crossing check compares against this move.
        /// </summary>
        private void ResizeFrom360Fix()
        {
            var angle = AngleBetweenMouseVectorAndFixedVector();
            if (!_rightResizeHandleMouseDown)
            {
                return;
            }
            if (AngleBetweenMouseVectorAndFixedVector() > 0)
            {
                _leftResizeHandleMouseDown = true;
                _rightResizeHandleMouseDown = false;
                Mouse.Capture(ResizeHandleLeft);
            }
            _lastAngleBetweenMouseVectorAndFixedVector = angle;
        }

        /// <summary>
        /// Same as the full-circle case but for a zero-width cone, where a negative angle switches
        /// the drag to the left handle.
        /// </summary>
        private void ResizeFrom0Fix()
        {
            var angle = AngleBetweenMouseVectorAndFixedVector();
            if (!_rightResizeHandleMouseDown)
            {
                return;
            }
            if (AngleBetweenMouseVectorAndFixedVector() < 0)
            {
                _leftResizeHandleMouseDown = true;
                _rightResizeHandleMouseDown = false;
                Mouse.Capture(ResizeHandleLeft);
            }
            _lastAngleBetweenMouseVectorAndFixedVector = angle;
        }

        /// <summary>
        /// When the mouse passes over the fixed corner, the moving and fixed roles swap so that the
        /// cone does not flip inside out. The second check cannot undo a swap made by the first,
        /// because the first crossing test has already stored the current angle, so the signs then
        /// match.
        /// </summary>
        private void SwitchResizeHandleIfFixedVectorCrossed()
        {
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
            var hasCrossed = false;
            var angle = AngleBetweenMouseVectorAndFixedVector();
            // A sign change with a small total angle means a crossing next to the fixed vector: 5
            // then -3 sums to 8 and counts, while 175 then -178 sums to 353 and is a pass across
            // the opposite side, which does not count.
            if (Math.Sign(_lastAngleBetweenMouseVectorAndFixedVector) != Math.Sign(angle))
            {
                if (Math.Abs(_lastAngleBetweenMouseVectorAndFixedVector) + Math.Abs(angle) < 90)
                {
                    hasCrossed = true;
                }
            }

            // Updated on every call, so each test compares only consecutive moves.
            _lastAngleBetweenMouseVectorAndFixedVector = angle;
            return hasCrossed;
        }

        private double AngleBetweenMouseVectorAndFixedVector()
        {
            var mousePosition = MathHelper.PixelPointToCartesianPoint(Mouse.GetPosition(this));
            var mouseVector = new Vector(mousePosition.X, mousePosition.Y);
            var fixedVector = new Vector(_fixedCornerPoint.X, _fixedCornerPoint.Y);
            return Vector.AngleBetween(mouseVector, fixedVector);
        }

        /// <summary>
        /// The mouse becomes the left corner and sets the depth, while the view direction is kept;
        /// twice the angle to the center gives the field of view, so 30° gives 60°, and the right
        /// corner is mirrored from that.
        /// </summary>
        private void ResizeConeWithLeftCornerSymmetrical()
        {
            var mouse = Mouse.GetPosition(this);

            LeftConeCorner = MathHelper.PixelPointToCartesianPoint(mouse);
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(LeftConeCorner, StartPoint) / _pixelsPerMeter;

            CenterConePoint = CalculateCenterConePoint();

            Vector vectorA = new Vector(LeftConeCorner.X, LeftConeCorner.Y);
            Vector vectorB = new Vector(CenterConePoint.X, CenterConePoint.Y);

            var angle = Vector.AngleBetween(vectorA, vectorB);
            FieldOfView = MathHelper.ConvertToRadians(Math.Abs(angle) * 2);

            RightConeCorner = CalculateRightCornerPoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }


        private void ResizeConeWithRightCornerSymmetrical()
        {
            var mouse = Mouse.GetPosition(this);

            RightConeCorner = MathHelper.PixelPointToCartesianPoint(mouse);
            ViewDepth = MathHelper.DistanceBetweenTwoPoints(RightConeCorner, StartPoint) / _pixelsPerMeter;

            CenterConePoint = CalculateCenterConePoint();

            Vector vectorA = new Vector(RightConeCorner.X, RightConeCorner.Y);
            Vector vectorB = new Vector(CenterConePoint.X, CenterConePoint.Y);

            var angle = Vector.AngleBetween(vectorB, vectorA);
            FieldOfView = MathHelper.ConvertToRadians((Math.Abs(angle) * 2));

            LeftConeCorner = CalculateLeftCornerPoint();
            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        /// <summary>
        /// Without Ctrl, the rotate drag sets both direction and depth from the mouse; the center
        /// point follows the cursor itself while dragging and is put back on the depth circle at
        /// mouse up.
        /// </summary>
        private void RotateAndResizeCone()
        {
            var mouse = Mouse.GetPosition(this);

            var originalPoint = MathHelper.PixelPointToCartesianPoint(mouse);

            ViewDepth = MathHelper.DistanceBetweenTwoPoints(StartPoint, mouse) / _pixelsPerMeter;
            ViewDirection = MathHelper.AngleOfLineThroughTwoPointsRadians(originalPoint, StartPoint);

            LeftConeCorner = CalculateLeftCornerPoint();
            RightConeCorner = CalculateRightCornerPoint();
            CenterConePoint = originalPoint;

            RotateHandlePoint = CalculateRotateHandlePoint();
        }

        /// <summary>
        /// With Ctrl, only the direction changes and the depth is kept.
        /// </summary>
        private void RotateCone()
        {
            var mouse = Mouse.GetPosition(this);

            var originalPoint = MathHelper.PixelPointToCartesianPoint(mouse);

            ViewDirection = MathHelper.AngleOfLineThroughTwoPointsRadians(originalPoint, StartPoint);

            LeftConeCorner = CalculateLeftCornerPoint();
            RightConeCorner = CalculateRightCornerPoint();
            CenterConePoint = originalPoint;

            RotateHandlePoint = CalculateRotateHandlePoint();
        }


        private void RotateHandle_MouseMove(object sender, MouseEventArgs e)
        {
            if (RotateHandleMoving)
            {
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
            // The sender must be an Ellipse for this cast; capture keeps moves coming while the
            // cursor leaves the handle.
            Mouse.Capture((Ellipse) sender);
            RotateHandleMoving = true;
            e.Handled = true;
        }

        private void RotateHandle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            RotateHandleMoving = false;

            // While dragging, the center followed the raw mouse point, so it is recomputed onto
            // the depth circle before the values are written back.
            CenterConePoint = CalculateCenterConePoint();
            RotateHandlePoint = CalculateRotateHandlePoint();

            e.Handled = true;
            UpdateMapItem();
        }

        private void AddEventHandlers()
        {
            _mapExtentManager.CurrentScaleChanged += MapExtentManagerOnCurrentScaleChanged;
            _viewZoneMapItem.StateReset += ViewZoneMapItemOnStateReset;
        }

        /// <summary>
        /// Unsubscribes from both the map item and the manager, so both must still be set when this
        /// runs.
        /// </summary>
        private void RemoveEventHandlers()
        {
            _viewZoneMapItem.StateReset -= ViewZoneMapItemOnStateReset;
            _mapExtentManager.CurrentScaleChanged -= MapExtentManagerOnCurrentScaleChanged;
        }

        /// <summary>
        /// The cone is kept in meters, so a zoom only rescales the screen points; the canvas is
        /// also made visible.
        /// </summary>
        private void MapExtentManagerOnCurrentScaleChanged(object sender, ThinkGeo.Core.CurrentScaleChangedMapViewEventArgs e)
        {
            MainCanvas.Visibility = Visibility.Visible;
            CalculateCorners();
        }
        /// <summary>
        /// Reloads direction, depth and field of view from the item and redraws the cone, dropping
        /// values that have not yet been written back.
        /// </summary>
        private void ViewZoneMapItemOnStateReset(object sender, EventArgs eventArgs)
        {
            InitializeStateFrom(_viewZoneMapItem);
        }

        /// <summary>
        /// The cursor is loaded once from an application pack resource and cached until Dispose; if
        /// the resource is not found, the field stays null and Cursor is set to null.
        /// </summary>
        private void SetRotateCursor()
        {
            if (_rotateCursor ==null)
            {
                var path = "pack://application:,,,/VideoOS.RemoteClient.Plugin.GisMap;component/resources/cursors/rotate-cursor-32x32.cur";
                var uri = new Uri(path);

                StreamResourceInfo streamInfo  = Application.GetResourceStream(uri);
                if (streamInfo != null)
                {
                    using var iconMemStream = streamInfo.Stream;
                    _rotateCursor = new Cursor(iconMemStream);
                }
            }
            Cursor =  _rotateCursor;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region IDisposable

        private void Dispose(bool disposing)
        {
            // The _disposed flag makes repeat calls do nothing; editing is ended first so that
            // event handlers are removed while the item and the manager are still set.
            if (!_disposed && disposing)
            {

                _disposed = true;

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
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// Must be called only while editing, because RemoveEventHandlers uses the item before it
        /// is cleared; zeroing FieldOfView also clears IsFieldOfView360 and IsWideCone.
        /// </summary>
        internal void EndEdit()
        {
            RemoveEventHandlers();
            _isEditing = false;
            _viewZoneMapItem = null;
            ViewDepth = 0.0;
            ViewDirection = 0.0;
            FieldOfView = 0.0;
        }

        /// <summary>
        /// Called on each mouse up, so the item and its layer see only finished drags; the three
        /// values are copied first, then the camera's layer is asked to update this single item
        /// using the model's UI context.
        /// </summary>
        private void UpdateMapItem()
        {
            _viewZoneMapItem.ViewDirection = ViewDirection;
            _viewZoneMapItem.FieldOfView = FieldOfView;
            _viewZoneMapItem.ViewDepth = ViewDepth;

            _viewZoneMapItem.Camera.Layer.UpdateItems(new System.Collections.Generic.List<GisMapData.MapItems.MapItem> { _viewZoneMapItem }, _viewZoneMapItem.Camera.Layer.Model.UiContext);
        }

        /// <summary>
        /// Marking the event handled keeps a context menu from opening over the editor.
        /// </summary>
        private void UserControl_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            e.Handled = true;
        }
    }
}
