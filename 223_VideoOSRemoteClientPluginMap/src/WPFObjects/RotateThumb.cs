/*
 * Lets the user rotate a map element by dragging one of its corner thumbs, and turns a linked
 * fixed-camera view-zone path along with it. DragStarted captures the dragged control, its
 * rotation centre on the map canvas, the vector from that centre to the mouse and the starting
 * angle. Each DragDelta turns the current mouse position into a new whole-degree angle, applies
 * it, and restores the previous angle when the element's corners or the view zone's corners would
 * leave the map image. DragCompleted copies the final angle into the element's VisualElement
 * bounds, and the resize and rotate cursors are re-picked from the angle so their arrows follow
 * the rotated edges.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Util;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    public class RotateThumb : Thumb
    {
        /// <summary>
        /// Rotation centre in map-canvas coordinates, taken from the control's
        /// RenderTransformOrigin; every drag angle is measured around this point.
        /// </summary>
        Point _centerPoint;
        /// <summary>
        /// Vector from the centre to the mouse when the drag began; each DragDelta measures the
        /// signed angle from this vector to the current one.
        /// </summary>
        Vector _startVector;
        /// <summary>
        /// Angle of the control's RotateTransform when the drag began (0 if it had none). Each
        /// delta is added to this start value rather than to the running angle, so rounding to
        /// whole degrees does not build up over a drag.
        /// </summary>
        double _initialAngle = 0;
        /// <summary>
        /// Parent canvas of the dragged control and the shared coordinate space for every bounds
        /// check; while it is null, DragDelta does nothing.
        /// </summary>
        Canvas _mapCanvas;
        /// <summary>
        /// Control being rotated, read from DataContext at drag start; its Tag is expected to hold
        /// the VisualElement model.
        /// </summary>
        MapContentControl _control;
        RotateTransform _rotateTransform;
        /// <summary>
        /// View-zone path found by the element's ID, or null when there is none; when set, it is
        /// rotated and repositioned together with the element.
        /// </summary>
        Path _fixedCameraPath;
        /// <summary>
        /// Canvas positions of the view zone's two rotated bottom corners, recomputed on each delta
        /// and tested against the map image bounds.
        /// </summary>
        Point _globalCorner1;
        Point _globalCorner2;

        public RotateThumb()
        {
            DragDelta += new DragDeltaEventHandler(RotateThumb_DragDelta);
            DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(RotateThumb_DragStarted);
            DragCompleted += new DragCompletedEventHandler(RotateThumb_DragCompleted);
        }

        /// <summary>
        /// Detaches the drag handlers and drops the references to map objects. Removing a newly
        /// created delegate works because delegates for the same instance method and target compare
        /// equal.
        /// </summary>
        internal void Shutdown()
        {
            DragDelta -= new DragDeltaEventHandler(RotateThumb_DragDelta);
            DragStarted -= new System.Windows.Controls.Primitives.DragStartedEventHandler(RotateThumb_DragStarted);
            DragCompleted -= new DragCompletedEventHandler(RotateThumb_DragCompleted);
            _mapCanvas = null;
            _control = null;
            _rotateTransform = null;
            _fixedCameraPath = null;
        }

        /// <summary>
        /// Sets up all per-drag state; DragDelta and DragCompleted rely on _control, _mapCanvas,
        /// _centerPoint, _startVector and _initialAngle set here.
        /// </summary>
        private void RotateThumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            _control = DataContext as MapContentControl;
            if (_control != null)
            {
                MapUserControl mapUserControl = Constants.GetMapUserControl(_control);
                if (mapUserControl != null)
                {
                    mapUserControl.RemoveResizeDotThumbControls(true);
                    VisualElement ve = _control.Tag as VisualElement;
                    if (ve != null)
                    {
                        // The view zone is looked up by the element's ID; only when one is found
                        // are the corner fields reset.
                        _fixedCameraPath = mapUserControl.FindFixedCameraPath(ve.ID.ID);
                        if (_fixedCameraPath != null)
                        {
                            _globalCorner1 = new Point();
                            _globalCorner2 = new Point();
                        }
                    }
                }
                // When the parent is not a Canvas, nothing more is captured and the later deltas
                // have no effect.
                _mapCanvas = VisualTreeHelper.GetParent(_control) as Canvas;
                if (_mapCanvas != null)
                {
                    // RenderTransformOrigin is relative (0 to 1), so it is scaled by the actual
                    // size: origin (0.5, 0.5) on a 40×60 control gives local (20, 30), which is
                    // then mapped onto the canvas.
                    _centerPoint = _control.TranslatePoint(new Point(_control.ActualWidth * _control.RenderTransformOrigin.X, _control.ActualHeight * _control.RenderTransformOrigin.Y), _mapCanvas);
                    Point startPoint = Mouse.GetPosition(_mapCanvas);
                    _startVector = Point.Subtract(startPoint, _centerPoint);
                    _rotateTransform = _control.RenderTransform as RotateTransform;
                    // A control with no RotateTransform gets a new one at 0 degrees, replacing
                    // whatever RenderTransform it had, so DragDelta always has a transform to
                    // update.
                    if (_rotateTransform == null)
                    {
                        _control.RenderTransform = new RotateTransform(0);
                        _initialAngle = 0;
                    }
                    else
                    {
                        _initialAngle = _rotateTransform.Angle;
                        if (_fixedCameraPath != null)
                        {
                            // Starting view-zone corners are computed only when a rotation already
                            // exists; with a fresh 0-degree transform they stay at the origin
                            // until the first delta.
                            Point rotatedBottomLeft = MapMath.RotateVector(_fixedCameraPath.Data.Bounds.BottomLeft, _initialAngle);
                            Point rotatedBottomRight = MapMath.RotateVector(_fixedCameraPath.Data.Bounds.BottomRight, _initialAngle);
                            var points = MapMath.GetPathPoints(_fixedCameraPath);
                            double visionRingWidth = 40;
                            // With four path points the ring width is the midpoint X of the first
                            // two, e.g. X values 10 and 70 give 10 + 30 = 40; otherwise the
                            // default 40 is kept.
                            if (points.Count == 4)
                            {
                                visionRingWidth = points[0].X + (points[1].X - points[0].X) / 2;
                            }
                            // The anchor is the control's bottom edge, shifted left of its
                            // horizontal centre by the ring width: a 60×50 control with ring width
                            // 40 gives local (30 − 40, 50) = (−10, 50) before it is mapped onto
                            // the canvas.
                            Point bottom = new Point(0, 0);
                            bottom.X += _control.ActualWidth / 2;
                            bottom.X -= visionRingWidth;
                            bottom.Y += _control.ActualHeight;
                            Point placeHolderBottom = _control.TranslatePoint(bottom, _mapCanvas);

                            _globalCorner1.X = rotatedBottomLeft.X + placeHolderBottom.X;
                            _globalCorner1.Y = rotatedBottomLeft.Y + placeHolderBottom.Y;
                            _globalCorner2.X = rotatedBottomRight.X + placeHolderBottom.X;
                            _globalCorner2.Y = rotatedBottomRight.Y + placeHolderBottom.Y;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes the new angle from the current mouse position, applies it tentatively, and
        /// keeps it only if every checked corner stays inside the map image; a rejected step puts
        /// back the previous angle.
        /// </summary>
        private void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (_control != null && _mapCanvas != null)
            {
                double angle = 0;

                VisualElement ve = _control.Tag as VisualElement;
                if (ve != null)
                {
                    _rotateTransform = _control.RenderTransform as RotateTransform;

                    if (_rotateTransform != null)
                    {
                        angle = _rotateTransform.Angle;

                        // Corner thumbs sit 90 degrees apart, so a corner adds its offset to the
                        // element's current angle before its cursor is chosen; any other name,
                        // such as TopLeft, uses the angle unchanged.
                        if (Name.Equals("TopRight"))
                        {
                            angle = angle + 90;
                        }
                        else if (Name.Equals("BottomRight"))
                        {
                            angle = angle + 180;
                        }
                        else if (Name.Equals("BottomLeft"))
                        {
                            angle = angle + 270;
                        }
                        // This cursor uses the transform's angle from before this delta is
                        // applied.
                        ChangeRotateCornerCusor(this, angle);
                        InvalidateVisual();
                    }
                }

                Point currentPoint = Mouse.GetPosition(_mapCanvas);
                Vector v = Point.Subtract(currentPoint, _centerPoint);
                // Vector.AngleBetween gives the signed angle in degrees from the start vector to
                // the current one. It is rounded, added to the start angle and wrapped: a start of
                // 350 with a 25.4 degree drag gives 375, wrapped to 15.
                angle = Vector.AngleBetween(_startVector, v);
                RotateTransform rotateTransform = _control.RenderTransform as RotateTransform;
                if (rotateTransform != null)
                {
                    double rotatedAngle = Inside360(_initialAngle + Math.Round(angle, 0));
                    // The map image is taken as the first child of the canvas, and its size,
                    // anchored at canvas (0, 0), is the area the element must stay inside. If that
                    // child is not a MapContentControl showing an Image, the angle is left
                    // unchanged.
                    MapContentControl mapControl = _mapCanvas.Children[0] as MapContentControl;
                    if (mapControl != null)
                    {
                        Image mapImage = mapControl.Content as Image;
                        if (mapImage != null)
                        {
                            double mapImageWidth = mapImage.ActualWidth;
                            double mapImageHeight = mapImage.ActualHeight;
                            Rect mapPosition = new Rect(0, 0, mapImageWidth, mapImageHeight);
                            double oldAngle = rotateTransform.Angle;
                            // The new angle is set before the checks because TranslatePoint
                            // includes the render transform; each failed check below restores
                            // oldAngle, so a rejected step leaves the element where it was.
                            rotateTransform.Angle = rotatedAngle;
                            if (_fixedCameraPath != null)
                            {
                                List<Point> points = MapMath.GetPathPoints(_fixedCameraPath);
                                // With other than four points the handler returns here, with the
                                // new angle already applied and the remaining checks skipped.
                                if (points.Count != 4)
                                {
                                    return;
                                }
                                // Points 2 and 3 are the view zone's bottom corners. Before
                                // rotation each is moved ObjectMargin downward and ObjectMargin
                                // toward the other horizontally.
                                Point bottomLeft = points[2];
                                Point bottomRight = points[3];

                                bottomLeft.X += Constants.ObjectMargin;
                                bottomLeft.Y += Constants.ObjectMargin;
                                bottomRight.X -= Constants.ObjectMargin;
                                bottomRight.Y += Constants.ObjectMargin;

                                Point rotatedBottomRight = MapMath.RotateVector(bottomRight, rotatedAngle);
                                Point rotatedBottomLeft = MapMath.RotateVector(bottomLeft, rotatedAngle);
                                // Same anchor as in DragStarted: the control's bottom edge, offset
                                // left of centre by the midpoint X of the first two path points.
                                double visionRingWidth = points[0].X + (points[1].X - points[0].X) / 2;

                                Point bottom = new Point(0, 0);

                                bottom.X += _control.ActualWidth / 2;
                                bottom.X -= visionRingWidth;
                                bottom.Y += _control.ActualHeight;
                                Point placeHolderBottom = _control.TranslatePoint(bottom, _mapCanvas);
                                _globalCorner1.X = rotatedBottomRight.X + placeHolderBottom.X;
                                _globalCorner1.Y = rotatedBottomRight.Y + placeHolderBottom.Y;
                                _globalCorner2.X = rotatedBottomLeft.X + placeHolderBottom.X;
                                _globalCorner2.Y = rotatedBottomLeft.Y + placeHolderBottom.Y;
                                // Both rotated view-zone corners, offset by the anchor, must lie
                                // within the map image, or the rotation step is undone.
                                if (!(IsInsideImage(_globalCorner1, mapPosition) && IsInsideImage(_globalCorner2, mapPosition)))
                                {
                                    rotateTransform.Angle = oldAngle;
                                    return;
                                }
                            }

                            // The element's own four rotated corners, and the view zone's Canvas
                            // box, must also be inside; only then are the layout and the
                            // resize-frame cursors refreshed.
                            if (IsValidRotation(mapPosition))
                            {
                                _control.InvalidateMeasure();
                                ChangeResizeFrameCursors(rotatedAngle, _control);
                            }
                            else
                            {
                                rotateTransform.Angle = oldAngle;
                                return;
                            }
                            // After a step is accepted, the view zone copies the element's angle
                            // through its own RotateTransform (created on first use), and its
                            // Canvas Left/Top move to the anchor so it stays fixed to the
                            // element's bottom edge.
                            if (_fixedCameraPath != null)
                            {
                                RotateTransform rotate = _fixedCameraPath.RenderTransform as RotateTransform;
                                if (rotate == null)
                                {
                                    rotate = new RotateTransform();
                                    _fixedCameraPath.RenderTransform = rotate;
                                }
                                rotate.Angle = rotatedAngle;
                                var points = MapMath.GetPathPoints(_fixedCameraPath);
                                double visionRingWidth = 40;
                                if (points.Count == 4)
                                {
                                    visionRingWidth = points[0].X + (points[1].X - points[0].X) / 2;
                                }

                                Point leftTop = new Point(0, 0);
                                leftTop.X += _control.ActualWidth / 2;
                                leftTop.X -= visionRingWidth;
                                leftTop.Y += _control.ActualHeight;
                                Point topContext = _control.TranslatePoint(leftTop, _mapCanvas);

                                Canvas.SetLeft(_fixedCameraPath, topContext.X);
                                Canvas.SetTop(_fixedCameraPath, topContext.Y);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the RotateCorners and ResizeFrame parts in the control's template, applying their
        /// templates first so FindName can reach the named thumbs. Each rotate corner gets the
        /// angle plus its 90-degree offset, and each resize thumb gets a cursor from the 45-degree
        /// band the angle falls in. The angle is not wrapped here; DragDelta passes a value already
        /// wrapped by Inside360.
        /// </summary>
        internal static void ChangeResizeFrameCursors(double angle, MapContentControl control)
        {
            if (control != null)
            {
                Control rotateCorners = control.Template.FindName("RotateCorners", control) as Control;
                if (rotateCorners != null)
                {
                    rotateCorners.ApplyTemplate();
                    RotateThumb rotateThumb = rotateCorners.Template.FindName("TopLeft", rotateCorners) as RotateThumb;
                    ChangeRotateCornerCusor(rotateThumb, angle);
                    RotateThumb rotateThumb2 = rotateCorners.Template.FindName("TopRight", rotateCorners) as RotateThumb;
                    ChangeRotateCornerCusor(rotateThumb2, angle + 90);
                    RotateThumb rotateThumb3 = rotateCorners.Template.FindName("BottomRight", rotateCorners) as RotateThumb;
                    ChangeRotateCornerCusor(rotateThumb3, angle + 180);
                    RotateThumb rotateThumb4 = rotateCorners.Template.FindName("BottomLeft", rotateCorners) as RotateThumb;
                    ChangeRotateCornerCusor(rotateThumb4, angle + 270);
                }
                Control resizeCorners = control.Template.FindName("ResizeFrame", control) as Control;
                if (resizeCorners != null)
                {
                    resizeCorners.ApplyTemplate();
                    ResizeThumb top = resizeCorners.Template.FindName("TopFrame", resizeCorners) as ResizeThumb;
                    ResizeThumb left = resizeCorners.Template.FindName("LeftFrame", resizeCorners) as ResizeThumb;
                    ResizeThumb right = resizeCorners.Template.FindName("RightFrame", resizeCorners) as ResizeThumb;
                    ResizeThumb bottom = resizeCorners.Template.FindName("BottomFrame", resizeCorners) as ResizeThumb;
                    ResizeThumb topLeft = resizeCorners.Template.FindName("TopLeftCorner", resizeCorners) as ResizeThumb;
                    ResizeThumb topRight = resizeCorners.Template.FindName("TopRightCorner", resizeCorners) as ResizeThumb;
                    ResizeThumb bottomLeft = resizeCorners.Template.FindName("BottomLeftCorner", resizeCorners) as ResizeThumb;
                    ResizeThumb bottomRight = resizeCorners.Template.FindName("BottomRightCorner", resizeCorners) as ResizeThumb;
                    // Bands are 45 degrees wide and centred on multiples of 45, and the band 180
                    // degrees away gets the same cursors because a handle on the opposite side
                    // drags along the same axis; for example, 30 or 210 puts the top and bottom
                    // edges on the up-diagonal cursor.
                    if (IsInInterval(angle, 22.5, 67.5) || IsInInterval(angle, 202.5, 247.5))
                    {
                        if (top != null)
                        {
                            top.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                        if (bottom != null)
                        {
                            bottom.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                        if (left != null)
                        {
                            left.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }
                        if (right != null)
                        {
                            right.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }
                        if (topLeft != null)
                        {
                            topLeft.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }
                        if (bottomRight != null)
                        {
                            bottomRight.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }
                        if (topRight != null)
                        {
                            topRight.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                        if (bottomLeft != null)
                        {
                            bottomLeft.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                    }
                    else if ((IsInInterval(angle, 67.5, 112.5) || IsInInterval(angle, 247.5, 292.5)))
                    {
                        if (top != null)
                        {
                            top.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                        if (bottom != null)
                        {
                            bottom.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                        if (left != null)
                        {
                            left.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }
                        if (right != null)
                        {
                            right.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }
                        if (topLeft != null)
                        {
                            topLeft.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                        if (bottomRight != null)
                        {
                            bottomRight.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                        if (topRight != null)
                        {
                            topRight.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }
                        if (bottomLeft != null)
                        {
                            bottomLeft.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }

                    }
                    else if (IsInInterval(angle, 112.5, 157.5) || IsInInterval(angle, 292.5, 337.5))
                    {
                        if (top != null)
                        {
                            top.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }
                        if (bottom != null)
                        {
                            bottom.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }
                        if (left != null)
                        {
                            left.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                        if (right != null)
                        {
                            right.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                        if (topLeft != null)
                        {
                            topLeft.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                        if (bottomRight != null)
                        {
                            bottomRight.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                        if (topRight != null)
                        {
                            topRight.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }
                        if (bottomLeft != null)
                        {
                            bottomLeft.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }

                    }
                    else if (IsInInterval(angle, 157.5, 202.5) || IsInInterval(angle, 337.5, 360) || IsInInterval(angle, 0, 22.5))
                    {
                        if (top != null)
                        {
                            top.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }
                        if (bottom != null)
                        {
                            bottom.Cursor = Constants.LoadCursor(@"Size_vertical.cur");
                        }
                        if (left != null)
                        {
                            left.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                        if (right != null)
                        {
                            right.Cursor = Constants.LoadCursor(@"Size_horizontal.cur");
                        }
                        if (topLeft != null)
                        {
                            topLeft.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }
                        if (bottomRight != null)
                        {
                            bottomRight.Cursor = Constants.LoadCursor(@"size_diagonal_down.cur");
                        }
                        if (topRight != null)
                        {
                            topRight.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                        if (bottomLeft != null)
                        {
                            bottomLeft.Cursor = Constants.LoadCursor(@"size_diagonal_up.cur");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Half-open interval: lBound is included and uBound is not, so a boundary value such as 45
        /// belongs to the band above it.
        /// </summary>
        private static bool IsInInterval(double value, double lBound, double uBound)
        {
            return value >= lBound && value < uBound;
        }

        /// <summary>
        /// Maps the control's four corners through its current rotation onto the canvas and
        /// requires all of them inside bounds. When there is a view zone, the four corners formed
        /// from its Canvas Left/Top/Right/Bottom must be inside as well.
        /// </summary>
        private bool IsValidRotation(Rect bounds)
        {
            Point point = new Point(0, 0);
            Point point2 = new Point(_control.ActualWidth, 0);
            Point point3 = new Point(_control.ActualWidth, _control.ActualHeight);
            Point point4 = new Point(0, _control.ActualHeight);
            Point topLeft = _control.TranslatePoint(point, _mapCanvas);
            Point topRight = _control.TranslatePoint(point2, _mapCanvas);
            Point bottomRight = _control.TranslatePoint(point3, _mapCanvas);
            Point bottomLeft = _control.TranslatePoint(point4, _mapCanvas);
            if (!(IsInsideImage(topLeft, bounds) && IsInsideImage(topRight, bounds) && IsInsideImage(bottomRight, bounds) && IsInsideImage(bottomLeft, bounds)))
            {
                return false;
            }
            if (_fixedCameraPath != null)
            {
                double fixedCameraPathLeft = Canvas.GetLeft(_fixedCameraPath);
                double fixedCameraPathTop = Canvas.GetTop(_fixedCameraPath);
                double fixedCameraPathBottom = Canvas.GetBottom(_fixedCameraPath);
                double fixedCameraPathRight = Canvas.GetRight(_fixedCameraPath);
                if (!(IsInsideImage(new Point(fixedCameraPathLeft, fixedCameraPathTop), bounds) && IsInsideImage(new Point(fixedCameraPathRight, fixedCameraPathTop), bounds) && IsInsideImage(new Point(fixedCameraPathRight, fixedCameraPathBottom), bounds) && IsInsideImage(new Point(fixedCameraPathLeft, fixedCameraPathBottom), bounds)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Points on an edge count as inside. A NaN coordinate, which Canvas.GetRight and GetBottom
        /// return for an unset value, fails every comparison and is therefore treated as inside.
        /// </summary>
        private bool IsInsideImage(Point p, Rect bounds)
        {
            if (p.X < bounds.Left || p.X > bounds.Right)
            {
                return false;
            }
            if (p.Y < bounds.Top || p.Y > bounds.Bottom)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the rotation to the element's model only when the drag actually changed the
        /// angle. A negative angle has 360 added, on the transform and on the stored value alike.
        /// </summary>
        private void RotateThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_control != null)
            {
                RotateTransform rotateTransform = _control.RenderTransform as RotateTransform;
                if (rotateTransform != null && _initialAngle != rotateTransform.Angle)
                {
                    VisualElement ve = _control.Tag as VisualElement;
                    if (ve != null)
                    {
                        if (rotateTransform.Angle < 0)
                        {
                            rotateTransform.Angle = 360 + rotateTransform.Angle;
                        }
                        ve.Bounds.UpperLeftOrCenterPosition.Angle = rotateTransform.Angle;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a single time: −30 gives 330 and 370 gives 10, while 0 and 360 are returned as
        /// they are.
        /// </summary>
        private static double Inside360(double angle)
        {
            double ang = angle;
            if (ang < 0)
            {
                ang = 360 + ang;
            }
            if (ang > 360)
            {
                ang -= 360;
            }
            return ang;
        }

        /// <summary>
        /// Picks one of four rotate cursors from 90-degree sectors centred on 0, 90, 180 and 270
        /// after wrapping; for example, 100 falls in 45–135 and shows the top-right cursor.
        /// </summary>
        private static void ChangeRotateCornerCusor(RotateThumb thumb, double angle)
        {
            if (thumb != null)
            {
                angle = Inside360(angle);
                if (IsInInterval(angle, 0, 45) || IsInInterval(angle, 315, 360))
                {
                    thumb.Cursor = Constants.LoadCursor(@"Rotate_top_left.cur");
                }
                else if (IsInInterval(angle, 45, 135))
                {
                    thumb.Cursor = Constants.LoadCursor(@"Rotate_top_right.cur");
                }
                else if (IsInInterval(angle, 135, 225))
                {
                    thumb.Cursor = Constants.LoadCursor(@"Rotate_bottom_right.cur");
                }
                else if (IsInInterval(angle, 225, 315))
                {
                    thumb.Cursor = Constants.LoadCursor(@"Rotate_bottom_left.cur");
                }
            }
        }
    }
}
