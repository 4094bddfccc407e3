/*
 * Resizes a map object by dragging one of its edge handles, where the handle's HorizontalAlignment
 * and VerticalAlignment decide which edges move. DragStarted caches the target control, its
 * VisualElement, the rotation in radians, the transform origin, the canvas, the map image and any
 * fixed camera path. DragDelta computes a new size and position with rotation compensation and
 * applies them only when the result stays inside the map image, moving the fixed camera icon
 * along. DragCompleted writes the final position, height and width into the VisualElement and its
 * DisplayXML. Shutdown detaches the handlers and clears the cached references.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Util;
using Path = System.Windows.Shapes.Path;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// Custom control used to resize the controls inside this plugin.
    /// </summary>
    public class ResizeThumb : Thumb
    {
        private MapContentControl _control;
        private VisualElement _ve;
        /// <summary>
        /// Rotation of the control in radians, reset to 0 when it has no RotateTransform.
        /// </summary>
        private double _angle = 0.0;
        /// <summary>
        /// RenderTransformOrigin as a fraction of the size, e.g. (0.5,0.5) for the centre; used to
        /// correct the drift of the top-left corner when a rotated control changes size.
        /// </summary>
        private Point _transformOrigin;
        private Canvas _canvas;
        /// <summary>
        /// Image hosted by the canvas's first child; its actual size is the resize limit, and
        /// DragDelta does nothing while it is null.
        /// </summary>
        private Image _mapImage;

        // path of a fixed camera must be updated interactively
        // (can't wait for the final resize to complete, because calss to the
        // path transform won't hit with the unsized control hasn't been updated yet)
        // => keep a refernce to the fixed camera path here
        private Path _fixedCameraPath;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResizeThumb()
        {
            DragStarted += ResizeThumb_DragStarted;
            DragDelta += ResizeThumb_DragDelta;
            DragCompleted += ResizeThumb_DragCompleted;
        }

        /// <summary>
        /// _angle and _transformOrigin keep their values; they are set again on the next
        /// DragStarted.
        /// </summary>
        internal void Shutdown()
        {
            DragStarted -= ResizeThumb_DragStarted;
            DragDelta -= ResizeThumb_DragDelta;
            DragCompleted -= ResizeThumb_DragCompleted;
            _control = null;
            _ve = null;
            _canvas = null;
            _mapImage = null;
            _fixedCameraPath = null;
        }

        private void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Everything is re-read on each drag start, so changes of rotation or map between
            // drags are picked up.
            _control = DataContext as MapContentControl;
            if (_control == null)
            {
                return;
            }

            _ve = _control.Tag as VisualElement;
            _transformOrigin = _control.RenderTransformOrigin;
            if (_control.RenderTransform is RotateTransform rotation)
            {
                _angle = rotation.Angle * (Math.PI / 180);  //need to use radians for RotateTransform math
            }
            else
            {
                _angle = 0.0;
            }
            _canvas = Constants.GetCanvas(_control);

            if (_canvas != null)
            {
                if (_canvas.Children.Count > 0)
                {
                    if (_canvas.Children[0] is MapContentControl mapContentControl)
                    {
                        _mapImage = mapContentControl.Content as System.Windows.Controls.Image;
                    }
                }
            }

            // The fixed camera path is looked up by the element's ID and may stay null; it feeds
            // the bounds calculation and is moved during the drag.
            MapUserControl mapUserControl = Constants.GetMapUserControl(_control);
            if (mapUserControl != null && _ve != null && _ve.ID != null && _ve.ID.ID != null)
            {
                _fixedCameraPath = mapUserControl.FindFixedCameraPath(_ve.ID.ID);
            }
        }

        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Missing context leaves the control unchanged but still marks the event handled.
            if (_control == null || _ve == null || _canvas == null)
            {
                e.Handled = true;
                return;
            }

            if (_mapImage == null)
            {
                e.Handled = true;
                return;
            }

            double ctrWidth = _control.Width;
            double ctrHeight = _control.Height;
            double ctrLeft = Canvas.GetLeft(_control);
            double ctrTop = Canvas.GetTop(_control);

            // Both flags start true, so an axis whose handle is neither Left/Right nor Top/Bottom
            // never blocks the resize.
            bool checkInXAxis = true;
            bool checkInYAxis = true;
            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                {
                    // it can't go beyond the MinWidth
                    // control size updates
                    double deltaChange = Math.Min(e.HorizontalChange, _control.ActualWidth - _control.MinWidth);
                    // Moving the left edge moves the top-left along the rotated X axis; at angle 0
                    // this is just ctrLeft += deltaChange, and for a rotated control the origin
                    // terms correct for the rotation centre moving with the new width.
                    ctrLeft += (deltaChange * Math.Cos(_angle) + _transformOrigin.X * deltaChange * (1.0 - Math.Cos(_angle)));
                    ctrTop += deltaChange * Math.Sin(_angle) - _transformOrigin.X * deltaChange * Math.Sin(_angle);
                    ctrWidth = _control.ActualWidth - deltaChange;

                    // Each axis is checked against the current global bounds shifted by the
                    // proposed change in position and size.
                    Rect controlBounds = MapMath.GetGlobalBounds(_control, _canvas, new Thickness(Constants.ObjectMargin), _fixedCameraPath);
                    checkInXAxis = IsNewPositionInsideMap(controlBounds, _control, ctrLeft, ctrTop, ctrWidth, _control.ActualHeight);

                    break;
                }
                case HorizontalAlignment.Right:
                {
                    // it can't go beyond the MinWidth
                    // control size updates
                    double deltaChange = Math.Min(-e.HorizontalChange, _control.ActualWidth - _control.MinWidth);
                    ctrLeft += deltaChange * _transformOrigin.X * (1.0 - Math.Cos(_angle));
                    ctrTop -=  _transformOrigin.X * deltaChange * Math.Sin(_angle);
                    ctrWidth = _control.ActualWidth - deltaChange;

                    Rect controlBounds = MapMath.GetGlobalBounds(_control, _canvas, new Thickness(Constants.ObjectMargin), _fixedCameraPath);
                    checkInXAxis = IsNewPositionInsideMap(controlBounds, _control, ctrLeft, ctrTop, ctrWidth, _control.ActualHeight);

                    break;
                }
            }

            switch (VerticalAlignment)
            {
                case VerticalAlignment.Top:
                {
                    // it can't go beyond the MinHeight
                    // control size updates
                    double deltaChange = Math.Min(e.VerticalChange, _control.ActualHeight - _control.MinHeight);
                    // Moving the top edge shifts the origin along the rotated Y axis; at angle 0
                    // only ctrTop changes.
                    ctrLeft += deltaChange * Math.Sin(-_angle) - _transformOrigin.Y * deltaChange * Math.Sin(-_angle);
                    ctrTop += deltaChange * Math.Cos(-_angle) + _transformOrigin.Y * deltaChange * (1.0 - Math.Cos(-_angle));
                    ctrHeight = _control.ActualHeight - deltaChange;

                    Rect controlBounds = MapMath.GetGlobalBounds(_control, _canvas, new Thickness(Constants.ObjectMargin), _fixedCameraPath);
                    checkInYAxis = IsNewPositionInsideMap(controlBounds, _control, ctrLeft, ctrTop, _control.ActualWidth, ctrHeight);

                    break;
                }
                case VerticalAlignment.Bottom:
                {
                    // it can't go beyond the MinHeight
                    // control size updates
                    double deltaChange = Math.Min(-e.VerticalChange, _control.ActualHeight - _control.MinHeight);
                    ctrLeft += -_transformOrigin.Y * deltaChange * Math.Sin(-_angle);
                    ctrTop += _transformOrigin.Y * deltaChange * (1.0 - Math.Cos(-_angle));
                    ctrHeight = _control.ActualHeight - deltaChange;

                    Rect controlBounds = MapMath.GetGlobalBounds(_control, _canvas, new Thickness(Constants.ObjectMargin), _fixedCameraPath);
                    checkInYAxis = IsNewPositionInsideMap(controlBounds, _control, ctrLeft, ctrTop, _control.ActualWidth, ctrHeight);

                    break;
                }
            }

            // if this is  a rotated resizable object, top-left is going to drift
            if (checkInXAxis && checkInYAxis)
            {
                // The new geometry is applied only when both axes passed; otherwise this delta is
                // dropped and the control keeps its previous size and position.
                Canvas.SetTop(_control, ctrTop);
                Canvas.SetLeft(_control, ctrLeft);
                _control.Height = ctrHeight;
                _control.Width = ctrWidth;
                // Forces layout now so TranslatePoint below works with the new size.
                _control.UpdateLayout();

                // hack to fix the fixed camera icon's position
                // while resizing
                if (_fixedCameraPath != null)
                {
                    List<Point> pathPoints = MapMath.GetPathPoints(_fixedCameraPath);
                    // 40 is used when the path does not have exactly four points; with four,
                    // centerX is halfway between the X values of the first two.
                    double centerX = 40.0;
                    if (pathPoints.Count == 4)
                    {
                        centerX = pathPoints[0].X + (pathPoints[1].X - pathPoints[0].X) / 2.0;
                    }
                    // The icon anchor is the bottom centre of the control offset left by centerX,
                    // converted from control to canvas coordinates.
                    Point iconPosition = new Point(0, 0);
                    iconPosition.X += ctrWidth / 2;
                    iconPosition.X -= centerX;
                    iconPosition.Y += ctrHeight;
               
                    Point newPos = _control.TranslatePoint(iconPosition, _canvas);
                    Canvas.SetLeft(_fixedCameraPath, newPos.X);
                    Canvas.SetTop(_fixedCameraPath, newPos.Y);
                }
            }
            
            e.Handled = true;
        }

        /// <summary>
        /// Persists whatever the last accepted delta left on the control; nothing is recomputed
        /// here.
        /// </summary>
        private void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_control == null)
            {
                return;
            }

            double ctrLeft = Canvas.GetLeft(_control);
            double ctrTop = Canvas.GetTop(_control);
            double ctrHeight = _control.Height;
            double ctrWidth = _control.Width;

            if (_ve != null)
            {
                // Bounds and its position are created on demand so the assignments below never
                // meet null.
                if (_ve.Bounds == null)
                {
                    _ve.Bounds = new Bounds();
                }

                if (_ve.Bounds.UpperLeftOrCenterPosition == null)
                {
                    _ve.Bounds.UpperLeftOrCenterPosition = new Position();
                }

                double srcLatitude = _ve.Bounds.UpperLeftOrCenterPosition.Latitude;
                double srcLogitude = _ve.Bounds.UpperLeftOrCenterPosition.Longitude;
                // Position is written only when left or top differs from the stored values; left
                // is kept in Latitude and top in Longitude.
                if (Math.Abs(srcLatitude - ctrLeft) > double.Epsilon || Math.Abs(srcLogitude - ctrTop) > double.Epsilon)
                {
                    _ve.Bounds.UpperLeftOrCenterPosition.Latitude = ctrLeft;
                    _ve.Bounds.UpperLeftOrCenterPosition.Longitude = ctrTop;
                }

                // If the stored height converts, DisplayXML is rewritten only when it differs from
                // the control; if conversion fails, a root is created when needed and the height
                // is written anyway, formatted with the current culture.
                var convHeightResult = DisplayXmlUtil.ConvertHeight(_ve, _mapImage, out double height);
                if (convHeightResult)
                {
                    if (Math.Abs(height - ctrHeight) > double.Epsilon)
                    {
                        _ve.DisplayXML = XMLHandling.GenerateDisplayXML(_ve.DisplayXML, ctrHeight.ToString(CultureInfo.CurrentCulture), Constants.ControlHeightXMLElementName);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(_ve.DisplayXML))
                    {
                        _ve.DisplayXML = XMLHandling.CreateXMLRootForDisplayXML();
                    }
                    _ve.DisplayXML = XMLHandling.GenerateDisplayXML(_ve.DisplayXML, ctrHeight.ToString(CultureInfo.CurrentCulture), Constants.ControlHeightXMLElementName);
                }

                // Width follows the same rules as height.
                var convWidthResult = DisplayXmlUtil.ConvertWidth(_ve, _mapImage, out double width);
                if (convWidthResult)
                {
                    if (Math.Abs(width - ctrWidth) > double.Epsilon)
                    {
                        _ve.DisplayXML = XMLHandling.GenerateDisplayXML(_ve.DisplayXML, ctrWidth.ToString(CultureInfo.CurrentCulture), Constants.ControlWidthXMLElementName);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(_ve.DisplayXML))
                    {
                        _ve.DisplayXML = XMLHandling.CreateXMLRootForDisplayXML();
                    }
                    _ve.DisplayXML = XMLHandling.GenerateDisplayXML(_ve.DisplayXML, ctrWidth.ToString(CultureInfo.CurrentCulture), Constants.ControlWidthXMLElementName);
                }
            }
        }
        /// <summary>
        /// checks if the resize of the control will  happen inside the map boundaries
        /// </summary>
        /// <param name="controlBounds"></param>
        /// <param name="control"></param>
        /// <param name="newLeft"></param>
        /// <param name="newTop"></param>
        /// <param name="newWidht"></param>
        /// <param name="newHeight"></param>
        /// <returns></returns>
        private bool IsNewPositionInsideMap(Rect controlBounds, MapContentControl control, double newLeft, double newTop, double newWidht, double newHeight)
        {
            // Shifts the current global bounds by the difference between the proposed and current
            // left, top, width and height, then requires the result to lie within 0..width and
            // 0..height of the map image; e.g. bounds left 10 and width 50, with left moving 5 px
            // further left and width 5 px larger, give left 5 and right 60, accepted on a 100 px
            // map.
            var currCtrLeft  = Canvas.GetLeft(control);
            var currCtrTop   = Canvas.GetTop(control);
            var leftDiff     = controlBounds.Left    + newLeft    - currCtrLeft;
            var topDiff      = controlBounds.Top     + newTop     - currCtrTop;
            var widhtDiff    = controlBounds.Width   + newWidht   - control.ActualWidth;
            var heightDiff   = controlBounds.Height  + newHeight  - control.ActualHeight;

            // _mapImage is not null here because DragDelta returns before calling this when it is
            // missing.
            var mapWidth = _mapImage.ActualWidth;
            var mapHeight = _mapImage.ActualHeight;
            // the resizing will not happen if the controlBounds rectangle is outside the map image rectangle
            if (leftDiff >= 0 && leftDiff + widhtDiff <= mapWidth && topDiff >= 0 && topDiff + heightDiff <= mapHeight)
            {
                return true;
            }

            return false;
        }
    }
}
