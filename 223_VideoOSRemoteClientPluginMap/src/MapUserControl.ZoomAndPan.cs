using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;
using System.Windows.Threading;

using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using static VideoOS.RemoteClient.Plugin.Map.Windows.ElementSelection;
using static VideoOS.RemoteClient.Plugin.Map.WPFObjects.HotzoneThumb;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.Common;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects.UntieFromMapDialog;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Interaction logic for MapUserControl.xaml
    /// </summary>
    internal partial class MapUserControl : UserControl
    {
        /// <summary>
        /// Clicks do nothing in color mode. Otherwise the click ends a pan or a centering,
        /// depending on whether MouseMoving already cleared the centering flag.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsInColorMode)
                return;

            // With the hotzone or text tool active, the click belongs to that tool, so the cursor
            // is left alone.
            if (_mapToolBox != null)
            {
                // Only do the centering below if we're not insering hotzones or text
                if (_mapToolBox._buttonHotzone.IsChecked.HasValue && _mapToolBox._buttonHotzone.IsChecked.Value)
                {
                    // nothing to do
                }
                else if (_mapToolBox._buttonText.IsChecked.HasValue && _mapToolBox._buttonText.IsChecked.Value)
                {
                    // nothing to do
                }
                else
                {
                    // A selected object with no ID, no name and an empty type counts as "no
                    // object", the same as null. This test is repeated wherever pan or cursor
                    // decisions are made.
                    ObjectOnMap selectedObject = _mapToolBox.SelectedObject;

                    // If nothing is selected, go back to selection cursor
                    if (selectedObject == null ||
                        (string.IsNullOrEmpty(selectedObject.ID) && string.IsNullOrEmpty(selectedObject.Name) &&
                         selectedObject.ObjType == Guid.Empty))
                    {
                        // Return to the selection cursor so that the grab cursor set while panning
                        // does not stay after release.
                        SetMapCursor(SelectionCursor());
                    }
                }
            }

            //  should perform pan is set to false when we move the mouse without left button pressed.
            //  the plugin doesn't get the mouseleftbuttonup event when the button is pressed outside the control, so when it returns into the control we set should perform pan to false first to cancel the panning

            // If pan was not done, then center on point that was pressed. Do this even when in "create windows" mode!

            CenterOnPoint(e);

            // A press that began outside the image ends with this release, so the next drag inside
            // the image may pan again.
            _mousePressedStartedOutsideImage = false;
        }

        /// <summary>
        /// While a hotzone is being drawn, the rubber-band line follows the mouse even when no
        /// button is pressed.
        /// </summary>
        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            if (_hotZoneHandler != null && _hotZoneHandler.IsDrawing)
            {
                _hotZoneHandler.UpdateMousePosition(e.GetPosition(_canvasMap));
            }
            // Panning is driven only by drags. A plain hover only updates hotzone drawing.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                MouseMoving();
            }
        }

        /// <summary>
        /// Pans the map by the mouse distance since the last call. Each early return blocks panning
        /// for a mode that uses the left-drag for something else.
        /// </summary>
        internal void MouseMoving()
        {
            if (_hotZoneHandler != null && _hotZoneHandler.IsDrawing)
            {
                return;
            }
            if (IsInColorMode)
            {
                return;
            }
            if (_mapToolBox != null && _mapToolBox._buttonText.IsChecked.HasValue && _mapToolBox._buttonText.IsChecked.Value)
            {
                return;
            }
            // Zoom/pan can be disabled for the view item. Setup mode overrides that, so objects
            // can still be placed anywhere.
            if ((_mapViewItem.IsZoomPanAllowed == false) && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                return;
            }

            if (Mouse.LeftButton == MouseButtonState.Pressed && _canvasMap != null && _mapImage != null &&
                 _panTranslateTransform != null && _mapToolBox != null)
            {
                ObjectOnMap selectedObject = _mapToolBox.SelectedObject;

                // If "selection" cursor is selected, then pan is ok, otherwise not
                if (selectedObject == null || (string.IsNullOrEmpty(selectedObject.ID) && string.IsNullOrEmpty(selectedObject.Name) && selectedObject.ObjType == Guid.Empty))
                {
                    // A drag that entered the image with the button already down must not pan, or
                    // the map would jump by the whole distance travelled outside.
                    if (_shouldPerformPan && !_mousePressedStartedOutsideImage)
                    {
                        Point newPanMousePosition = Mouse.GetPosition(this);

                        // Show the grab cursor only while a pan is actually happening.
                        SetMapCursor(Constants.LoadCursor(@"Grap.cur"));

                        // Once the map has moved, the release must not also center on the release
                        // point.
                        _shouldCenterOnPoint = false;

                        // Marks the zoom/pan state as changed.
                        _isMapInfoChanged = true;
                        // Deltas are in this control's coordinates. DoLimitedPan works in the same
                        // pixel space as the pan transform, so no scaling is needed here.
                        double deltaX = newPanMousePosition.X - _panMousePosition.X;
                        double deltaY = newPanMousePosition.Y - _panMousePosition.Y;

                        DoLimitedPan(deltaX, deltaY);

                        // Store the new position so the next move applies only the increment, not
                        // the total drag distance.
                        _panMousePosition.X = newPanMousePosition.X;
                        _panMousePosition.Y = newPanMousePosition.Y;
                    }
                }
            }
        }

        #region Zoom and pan

        // Pan only if left mouse button is pressed - then pan within limits


        // do zoom-in wheelroll
        private void Image_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The position is taken relative to this control, the same space that ZoomOnMap
            // inverts through the canvas transform.
            Point pos = Mouse.GetPosition(this);
            ZoomOnMap(pos, e.Delta);
        }

        /// <summary>
        /// Decides the cursor as the mouse re-enters the image, and records whether the button was
        /// already held so that a drag from outside cannot start a pan.
        /// </summary>
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            // Check if mouse left button is pressed. If this is the case the mouse
            // has moved outside the image canvas while still having the left button pressed.
            // We need to remember this, in order to disable "grab cursor" when moving it back,
            // with left button still pressed, into the image canvas.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // This is cleared again by mouse leave or by left button up on the image.
                _mousePressedStartedOutsideImage = true;
            }

            // Draw hotzone or text - no changing of ms-cursor when inside image
            if (_mapToolBox != null)
            {
                // The hotzone and text tools manage their own cursor inside the image.
                if (_mapToolBox._buttonHotzone.IsChecked.HasValue && _mapToolBox._buttonHotzone.IsChecked.Value)
                {
                    return;
                }
                if (_mapToolBox._buttonText.IsChecked.HasValue && _mapToolBox._buttonText.IsChecked.Value)
                {
                    return;
                }
            }

            if (IsInColorMode)
                return;

            // The cursor is reset only when no drag from outside is in progress.
            if (_shouldPerformPan || e.LeftButton == MouseButtonState.Released)
            {
                // Selection cursor is also normal windows "arrow", so only change if a special object is selected
                if (_mapToolBox != null)
                {
                    ObjectOnMap selectedObject = _mapToolBox.SelectedObject;

                    // An object selected for insertion keeps its own cursor. Only the "nothing
                    // selected" case gets the selection cursor.
                    if (selectedObject == null || (string.IsNullOrEmpty(selectedObject.ID) && string.IsNullOrEmpty(selectedObject.Name) && selectedObject.ObjType == Guid.Empty))
                    {
                        SetMapCursor(SelectionCursor());
                    }
                }
            }
        }

        /// <summary>
        /// Leaving the image ends any outside-started press. The flag is set again if the mouse
        /// re-enters with the button down.
        /// </summary>
        private void image_MouseLeave(object sender, MouseEventArgs e)
        {
            _mousePressedStartedOutsideImage = false;
        }

        /// <summary>
        /// Applies a pan delta while keeping the image from leaving the canvas. When the scaled
        /// image is larger than the canvas, the canvas stays fully covered. When it is smaller, the
        /// pan snaps back to the aligned left/top. Example with left 0: canvas 800, scaled image
        /// 1000, current pan -150, delta -100. The moved value is -250, and -250 + 1000 &lt; 800,
        /// so X is clamped to 800 - 1000 + 0 = -200, which places the right edge of the image at
        /// the right edge of the canvas.
        /// </summary>
        internal void DoLimitedPan(double deltaX, double deltaY)
        {
            if (_canvasMap != null && _mapImage != null &&
                _panTranslateTransform != null && _zoomScaleTransform != null)
            {
                // Limit pan such the the image does not go outside the canvas area.

                // Width and height of canvas in current zoom
                double canvasWidth = _canvasMap.ActualWidth;
                // The canvas size is not scaled. It is the visible area that must stay covered.
                double canvasHeight = _canvasMap.ActualHeight;

                // Width and height of image in current zoom
                double imageWidth = (_mapImage.ActualWidth * _zoomScaleTransform.ScaleX);
                // The image size is multiplied by the zoom so that it can be compared with the
                // visible canvas size.
                double imageHeight = (_mapImage.ActualHeight * _zoomScaleTransform.ScaleY);

                // Current values of translate and zoom effect (no pan and no zoom)

                const int digits = 0;
                // The scale-about-center transform shifts the image by its offset. Negating it
                // gives the pan value that puts the image's top-left corner at the canvas edge.
                double left = ( _zoomScaleTransform.Value.OffsetX) * -1;

                // All values are rounded to whole pixels so that comparisons against the limits
                // are not thrown off by fractional drift from repeated zooming.
                left = Math.Round(left, digits);
                double top =  ( _zoomScaleTransform.Value.OffsetY) *-1 ;

                top = Math.Round(top, digits);

                double panX =  _panTranslateTransform.X;
                panX = Math.Round(panX, digits);
                double panY = _panTranslateTransform.Y;
                panY = Math.Round(panY, digits);

                double leftAligned = (_zoomScaleTransform.Value.OffsetX) * -1;
                leftAligned = Math.Round(leftAligned, 0);

                double topAligned = (_zoomScaleTransform.Value.OffsetY ) *-1;

                topAligned = Math.Round(topAligned, 0);

            double newPanX = Math.Round( deltaX, digits);
                double newPanY = Math.Round(deltaY, digits);

                // The image is narrower than the canvas.
                if (canvasWidth > imageWidth)
                {
                    // If image width is smaller than canvas width and 
                    // still pan x-pos < left then pan till left limit (never sticking outside to the left)

                    if ((panX < left) && (newPanX > left))
                    {
                        //pan in +x after check that the map will not exceed canvas bound
                        if (panX + newPanX > left)
                            _panTranslateTransform.X += newPanX;
                        else
                            _panTranslateTransform.X = leftAligned;
                    }
                    else
                    {
                        _panTranslateTransform.X = leftAligned;
                    }
                }
                else
                {
                    // Check if far enough left to still have canvas width covered
                    double moveCheck = (panX + newPanX);
                    // Panning right past the left limit would expose canvas on the left, so pin to
                    // the left edge.
                    if (moveCheck > left)
                    {
                        _panTranslateTransform.X = leftAligned;
                    }
                    else if (moveCheck + imageWidth - left < canvasWidth)
                    {
                        // Panning left would expose canvas on the right, so pin the image's right
                        // edge to the canvas's right edge.
                        _panTranslateTransform.X = canvasWidth - imageWidth + leftAligned;
                    }
                    else
                    {
                        // The move stays within limits, so apply the full delta.
                        _panTranslateTransform.X += newPanX;
                    }
                }
                // The vertical axis uses the same rules as the horizontal one, with top in place
                // of left.
                if (canvasHeight > imageHeight)
                {
                    // If image height is smaller than canvas height and 
                    // still pan y-pos < top then pan till top limit (never sticking outside the top)
                    if ((panY < top) && (newPanY > top))
                    {
                        // always go below + and -
                        if (panY + newPanY > top)
                            _panTranslateTransform.Y += newPanY;
                        else
                            _panTranslateTransform.Y = topAligned;
                    }
                    else
                    {
                        _panTranslateTransform.Y = topAligned;
                    }
                }
                else
                {
                    // Check if far enough down to still have canvas height covered
                    double moveCheck = (panY + newPanY);

                    // Moving down past the top limit would expose canvas above the image, so pin
                    // to the top edge.
                    if (moveCheck > top)
                    {
                        _panTranslateTransform.Y = topAligned;
                    }
                    else if (moveCheck + imageHeight - top < canvasHeight)
                    {
                        // Pin the image's bottom edge to the canvas's bottom edge.
                        _panTranslateTransform.Y = canvasHeight - imageHeight + topAligned;
                    }
                    else
                        _panTranslateTransform.Y += newPanY;
                }
            }
        }

        // Set the point clicked on to be in the center of the onscreen window. This is done by panning
        internal void CenterOnMouseClick(Point p)
        {
            // Get the per unit amount of offset from the current map image offset
            double currentOffsetPerUnitX = -_canvasMap.RenderTransform.Value.OffsetX / _zoomScaleTransform.ScaleX;
            // The render offset divided by the zoom gives the visible top-left corner in unscaled
            // map units, the same space as the clicked point p.
            double currentOffsetPerUnitY = -_canvasMap.RenderTransform.Value.OffsetY / _zoomScaleTransform.ScaleY;

            // The visible area measured in map units. At zoom 2, an 800-pixel canvas shows 400
            // units.
            double currentScreenWidth = _canvasMap.ActualWidth / _zoomScaleTransform.ScaleX;
            double currentScreenHeight = _canvasMap.ActualHeight / _zoomScaleTransform.ScaleY;

            // Adding half the visible size turns the top-left corner into the current view center.
            // For example, an offset of -200 at zoom 2 gives 100 units, and adding 200 puts the
            // center at 300.
            currentOffsetPerUnitX += (currentScreenWidth / 2);
            currentOffsetPerUnitY += (currentScreenHeight / 2);

            // Calculate the point we wish to move to and the amount we need to pan
            double movementX = (currentOffsetPerUnitX - p.X);
            // The movement is the distance from the view center to the clicked point. With a
            // center of 300 and a click at 250, the movement is 50 units.
            double movementY = (currentOffsetPerUnitY - p.Y);

            // Pan to the selected point
            movementX *= _zoomScaleTransform.ScaleX;
            // Convert back to screen pixels for the pan transform, so 50 units at zoom 2 becomes a
            // 100-pixel pan. The limited pan may still stop short of exact centering near the map
            // edges.
            movementY *= _zoomScaleTransform.ScaleY;
            DoLimitedPan(movementX, movementY);
        }

        /// <summary>
        /// Zooms about the mouse position, with a factor of 1.002 raised to the power of the wheel
        /// delta. One notch of +120 scales by about 1.271. Panning and zooming are not mixed, so
        /// nothing happens while the left button is held.
        /// </summary>
        internal void ZoomOnMap(Point mousePos, int delta)
        {
            // If we can zoom
            if (_mapViewItem.IsZoomPanAllowed == false && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                // This is the same gate as for panning: zooming is blocked when it is disabled for
                // the item, except in setup mode.
                return;
            }
            // properly disable dragging on mouseleftbuttondown
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                if ((_panTranslateTransform != null) && (_zoomScaleTransform != null))
                {
                    // Marks the zoom/pan state as changed.
                    _isMapInfoChanged = true;

                    //  How much are we zooming, in what direction and how fast?

                    //  limits for 'zoom-out' scroll

                    if (delta < 0)
                    {
                        // Zoom-out stops once the scaled image is smaller than the canvas in both
                        // width and height.
                        double imageWidth = (_mapImage.ActualWidth *  _zoomScaleTransform.ScaleX);
                        double imageHeight = (_mapImage.ActualHeight * _zoomScaleTransform.ScaleY);
                        bool imageSmallerThanCanvas = false;
                        if (imageWidth < _canvasMap.ActualWidth)
                            imageSmallerThanCanvas = true;
                        if ((imageSmallerThanCanvas) && imageHeight < _canvasMap.ActualHeight)
                            return;
                        // Each zoom-out step is limited to one notch. With -120 the factor is
                        // about 0.787, even if the wheel reports a larger delta.
                        delta =  Math.Max(-120, delta);
                    }
                    // Get the current canvas map position in mouse coordinates. 
                    // Thus, get the point in current zoom, where mouse is pointing
                    Point mousepec = _canvasMap.RenderTransform.Inverse.Transform(mousePos);

                    // Second, get the mouse position in new zoom. Technically this now corresponds
                    // to the top left corner of the canvas.
                    Point newmousepoint = _canvasMap.RenderTransform.Inverse.Transform(mousepec);

                    // Calculate how much it differs, i.e. take the difference between the 2 points and set
                    // the new translate accordingly. (even though the direction might look a tad backwards because deltay>1+
                    _panTranslateTransform.X = (mousepec.X - newmousepoint.X) * _zoomScaleTransform.ScaleX;
                    _panTranslateTransform.Y = (mousepec.Y - newmousepoint.Y) * _zoomScaleTransform.ScaleY;

                    // Set the scaling center to mouse position, so zoom takes place at mouse
                    _zoomScaleTransform.CenterX = mousepec.X;
                    _zoomScaleTransform.CenterY = mousepec.Y;

                    // Also add the zoom factor to the overall zoom that will help calculate object positions
                    _zoomScaleTransform.ScaleX *= Math.Pow(1.002, delta);
                    // Both axes are scaled by the same factor, so the scale stays uniform. Later
                    // code relies on ScaleX alone for sizing.
                    _zoomScaleTransform.ScaleY *= Math.Pow(1.002, delta);

                    // move it
                    DoLimitedPan(0, 0);
                    
                    // This runs after the scale is final, so dots and strokes are sized for the
                    // new zoom.
                    ScaleToCurrentZoom();
                }
                else
                {
                    // The pan and zoom transforms only exist once a map image is loaded.
                    _clientLogger.LogError("MAP: Zoom was attempted even though no canvas was loaded.");
                }
            }
        }

        // Make sure objects on map keep the sam visual size after zoom in/out
        private void ScaleToCurrentZoom()
        {
            // Don't do anything before we have an actual image loaded!
            if (_zoomScaleTransform != null)
            {
                // Calculate resizing factor and stroke thickness factor for hotzones and hotzone draw
                double newWidthheight = Constants.PathWidthHeight / _zoomScaleTransform.ScaleX;
                // Keeps handles, dots and outlines at a constant on-screen size by dividing their
                // design size by the zoom. At zoom 2, a dot is drawn at half its design size in
                // map units, so it appears unchanged on screen.
                double oldWidthheight = 0;
                bool scaleResizeHotzoneDot, scaleResizePTZDot, scalePath;
                scaleResizeHotzoneDot = scalePath = scaleResizePTZDot = false;
                bool isZoomingViewZone = false;
                // The resize dots are identified by Name. Elements with no name, or with an
                // unknown name, are left unscaled.
                foreach (MapContentControl visualElement in _selectedResizeDotThumbControls)
                {
                    if (!String.IsNullOrEmpty(visualElement.Name))
                    {
                        oldWidthheight = visualElement.Width;

                        if (visualElement.Name.Equals(Constants.HotzoneDotName))
                        {
                            newWidthheight = Constants.PathWidthHeight / _zoomScaleTransform.ScaleX;
                            scaleResizeHotzoneDot = true;
                        }
                        else if (visualElement.Name.Equals(Constants.ViewZoneDotName))
                        {
                            newWidthheight = Constants.ViewzonePTZPresetDOTWidthHeight / _zoomScaleTransform.ScaleX;
                            scaleResizeHotzoneDot = true;
                            isZoomingViewZone = true;
                        }
                        else if (visualElement.Name.Equals(Constants.PtzpresetDotName))
                        {
                            newWidthheight = Constants.ViewzonePTZPresetDOTWidthHeight / _zoomScaleTransform.ScaleX;
                            scaleResizeHotzoneDot = true;
                            scaleResizePTZDot = true;
                        }

                        // The dot is resized and repositioned only when its size actually changed,
                        // which avoids needless layout work.
                        if (scaleResizeHotzoneDot)         // scale thickness of Hotzone drag dot
                        {
                            if (visualElement.Width != newWidthheight)
                            {
                                visualElement.Width = newWidthheight;
                                visualElement.Height = newWidthheight;

                                Ellipse hotzoneDotElipse = visualElement.Content as Ellipse;
                                if (hotzoneDotElipse != null)
                                {
                                    hotzoneDotElipse.Width = newWidthheight;
                                    hotzoneDotElipse.Height = newWidthheight;
                                }

                                // Use old width and height, because that is where the hotzone
                                // dots are now. (and new where they must go)
                                double oldLeft = (double)visualElement.GetValue(Canvas.LeftProperty);
                                double oldTop = (double)visualElement.GetValue(Canvas.TopProperty);

                                // A PTZ preset dot sits on its preset's anchor point. It is offset
                                // by minus half the dot size, rotated by the preset angle, so the
                                // dot stays centered on the anchor when the preset is rotated.
                                if (scaleResizePTZDot)
                                {
                                    MapContentControl vs = visualElement.Tag as MapContentControl;
                                    if (vs != null)
                                    {
                                        VisualElement ve = vs.Tag as VisualElement;
                                        if (ve != null && ve.Bounds != null && ve.Bounds.UpperLeftOrCenterPosition != null && hotzoneDotElipse != null)
                                        {
                                            Point oldPoint = new Point(-hotzoneDotElipse.Width / 2, -hotzoneDotElipse.Height / 2);
                                            Point newPoint = MapMath.RotateVector(oldPoint, ve.Bounds.UpperLeftOrCenterPosition.Angle);

                                            HotZoneLinesAndPoints ps = hotzoneDotElipse.Tag as HotZoneLinesAndPoints;
                                            Point translationPoint = new Point();
                                            if (ps != null)
                                            {
                                                // The anchor is defined in the preset control's own
                                                // coordinates, so it is translated into canvas
                                                // coordinates.
                                                translationPoint = vs.TranslatePoint(ps.Point, _canvasMap);
                                            }

                                            translationPoint.X += newPoint.X;
                                            translationPoint.Y += newPoint.Y;
                                            visualElement.SetValue(Canvas.LeftProperty, translationPoint.X);
                                            visualElement.SetValue(Canvas.TopProperty, translationPoint.Y);

                                        }
                                        ve = null;
                                    }
                                }
                                else
                                if (isZoomingViewZone)
                                {
                                    // For a view zone dot, Tag holds the camera ID and the ellipse
                                    // Tag holds the index of the zone point it drags.
                                    string cameraID = visualElement.Tag as string;

                                    if (!string.IsNullOrEmpty(cameraID))
                                    {
                                        Path cameraPath = null;
                                        if (_fixedCameraPaths.TryGetValue(cameraID, out cameraPath))
                                        {
                                            PathGeometry pg = cameraPath.Data as PathGeometry;
                                            if (pg != null)
                                            {
                                                PathFigure pf = pg.Figures[0];

                                                // Only a view zone built as a single polyline
                                                // segment is handled. Any other geometry leaves the
                                                // dot where it is.
                                                if (pf != null && pf.Segments != null && pf.Segments.Count == 1)
                                                {
                                                    PolyLineSegment line = pf.Segments[0] as PolyLineSegment;
                                                    if (line != null && hotzoneDotElipse != null)
                                                    {
                                                        int index = (int)hotzoneDotElipse.Tag;
                                                        // The index check avoids an out-of-range access if
                                                        // the zone has fewer points than the dot expects.
                                                        if (index < line.Points.Count)
                                                        {
                                                            Point p = line.Points[index];
                                                            Point newPoint = cameraPath.TranslatePoint(p, _canvasMap);

                                                            // A negative margin of half the size centers the dot
                                                            // on the zone point, instead of placing the dot's
                                                            // top-left corner there.
                                                            visualElement.Margin = new Thickness(-(newWidthheight / 2), -(newWidthheight / 2), 0, 0);
                                                            Canvas.SetLeft(visualElement, newPoint.X);
                                                            Canvas.SetTop(visualElement, newPoint.Y);
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    visualElement.SetValue(Canvas.LeftProperty, oldLeft + (oldWidthheight - newWidthheight) / 2);
                                    visualElement.SetValue(Canvas.TopProperty, oldTop + (oldWidthheight - newWidthheight) / 2);
                                }
                            }
                        }
                    }
                    // Reset per element, so one dot's kind does not carry over to the next unnamed
                    // or unknown element.
                    oldWidthheight = 0;
                    scaleResizeHotzoneDot = false;
                    scaleResizePTZDot = false;
                    isZoomingViewZone = false;
                }

                //Resize port of map.
                VisualElement obj = null;             // VisualElementData

                // Hotzone outline scaling (worksin progress hotzones and edit of hotzones)
                double newStroke = (Constants.HotzoneStandardStroke / _zoomScaleTransform.ScaleX);
                Path path = null;
                foreach (MapContentControl spot in _controlsOnTheMap.Values)
                {
                    if (spot != null)
                    {
                        obj = spot.Tag as VisualElement; // tag will hold VisualElementData

                        if (obj != null && obj.ID != null)
                        {
                            // Only free-standing hotzones are scaled. Hotzones with a RelationID
                            // are skipped.
                            if (obj.ID.Type.ToString().Equals(Constants.objectTypeHotzone) && obj.RelationID == null)
                            {
                                path = spot.Content as Path;
                                if (path != null)
                                    path.StrokeThickness = newStroke;
                            }
                        }
                    }
                }
                if (_hotZoneHandler.HotzoneLine != null)
                    _hotZoneHandler.HotzoneLine.StrokeThickness = newStroke;

                // Scaling of hotzone start points
                double newStartPointSize = Constants.HotzoneStartPointWidthHeight / _zoomScaleTransform.ScaleX;
                double oldStartPointSize = 0;
                if (_hotZoneHandler != null && _hotZoneHandler.IsDrawing)
                {
                    Ellipse startPoint = _hotZoneHandler.HotZoneEllipse;
                    if (startPoint != null)
                    {
                        oldStartPointSize = startPoint.Width;
                        startPoint.Width = newStartPointSize;
                        startPoint.Height = newStartPointSize;

                        // Use old width and height, because that is where the start point
                        // is now. (and new where it must go)
                        double oldLeft = (double)startPoint.GetValue(Canvas.LeftProperty);
                        double oldTop = (double)startPoint.GetValue(Canvas.TopProperty);
                        startPoint.SetValue(Canvas.LeftProperty, oldLeft + (oldStartPointSize - newStartPointSize) / 2);
                        startPoint.SetValue(Canvas.TopProperty, oldTop + (oldStartPointSize - newStartPointSize) / 2);

                        double startPointStroke = Constants.HotzoneStartPointStroke / _zoomScaleTransform.ScaleX;
                        startPoint.StrokeThickness = startPointStroke;
                    }
                    Path hzPath = _hotZoneHandler.HotZonePath;
                    if (hzPath != null)
                    {
                        hzPath.StrokeThickness = newStroke;
                    }
                }
            }
        }
        #endregion Zoom and pan 
        /// <summary>
        /// Handles a click that places the object selected in the toolbox. This works only in setup
        /// mode and requires a non-empty ID and a non-null name. The object type decides which path
        /// is taken: camera, PTZ preset, PTZ camera, hotzone, output, text, or any other type.
        /// </summary>
        private void InitiateInsertionOfObject(Guid selected, string id, string name, Point position, bool isHomePreset)
        {
            if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup ||
                String.IsNullOrEmpty(id) || name == null)
                return;

            // Set when insertion ends in a message, so that the toolbox switches back to the
            // selection tool at the end.
            bool signalSelectionButtonPressed = false;

            //Make the default 'displayXML' to send with CreateTempObject
            string defaultDisplayXML = XMLHandling.CreateXMLRootForDisplayXML();

            // A plain camera starts with its view zone visible and uses the view item's icon size.
            if (selected.ToString().Equals(Constants.objectTypeCamera))
            {
                // Make the right preset 'displayXML' to send with CreateTempObject for camera
                string tempDisplayXML = XMLHandling.GenerateDisplayXML(defaultDisplayXML, "true", Constants.ViewzoneVisibleXMLElementName);
                tempDisplayXML = XMLHandling.GenerateDisplayXML(tempDisplayXML, _mapViewItem.SetIconSize.ToString(CultureInfo.InvariantCulture), Constants.IconSizeIndexXMLElementName);
                
                // Prepares the objects so that are ready to be inserted with one call.
                VisualElement[] visual = PrepareObjectsForMap(selected, position, id, name, tempDisplayXML);
                InsertObjectOnMap(visual);

            }
            else if (selected.ToString().Equals(Constants.objectTypePTZPreset))
            {
                // Create the PTZ paths. Based on the how many PTZ preset the camera has
                PTZPresetInformation ptzPresetInfo = new PTZPresetInformation();
                ptzPresetInfo.Angle = 0;
                ptzPresetInfo.Position = position;

                ptzPresetInfo.Path = new Path();
                try
                {
                    // FindResource throws when the key is missing, so a built-in look is used as a
                    // fallback.
                    ptzPresetInfo.Path.Style = FindResource("PtzPresetPathStyle") as Style;
                }
                catch (ResourceReferenceKeyNotFoundException)
                {
                    ptzPresetInfo.Path.Stroke = Brushes.Black;
                    ptzPresetInfo.Path.StrokeThickness = 2;
                    ptzPresetInfo.Path.Fill = new SolidColorBrush(Colors.Blue);
                    ptzPresetInfo.Path.Fill.Opacity = 0.7;
                    ptzPresetInfo.Path.IsHitTestVisible = false;
                }

                ptzPresetInfo.Path.Data = CreatePTZPath(Constants.PTZPresetSize,
                    Constants.PTZPresetHeight, Constants.PTZPresetDistanceFromCamera);


                // A single preset is laid out at the click position, inside a square of the
                // standard control size.
                PTZPresetInformation[] info = CalculatePTZPresetPaths(position, 1, new Size(_controlWidthHeight, _controlWidthHeight));
                if (info.Length < 1)
                {
                    WpfMessageBox.Show(this, string.Format(CultureInfo.CurrentCulture,
                        VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_PTZPresetNotInserted, 1),
                        VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_PTZPresetMessageBoxCaption);
                }

                // Prepare XML info about the PTZ preset
                string xamlPaths = "";
                if (info != null && info.Length == 1)
                {
                    xamlPaths = XamlHandling.SavePTZPresetPath(info[0].Path, null, isHomePreset);

                }

                VisualElement visualElement = PreparePTZPreset(name, position, 0, xamlPaths, id);
                // A preset is created on the server only when it is not already on the map and its
                // camera is. Either failure is reported to the user instead.
                if (!IsPTZPresetAlreadyOnMap(visualElement) && IsRelatedObjectAlreadyOnMap(visualElement))
                {
                    CreateObjectOnServer(visualElement);
                }
                else
                {
                    // If Selection button is in pressed state:
                    // SignalSelectionButtonPressed needs to be delayed because of the synchronised
                    // nature of the message from the clients, when creating a new object on the map.
                    // We need to wait on the message from the other client, so that we can draw the
                    // object on the map, before we signal to unpress the selection button.
                    if (IsPTZPresetAlreadyOnMap(visualElement))
                    {
                        WpfMessageBox.Show(this, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_InsertionObjectAlreadyOnMap,
                                           VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_Title);
                        signalSelectionButtonPressed = true;
                    }
                    else
                    {
                        WpfMessageBox.Show(this, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_PTZPresetMissingCameraObject, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_Title);
                        signalSelectionButtonPressed = true;
                    }
                }

                if (_mapToolBox != null)
                    _mapToolBox.InsertionHasCompleted();
            }
            else if (selected.ToString().Equals(Constants.objectTypePTZCamera))
            {
                // Make the right preset 'displayXML' to send with CreateTempObject for ptzcamera
                string tempDisplayXML = defaultDisplayXML;
                tempDisplayXML = XMLHandling.GenerateDisplayXML(tempDisplayXML, _mapViewItem.SetIconSize.ToString(CultureInfo.InvariantCulture), Constants.IconSizeIndexXMLElementName);

                // Prepare all the objects to be inserted with one call.
                VisualElement[] visual = PrepareObjectsForMap(selected, position, id, name, tempDisplayXML);
                // An empty preparation result is treated the same as an object that is already on
                // the map.
                if (visual.Length == 0 || IsObjectAlreadyOnMap(visual[0]))
                {
                    if (_mapToolBox != null)
                        _mapToolBox.InsertionHasCompleted();
                    WpfMessageBox.Show(this, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_InsertionObjectAlreadyOnMap,
                                       VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_Title);
                    signalSelectionButtonPressed = true;
                }
                else
                {
                    Size ptzCameraSize = DisplayXmlUtil.GetControlSize(visual[0]);

                    // Get info about the PTZ preset
                    InsertObjectOnMap(visual);
                    Point cameraPosition = new Point(visual[0].Bounds.UpperLeftOrCenterPosition.Latitude,
                        visual[0].Bounds.UpperLeftOrCenterPosition.Longitude);

                    // If this is a camera, then also insert its PTZ presets. Do this after insertion, so we get the correct id
                    AddPTZPresetsForCameraToMap(id, cameraPosition, ptzCameraSize);
                }

            }
            else if (selected.ToString().Equals(Constants.objectTypeHotzone))
            {
                // Place starting point and draw line from here to mouse moves (MouseMove event)
                if (_hotZoneHandler != null && _mapToolBox != null)
                {
                    // Only one map at a time shows an in-progress hotzone.
                    _mapToolBox.StopVisualPartOfHotzoneDrawingForAllButMe(this);

                    // Let the HotZoneHandler setup for proper line drawing 
                    _hotZoneHandler.HandleNewPoint(position);
                }

            }
            else if (selected.ToString().Equals(Constants.objectTypeOutput))
            {
                // Make the right preset 'displayXML' to send with CreateTempObject for output
                string tempDisplayXML = XMLHandling.GenerateDisplayXML(defaultDisplayXML, Constants.OutputLamp, Constants.Outputiconelementname);
                tempDisplayXML = XMLHandling.GenerateDisplayXML(tempDisplayXML, _mapViewItem.SetIconSize.ToString(CultureInfo.InvariantCulture), Constants.IconSizeIndexXMLElementName);

                // Prepare all the objects to be inserted with one call.
                VisualElement[] visual = PrepareObjectsForMap(selected, position, id, name, tempDisplayXML);
                InsertObjectOnMap(visual);
            }
            else if (selected.ToString().Equals(Constants.objectTypeText))
            {
                // Create a new object. Append text to make sure we can isntall several text objects at the same time
                string textObjectId = Constants.TempVisualElementIdPrefix + Guid.NewGuid().ToString();
                VisualElement visualElement = PrepareTextObjectForMap(position, textObjectId);
                InsertObjectOnMap(new VisualElement[] { visualElement }, false);
            }
            else
            {
                // An empty type means nothing is selected, so nothing is inserted and the
                // selection button is not signalled.
                if (selected == Guid.Empty)
                    return;

                // Make the right preset 'displayXML' to send with CreateTempObject for all other objectsss
                string tempDisplayXML = XMLHandling.GenerateDisplayXML(defaultDisplayXML, _mapViewItem.SetIconSize.ToString(CultureInfo.InvariantCulture), Constants.IconSizeIndexXMLElementName);

                // Prepare all the objects to be inserted with one call.
                VisualElement[] visual = PrepareObjectsForMap(selected, position, id, name, tempDisplayXML);
                InsertObjectOnMap(visual);
            }

            // When new (unbound) text or hotzone has been inserted, then always
            // back to default cursor - do not signalSelectionButtonPressed (will be handled by mousebutton)
            if (signalSelectionButtonPressed && _mapToolBox != null)
            {
                _mapToolBox.SelectionButtonClick();
            }
        }


        #region PTZ preset
        // Insert the PTZ presets that goes with this camera
        private void AddPTZPresetsForCameraToMap(string cameraID, Point cameraPosition, Size ptzCameraSize)
        {
            List<VisualElement> objects = new List<VisualElement>();
            VideoOS.Shared.ServerAPI.Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.
                GetCamera(Constants.ConvertStringToGuid(cameraID));

            // Only cameras with presets enabled and every-day UI
            if (camera != null && camera.CameraAccess.PtzSecurity.PresetControl && camera.PtzSettings.PtzEnabled &&
                !camera.IpixSettings.IpixEnabled && !camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                // Count how many PTZ presets we need to handle
                int ptzPresetCount = camera.PtzSettings.Presets.Count;
                // Manual control adds one extra slot for the home preset.
                if (camera.CameraAccess.PtzSecurity.ManualControl)
                    ptzPresetCount++;

                // Only insert PTZ presets if there are some
                if (ptzPresetCount <= 0 || ptzPresetCount > Constants.PTZPresetMaxCount)
                {
                    if (ptzPresetCount > Constants.PTZPresetMaxCount)
                    {
                        WpfMessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_PTZPresetToManyPresets, Constants.PTZPresetMaxCount),
                            VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_PTZPresetMessageBoxCaption);
                    }
                    return;
                }

                // Create the PTZ paths. Based on the how many PTZ preset the camera has
                PTZPresetInformation[] info = CalculatePTZPresetPaths(cameraPosition, ptzPresetCount, ptzCameraSize);
                // Layout may return fewer paths than requested. The presets that do not fit are
                // reported and skipped.
                if (info.Length < ptzPresetCount)
                {
                    // Not all of the PTZ presets could fit inside the alotted area
                    WpfMessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_PTZPresetNotInserted,
                        ptzPresetCount - info.Length), VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_PTZPresetMessageBoxCaption);
                }

                int startIndex = 0; // start at first entry
                // From here on, only the laid-out slots are used.
                ptzPresetCount = info.Length;

                if (info != null && ptzPresetCount > 0)
                {
                    // First preset is always "home" preset, so insert that here
                    int displacement = (int)Math.Floor((double)ptzPresetCount / 2);
                    // The home preset takes the middle slot, and the other presets fill the slots
                    // after it, wrapping around. For example, with 5 slots the home preset goes to
                    // slot 2 and the others to 3, 4, 0 and 1.
                    startIndex = displacement;

                    // only have a home preset if we have manual control!
                    if (camera.CameraAccess.PtzSecurity.ManualControl)
                    {
                        // Prepare all information for XML
                        string path = XamlHandling.SavePTZPresetPath(info[startIndex].Path, null, true);
                        VisualElement visual = PreparePTZPreset(
                            VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ContextMenu_PTZCameraLive_PresetHome,
                            info[startIndex].Position, info[startIndex].Angle, path, cameraID);

                        objects.Add(visual);

                        startIndex++;
                    }

                    foreach (VideoOS.Shared.ServerAPI.Preset preset in camera.PtzSettings.Presets)
                    {
                        // Wrap to the first slot after the last one.
                        if (startIndex >= ptzPresetCount)
                            startIndex = 0;

                        // Prepare all information for XML
                        string path = XamlHandling.SavePTZPresetPath(info[startIndex].Path, null, false);
                        VisualElement visual = PreparePTZPreset(preset.Name, info[startIndex].Position,
                            info[startIndex].Angle, path, cameraID);
                        objects.Add(visual);

                        startIndex++;
                    }
                }

            }

            // Insert all calculations PTZ presets that goes with a camera
            InsertPTZPresetsOnMap(objects);
        }
        #endregion
    }
}
