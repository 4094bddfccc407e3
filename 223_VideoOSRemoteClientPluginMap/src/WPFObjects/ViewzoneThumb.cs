/*
 * Lets the user reshape a camera view zone by dragging a handle placed on one of its polyline
 * points. DragStarted finds the view-zone path from the handle's ID, reads the point index from
 * the handle ellipse's Tag, and records the ellipse's rotation and the map size. DragDelta
 * un-rotates the mouse movement into the path's own frame, clamps the point, writes it into the
 * polyline and moves the handle to match. DragCompleted saves the changed shape into the element's
 * DisplayXML, while mouse enter and button release only switch cursors.
 */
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
    public class ViewzoneThumb : Thumb
    {

        MapContentControl _thumbcontrol;
        Path _path;
        Ellipse _elip;
        /// <summary>
        /// Index of the polyline point this handle moves, read as an int from the ellipse's Tag.
        /// </summary>
        int _pathPointIndex;
        /// <summary>
        /// Rotation of the handle ellipse at drag start; it is used to turn screen movement into
        /// the path's unrotated frame.
        /// </summary>
        double _rotatedAngle;

        Canvas _mapCanvas;
        /// <summary>
        /// Area the handle must stay inside: the map image size when one is found, otherwise the
        /// canvas size.
        /// </summary>
        double _actualWidth;
        double _actualHeight;

        public ViewzoneThumb()
        {
            DragStarted += new DragStartedEventHandler(ViewzoneThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(ViewzoneThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(ViewzoneThumb_DragCompleted);
            MouseEnter += new MouseEventHandler(ViewzoneThumb_MouseEnter);
            MouseLeftButtonUp += new MouseButtonEventHandler(ViewzoneThumb_MouseLeftButtonUp);
        }

        /// <summary>
        /// Detaches every handler attached in the constructor and drops the references to map
        /// objects.
        /// </summary>
        internal void Shutdown()
        {
            DragStarted -= new DragStartedEventHandler(ViewzoneThumb_DragStarted);
            DragDelta -= new DragDeltaEventHandler(ViewzoneThumb_DragDelta);
            DragCompleted -= new DragCompletedEventHandler(ViewzoneThumb_DragCompleted);
            MouseEnter -= new MouseEventHandler(ViewzoneThumb_MouseEnter);
            MouseLeftButtonUp -= new MouseButtonEventHandler(ViewzoneThumb_MouseLeftButtonUp);
            _thumbcontrol = null;
            _path = null;
            _elip = null;
            _mapCanvas = null;
        }

        private void ViewzoneThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            _thumbcontrol = DataContext as MapContentControl;
            if (_thumbcontrol != null)
            {
                MapUserControl mapUserControl = Constants.GetMapUserControl(_thumbcontrol);
                if (mapUserControl != null)
                {
                    // The handle control's Tag must be the camera ID as a string; with any other
                    // Tag, no path is looked up.
                    string id = _thumbcontrol.Tag as string;
                    if (id != null)
                    {
                        _path = mapUserControl.FindFixedCameraPath(id);
                    }
                }
                _mapCanvas = Constants.GetCanvas(_thumbcontrol);
                _elip = _thumbcontrol.Content as Ellipse;
                if (_elip != null)
                {
                    // A non-int Tag, or an ellipse without a RotateTransform, clears both _elip
                    // and _path, and a null _path makes later drag deltas do nothing.
                    try
                    {
                        _pathPointIndex = (int)_elip.Tag;
                    }
                    catch (System.InvalidCastException)
                    {
                        _elip = null;
                        _path = null;
                    }
                    if (_elip != null)
                    {
                        RotateTransform rotateTransform = _elip.RenderTransform as RotateTransform;
                        if (rotateTransform != null)
                        {
                            _rotatedAngle = rotateTransform.Angle;
                        }
                        else
                        {
                            _elip = null;
                            _path = null;
                        }
                    }
                }
                if (_mapCanvas != null)
                {
                    _actualWidth = _mapCanvas.ActualWidth;
                    _actualHeight = _mapCanvas.ActualHeight;
                    // The size of a map image held by the canvas's first child replaces the canvas
                    // size as the limit area.
                    if (_mapCanvas.Children.Count > 0)
                    {
                        MapContentControl mapControl = _mapCanvas.Children[0] as MapContentControl;
                        if (mapControl != null)
                        {
                            Image mapImage = mapControl.Content as Image;
                            if (mapImage != null)
                            {
                                _actualWidth = mapImage.ActualWidth;
                                _actualHeight = mapImage.ActualHeight;
                            }
                        }
                    }
                }
            }
        }

        private void ViewzoneThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (_path != null)
            {
                PathGeometry pg = _path.Data as PathGeometry;
                if (pg != null)
                {
                    // Frozen geometry cannot be edited, so it is cloned and the clone is set on
                    // the path before any point changes.
                    if (pg.IsFrozen)
                    {
                        pg = pg.Clone();
                        _path.Data = pg;
                    }
                    PathFigure pg1 = pg.Figures[0];
                    if (pg1 != null)
                    {
                        if (pg1.Segments != null && pg1.Segments.Count == 1)
                        {
                            PolyLineSegment pls = pg1.Segments[0] as PolyLineSegment;
                            if (pls != null)
                            {
                                // Only a single-figure, single-segment polyline of exactly three
                                // points is reshaped; any other shape ignores the drag.
                                if (pls.Points.Count == 3)
                                {
                                    Point horVert = new Point(e.HorizontalChange, e.VerticalChange);
                                    // The drag delta is in screen terms; rotating it by the
                                    // negative of the ellipse's angle expresses it in the path's
                                    // unrotated coordinates before it is added to the point.
                                    Point rotatedPoint = MapMath.RotateVector(horVert, -_rotatedAngle);

                                    //move the correct thumb point
                                    Point newPoint = pls.Points[_pathPointIndex];
                                    newPoint.X = newPoint.X + rotatedPoint.X;
                                    newPoint.Y = newPoint.Y + rotatedPoint.Y;

                                    //limit the minimum height of the view zone shape
                                    if (newPoint.Y < Constants.ViewzoneMinHeight)
                                        newPoint.Y = Constants.ViewzoneMinHeight;
                                    var points = MapMath.GetPathPoints(_path);
                                    // The clamps below compare against the path point list, which
                                    // must have four entries, or the drag step is dropped.
                                    if (points.Count != 4)
                                    {
                                        return;
                                    }

                                    if (_pathPointIndex == 1)
                                    {
                                        //limit under left corner of field of view, so any movement is possible
                                        if (newPoint.X < points[1].X)
                                            newPoint.X = points[1].X;
                                    }
                                    else
                                    {
                                        //limit upper right corner of field of view, so any movement is possible
                                        if (newPoint.X > points[0].X)
                                            newPoint.X = points[0].X;
                                    }
                                    // The clamped point is taken into canvas space, kept half the
                                    // handle's height inside the map area by LimitPosition, and
                                    // brought back to path space, so the stored polyline point and
                                    // the handle's Canvas position describe the same spot.
                                    Point translated = _path.TranslatePoint(newPoint, _mapCanvas);

                                    translated = LimitPosition(translated, _thumbcontrol.ActualHeight/2);

                                    Point translatedBack = _mapCanvas.TranslatePoint(translated, _path);
                                    pls.Points[_pathPointIndex] = translatedBack;

                                    Canvas.SetLeft(_thumbcontrol, translated.X);
                                    Canvas.SetTop(_thumbcontrol, translated.Y);
                                    _path.InvalidateMeasure();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the edited shape into the element's DisplayXML through its MapContentControl; a
        /// null or empty result from SaveViewZone keeps the old XML, and the path's Tag is put back
        /// afterwards.
        /// </summary>
        private void ViewzoneThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_path != null)
            {
                MapContentControl mcc = _path.Tag as MapContentControl;
                if (mcc != null)
                {
                    VisualElement ve = mcc.Tag as VisualElement;
                    if (ve != null)
                    {
                        // Have to remove MapContentControl from path temporarily to get it serialized correctly
                        object value = _path.Tag;
                        _path.Tag = null;
                        string disp = XamlHandling.SaveViewZone(_path, ve.DisplayXML);
                        if (!string.IsNullOrEmpty(disp))
                        {
                            ve.DisplayXML = disp;
                        }
                        _path.Tag = value;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the point at least widthHeight from every edge of the limit area: with width 800
        /// and margin 10, X = 3 becomes 10 and X = 795 becomes 790. If the area is narrower than
        /// twice the margin, the far-edge check runs last and wins.
        /// </summary>
        private Point LimitPosition(Point point, double widthHeight)
        {
            if (point.X < widthHeight)
            {
                point.X = widthHeight;
            }
            if (point.X + widthHeight > _actualWidth)
            {
                point.X = _actualWidth - widthHeight;
            }
            if (point.Y < widthHeight)
            {
                point.Y = widthHeight;
            }
            if (point.Y + widthHeight > _actualHeight)
            {
                point.Y = _actualHeight - widthHeight;
            }
            return point;
        }

        /// <summary>
        /// Shows the blocked-grab cursor when the pointer arrives with the left button already
        /// held, otherwise the move cursor; this also refreshes _thumbcontrol from DataContext.
        /// </summary>
        private void ViewzoneThumb_MouseEnter(object sender, MouseEventArgs e)
        {
            _thumbcontrol = DataContext as MapContentControl;
            if (_thumbcontrol != null)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    _thumbcontrol.Cursor = Constants.LoadCursor(@"Grap Prevented.cur");
                }
                else
                {
                    _thumbcontrol.Cursor = Constants.LoadCursor(@"move.cur");
                }
            }
        }

        /// <summary>
        /// Restores the handle's move cursor and the map's selection cursor; nothing happens until
        /// a drag or mouse enter has set _thumbcontrol.
        /// </summary>
        private void ViewzoneThumb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_thumbcontrol != null)
            {
                //setting mouse icon back to default cursor
                _thumbcontrol.Cursor = Constants.LoadCursor(@"move.cur");
                MapUserControl usercontrol = Constants.GetMapUserControl(_thumbcontrol);
                if (usercontrol != null)
                {
                    usercontrol.SetMapCursor(usercontrol.SelectionCursor());
                }
            }
        }

    }
}
