/*
 * Lets the user drag one vertex marker of a PTZ preset's outline on the map and keeps the control
 * hosting that outline sized and placed around the edited shape. DragStarted resolves, from the
 * marker's DataContext and its ellipse Tag, which point is being edited and which control owns the
 * outline. DragDelta moves the marker within the map image and shifts the matching point of the
 * first PathFigure. It then shifts the figure so its smallest coordinates are 0 and moves and
 * resizes the host control to compensate, taking its rotation into account. DragCompleted writes
 * the edited path and position into the element's DisplayXML, refreshes the point records held by
 * other selected markers and rebuilds a transparent hit-test template from the new geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Util;
using Path = System.Windows.Shapes.Path;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{

    /// <summary>
    /// Custom control used to draw and resize a ptzPreset(a hotzone) placed inside a resizeable control inside 
    /// this plugin.
    /// The prsets are drawn in PathFigures and each point in the drawing is a point where this thumb can 'thumb' the PathFigure points and move 
    /// them to desired location.
    /// The thumb will have its own color and the ptzPreset will have its own color.
    /// </summary>
    public class PTZPresetThumb : Thumb
    {
        /// <summary>
        /// The marker control hosting this thumb, taken from DataContext; its Tag is the control
        /// the preset is drawn on, and the Tag of its Ellipse content describes the dragged point.
        /// </summary>
        private MapContentControl _thumbcontrol;
        /// <summary>
        /// Parent of the preset's Path; its Tag holds the VisualElement whose DisplayXML and
        /// position are saved in DragCompleted.
        /// </summary>
        private MapContentControl _control;
        /// <summary>
        /// Which point of the path this marker edits: SegmentIndex -1 means the figure's
        /// StartPoint, otherwise a point inside that PolyLineSegment.
        /// </summary>
        private HotzoneThumb.HotZoneLinesAndPoints _linepoint;
        /// <summary>
        /// Stays null until the first DragDelta that finds a figure, so DragCompleted saves nothing
        /// for a drag that never moved.
        /// </summary>
        private PathFigure _pathFigure;
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

        /// <summary>
        /// Constructor
        /// </summary>
        public PTZPresetThumb()
        {
            DragStarted += PTZPresetThumb_DragStarted;
            DragDelta += PTZPresetThumb_DragDelta;
            DragCompleted += PTZPresetThumb_DragCompleted;
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor so the thumb stops reacting to drags;
        /// the cached fields keep their values.
        /// </summary>
        internal void Shutdown()
        {
            DragStarted -= PTZPresetThumb_DragStarted;
            DragDelta -= PTZPresetThumb_DragDelta;
            DragCompleted -= PTZPresetThumb_DragCompleted;
        }

        private void PTZPresetThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Re-read on every drag start; when it resolves to null, both DragDelta and
            // DragCompleted return at once.
            _thumbcontrol = DataContext as MapContentControl;
            if (_thumbcontrol == null)
            {
                return;
            }

            if (_thumbcontrol.Content is Ellipse ellipse)
            {
                _linepoint = ellipse.Tag as HotzoneThumb.HotZoneLinesAndPoints;
                if (_linepoint == null)
                {
                    return;
                }

                _control = _linepoint.PathWithPoints.Parent as MapContentControl;
            }
        }

        private void PTZPresetThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (_thumbcontrol == null || _linepoint == null)
            {
                return;
            }

            // Raw drag offset in the marker's own, unrotated coordinates.
            var thumbVector = new Point(e.HorizontalChange, e.VerticalChange);
            // the MapContentControl on which the PTZPreset is Drawn
            var mtc = _thumbcontrol.Tag as MapContentControl;
            if (mtc == null)
            {
                return;
            }

            // Only hosts with a RotateTransform are handled, because the angle is needed to map
            // the drag into canvas space and to correct the host position below.
            if (mtc.RenderTransform is not RotateTransform rotation)
            {
                return;
            }

            var canvas = Constants.GetCanvas(mtc);
            if (canvas == null)
            {
                // Without a canvas the resize markers are removed and this delta is ignored.
                MapUserControl mapUserControl = Constants.GetMapUserControl(_thumbcontrol);
                mapUserControl?.RemoveResizeDotThumbControls(true);
                return;
            }

            // A single delta is capped at the host's size on each axis; for example, width 50 with
            // a horizontal change of -80 becomes -50.
            if (Math.Abs(thumbVector.X) > Math.Abs(mtc.Width))
            {
                if (thumbVector.X < 0)
                {
                    thumbVector.X = -mtc.Width;
                }
                else
                {
                    thumbVector.X = mtc.Width;
                }
            }

            if (Math.Abs(thumbVector.Y) > Math.Abs(mtc.Height))
            {
                if (thumbVector.Y < 0)
                {
                    thumbVector.Y = -mtc.Height;
                }
                else
                {
                    thumbVector.Y = mtc.Height;
                }
            }

            // Turns the drag into canvas direction so it can be limited against the map and added
            // to Canvas.Left/Top.
            var rotatedThumbVector = MapMath.RotateVector(thumbVector, rotation.Angle);
            // the previous position of the control
            var oldLeft = Canvas.GetLeft(mtc);
            var oldTop = Canvas.GetTop(mtc);
            var ptzPresetPath = _linepoint.PathWithPoints.Data as PathGeometry;
            if (ptzPresetPath is { IsFrozen: true })
            {
                // in a case when the XML is serialised, the path gets frozen and that is not good (no changing in the frozen path is allowed)
                ptzPresetPath = ptzPresetPath.Clone();
                _linepoint.PathWithPoints.Data = ptzPresetPath;
            }
            
            if (ptzPresetPath is { Figures: not null } && ptzPresetPath.Figures.Count > 0)
            {
                // Only the first figure is edited; any other figures are left untouched.
                _pathFigure = ptzPresetPath.Figures[0];
                if (_pathFigure != null)
                {
                    var ctrLeft= Canvas.GetLeft(_thumbcontrol);
                    var ctrTop = Canvas.GetTop(_thumbcontrol);
                    // the size of the map; important!! if the size of the control is bigger than the map - we do not allow to drag outside the map
                    var canvasActualWidth = canvas.ActualWidth;
                    var canvasActualHeight = canvas.ActualHeight;
                    // When the canvas's first child hosts an Image, the map image size is used as
                    // the drag limit instead of the canvas size.
                    if (canvas.Children.Count > 0)
                    {
                        if (canvas.Children[0] is MapContentControl childControl)
                        {
                            if (childControl.Content is Image img)
                            {
                                canvasActualWidth = img.ActualWidth;
                                canvasActualHeight = img.ActualHeight;
                            }
                        }
                    }

                    // the bounds of the control
                    var controlBounds = MapMath.GetGlobalBounds(_thumbcontrol, canvas, new Thickness(0));
                    // Shrinks the drag so the marker's bounds stay inside the map rectangle.
                    var adjustedRotatedThumbVector = MapMath.CalculateLimitedDragChange(rotatedThumbVector,
                        new Rect(0, 0, canvasActualWidth, canvasActualHeight), controlBounds);
                    //
                    // set the actual new position of the PTZPreset DrawingPath(thumb really is just the pointer on the map - thumbnail)
                    //
                    var newLeft = ctrLeft + adjustedRotatedThumbVector.X;
                    var newTop = ctrTop + adjustedRotatedThumbVector.Y;
                    Canvas.SetLeft(_thumbcontrol, newLeft);
                    Canvas.SetTop(_thumbcontrol, newTop);
                    // real change
                    var vectorChange = MapMath.RotateVector(adjustedRotatedThumbVector, -rotation.Angle);
                    // all the points in the path
                    var points = RetrievePathPoints(_pathFigure);
                    // points holds the StartPoint at index 0 followed by the polyline points,
                    // hence the PointIndex + 1 lookup; Point is a struct, so the shifted copy must
                    // be written back into the segment or StartPoint to take effect.
                    if (_linepoint.SegmentIndex != -1)
                    {
                        // drag the point
                        var point = points[_linepoint.PointIndex + 1];
                        point.X += vectorChange.X;
                        point.Y += vectorChange.Y;
                        if (_pathFigure.Segments[_linepoint.SegmentIndex] is PolyLineSegment polyLine)
                        {
                            polyLine.Points[_linepoint.PointIndex] = point;
                        }
                    }
                    else
                    {
                        // drag the start point
                        var startPoint = points[_linepoint.PointIndex + 1];
                        // Start-point records carry PointIndex -1 (see DragCompleted), so
                        // PointIndex + 1 reads index 0, the StartPoint.
                        startPoint.X += vectorChange.X;
                        startPoint.Y += vectorChange.Y;
                        _pathFigure.StartPoint = startPoint;
                    }
                    // this will set the new origin of the path (and maybe not the origin of the control on which it is drawn)
                    var firstPointNewPosition = ChangePath(_pathFigure);
                    // calculate the new position of the PTZPreset UIElement if the path origin has been moved
                    var diffWidth = _linepoint.PathWithPoints.Data.Bounds.Width - mtc.Width;
                    var diffHeight = _linepoint.PathWithPoints.Data.Bounds.Height - mtc.Height;
                    var angle = rotation.Angle * Math.PI / 180;  //need to use radians for rotation transforms

                    var rotatedVectorChange = MapMath.RotateVector(firstPointNewPosition, rotation.Angle);

                    // move the control because its origin has changed
                    var rto = mtc.RenderTransformOrigin;

                    // a little bit of math - because of the rotationtransform - it doesn't resize nicely
                    // different for rotation center 0,0 and for rotation center 0.5,0.5!!!
                    oldTop += firstPointNewPosition.X * Math.Sin(angle) - (rto.X * firstPointNewPosition.X * Math.Sin(angle));
                    // The shift returned by ChangePath is applied along the rotated axes, with the
                    // RenderTransformOrigin terms correcting for the rotation centre; at angle 0
                    // every sine and 1 - cos term is zero, so the host simply moves by (minX,
                    // minY), e.g. a figure whose smallest X became -4 moves the host 4 to the
                    // left.
                    oldLeft += firstPointNewPosition.X * Math.Cos(angle) + (rto.X * firstPointNewPosition.X * (1 - Math.Cos(angle)));

                    oldTop += firstPointNewPosition.Y * Math.Cos(-angle) + (rto.Y * firstPointNewPosition.Y * (1 - Math.Cos(-angle)));
                    oldLeft += firstPointNewPosition.Y * Math.Sin(-angle) - (rto.Y * firstPointNewPosition.Y * Math.Sin(-angle));

                    // only if the first point drifted along
                    if (firstPointNewPosition.X == 0)
                    {
                        // When the figure was not shifted on X, only the width change moves the
                        // rotation centre; these terms compensate for that and are zero at angle
                        // 0.
                        oldTop -= rto.X * -diffWidth * Math.Sin(angle);
                        oldLeft += -diffWidth * rto.X * (1 - Math.Cos(angle));
                    }

                    // only if the first point drifted down
                    if (firstPointNewPosition.Y == 0)
                    {
                        // Same compensation for a height change when the figure was not shifted on
                        // Y.
                        oldTop += rto.Y * -diffHeight * (1 - Math.Cos(-angle));
                        oldLeft -= -diffHeight * rto.Y * Math.Sin(-angle);
                    }

                    Canvas.SetTop(mtc, oldTop);
                    Canvas.SetLeft(mtc, oldLeft);
                    // The host takes the size of the shifted path's bounds, so the outline's
                    // top-left sits at the host origin.
                    mtc.Width = _linepoint.PathWithPoints.Data.Bounds.Width;
                    mtc.Height = _linepoint.PathWithPoints.Data.Bounds.Height;
                }
            }

            // Early returns above leave the event unhandled.
            e.Handled = true;
        }

        /// <summary>
        /// Flattens a figure into its StartPoint followed by the points of every PolyLineSegment in
        /// order; other segment kinds add nothing and a null figure gives an empty list. The list
        /// holds copies, so editing it does not change the figure.
        /// </summary>
        private static List<Point> RetrievePathPoints(PathFigure pathFigure)
        {
            var list = new List<Point> { };
            if (pathFigure != null)
            {
                list.Clear();
                list.Add(pathFigure.StartPoint);
                foreach (var segment in pathFigure.Segments)
                {
                    if (segment is PolyLineSegment polyLine)
                    {
                        foreach (var point in polyLine.Points)
                        {
                            list.Add(point);
                        }
                    }
                }
            }

            return list;
        }

        private void PTZPresetThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // _pathFigure is only set in DragDelta, so a drag that never moved a figure saves
            // nothing.
            if (_thumbcontrol == null || _linepoint == null || _pathFigure is null)
            {
                return;
            }

            Path drawingpath = _linepoint.PathWithPoints;
            if (drawingpath is not null && _control is not null)
            {
                if (_control.Tag is VisualElement ve)
                {
                    // A missing DisplayXML gets a fresh root before the path is stored into it.
                    if (string.IsNullOrEmpty(ve.DisplayXML))
                    {
                        ve.DisplayXML = XMLHandling.CreateXMLRootForDisplayXML();
                    }
                    var savedXml = XamlHandling.SavePTZPresetPath(drawingpath, ve.DisplayXML);
                    ve.DisplayXML = savedXml;
                    // Position is kept as canvas pixels, left in Latitude and top in Longitude,
                    // the same mapping ResizeThumb uses.
                    ve.Bounds.UpperLeftOrCenterPosition.Latitude = Canvas.GetLeft(_control);
                    ve.Bounds.UpperLeftOrCenterPosition.Longitude = Canvas.GetTop(_control);

                    // resize other selected ptzPresets if they first used a point with color != LineColor(ellipses) and then resized the ptzPreset based on Thumbs
                    MapUserControl mapUserControl = Constants.GetMapUserControl(_thumbcontrol);
                    if (mapUserControl != null)
                    {
                        foreach (MapContentControl mcc in mapUserControl.SelectedResizeDotThumbControls)
                        {
                            if (mcc != null && mcc.Content is Ellipse ellipse)
                            {
                                if (ellipse.Tag is HotzoneThumb.HotZoneLinesAndPoints linePoints)
                                {
                                    // for resize thumbs we need to reset the HotZoneLinesAndPoints as they become invalid because of Points collection changes              
                                    if (linePoints.SegmentIndex != -1)
                                    {
                                        // ChangePath shifted every point, so each record is
                                        // rebuilt with the current value read from _pathFigure at
                                        // the same indices.
                                        PolyLineSegment pls = _pathFigure.Segments[linePoints.SegmentIndex] as PolyLineSegment;
                                        if (pls != null)
                                        {
                                            linePoints = new HotzoneThumb.HotZoneLinesAndPoints(linePoints.PathWithPoints,
                                                linePoints.SegmentIndex, pls.Points[linePoints.PointIndex],
                                                linePoints.PointIndex);
                                        }
                                    }
                                    else
                                    {
                                        // Start-point markers are rebuilt with SegmentIndex and
                                        // PointIndex -1, which DragDelta relies on to read index
                                        // 0.
                                        linePoints = new HotzoneThumb.HotZoneLinesAndPoints(linePoints.PathWithPoints, -1,
                                            _pathFigure.StartPoint, -1);
                                    }

                                    // The record is replaced rather than edited, so the ellipse
                                    // Tag must be reassigned.
                                    ellipse.Tag = linePoints;
                                }
                            }
                        }
                    }

                    try
                    {
                        // set the new clickthrough area
                        var geometryPath = XamlHandling.ExtractGeometryDescripingPath(drawingpath);
                        if (!string.IsNullOrEmpty(geometryPath))
                        {
                            // The geometry is wrapped in a Path with a transparent brush inside an
                            // empty control template, so the new outline receives clicks without
                            // being visible; invariant culture keeps the numbers parseable by
                            // XamlReader.
                            var pathXaml = string.Format(System.Globalization.CultureInfo.InvariantCulture, Constants.PathTemplate, Brushes.Transparent.ToString(System.Globalization.CultureInfo.InvariantCulture), geometryPath);
                            var templateXaml = string.Format(System.Globalization.CultureInfo.InvariantCulture, Constants.ControlTemplateEmpty, pathXaml);
                            var ct = XamlReader.Parse(templateXaml) as ControlTemplate;
                            _control.MoveThumbTemplate = ct;
                            // Raises Loaded on the host after swapping the template, so its Loaded
                            // handlers run again.
                            _control.RaiseEvent(new RoutedEventArgs(LoadedEvent));
                        }
                    }
                    catch (ArgumentNullException ex)
                    {
                        // Failures while building or parsing the template are only logged together
                        // with the DisplayXML; the path and position saved above are kept.
                        _logger.LogError("MAP: A ptzPreset could not have its clickarea set after it was resized. This was the DisplayXML used: {DisplayXML} This was the error message: {ExceptionMessage}", ve.DisplayXML, ex.Message);
                    }
                    catch (System.Security.SecurityException ex)
                    {
                        _logger.LogError("MAP: A ptzPreset could not have its clickarea set after it was resized. This was the DisplayXML used: {DisplayXML} This was the error message: {ExceptionMessage}", ve.DisplayXML, ex.Message);
                    }
                    catch (FormatException ex)
                    {
                        _logger.LogError("MAP: A ptzPreset could not have its clickarea set after it was resized. This was the DisplayXML used: {DisplayXML} This was the error message: {ExceptionMessage}", ve.DisplayXML, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts every point of the figure so its smallest X and smallest Y become 0 and returns
        /// the amount removed; e.g. points (5,10) and (20,3) give minimum (5,3), become (0,7) and
        /// (15,0), and (5,3) is returned. Only StartPoint and PolyLineSegment points are
        /// considered; a null figure returns (0,0).
        /// </summary>
        private Point ChangePath(PathFigure pathFigure)
        {
            if (pathFigure != null)
            {
                var list = RetrievePathPoints(pathFigure);

                // The list always contains the StartPoint, so for a non-null figure the minima end
                // up as real coordinates, never MaxValue.
                var minX = double.MaxValue;
                var minY = double.MaxValue;

                foreach (var p in list)
                {
                    if (p.X < minX)
                    {
                        minX = p.X;
                    }

                    if (p.Y < minY)
                    {
                        minY = p.Y;
                    }
                }

                var point = pathFigure.StartPoint;
                point.X -= minX;
                point.Y -= minY;
                pathFigure.StartPoint = point;

                foreach (var segment in pathFigure.Segments)
                {
                    if (segment is PolyLineSegment polyLine)
                    {
                        // get the new point
                        for (int j = 0; j < polyLine.Points.Count; j++)
                        {
                            point = polyLine.Points[j];
                            point.X -= minX;
                            point.Y -= minY;
                            polyLine.Points[j] = point;
                        }
                    }
                }

                return new Point(minX, minY);
            }

            return new Point();
        }
    }
}
