using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;

namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    /// <summary>
    /// Class used to calculate mouse movement with transformation, and other helpful calculations.
    /// </summary>
    internal static class MapMath
    {
        /// <summary>
        /// One-entry cache keyed by reference to the last PathGeometry read. Callers get the same
        /// List instance back, so changing it changes what later callers see.
        /// </summary>
        static KeyValuePair<PathGeometry, List<Point>> _cachedPoints;
        
        /// <summary>
        /// Return the point given after rotation in angle degrees.
        /// </summary>
        /// <param name="point">The point to be rotate</param>
        /// <param name="angle">The angle to rotate the point in</param>
        /// <returns>The rotated point</returns>
        internal static Point RotateVector(Point point, double angle)
        {
            // A positive angle turns the point counter-clockwise in a Y-up frame, which appears
            // clockwise on screen because WPF's Y axis points down. For example, (1,0) turned by
            // 90 gives (0,1) within rounding.
            double angleInRadians = angle * (Math.PI / 180);
            double cosTheta = Math.Cos(angleInRadians);
            double sinTheta = Math.Sin(angleInRadians);
            double x = (point.X * cosTheta - point.Y * sinTheta);
            return new Point
            {
                X = x,
                Y = (point.X * sinTheta + point.Y * cosTheta)
            };
        }

        /// <summary>
        /// Get the control bounds in the view zone, or canvas. The bounds takes into account the margin of the control.
        /// If inside a view zone with perspective, the bounds are the outer edges.
        /// Example:
        /// - Normal view zone, the bounds will be the rectangle the view zone is drawn inside
        /// - view zone with perspective, it will return the maximum x and y, minimum x and y that it is possible to go
        /// </summary>
        /// <param name="control">The control the bounds should represent</param>
        /// <param name="canvas">The canvas it is placed on. Used to translate the points.</param>
        /// <param name="margin">The margin of the control.</param>
        /// <param name="viewZone">If it is placed on a view zone, this is the path that draws the zone.</param>
        /// <returns>Returns the bounds that the control can have</returns>
        internal static Rect GetGlobalBounds(MapContentControl control, Canvas canvas, Thickness margin, Path viewZone = null)
        {
            Rect bounds = new Rect();
            // A null control or canvas gives an empty Rect at 0,0.
            if (control == null || canvas == null)
            {
                return bounds;
            }
            double xMax, yMax;
            // Position of all four sides of the control
            Point upperLeftCorner = new Point(0, 0);
            // The four corners are translated separately so a rotated or scaled control yields its
            // axis-aligned extent on the canvas.
            Point upperRightCorner = new Point(control.ActualWidth, 0);
            Point lowerRightCorner = new Point(control.ActualWidth, control.ActualHeight);
            Point lowerLeftCorner = new Point(0, control.ActualHeight);


            // Get the relative point for all sides of the control
            Point upperLeft = control.TranslatePoint(upperLeftCorner, canvas);
            Point upperRight = control.TranslatePoint(upperRightCorner, canvas);
            Point lowerRight = control.TranslatePoint(lowerRightCorner, canvas);
            Point lowerLeft = control.TranslatePoint(lowerLeftCorner, canvas);
            
            // Graph is on, calculate bounds based on the view zones, which can have perspective
            if (viewZone != null)
            {
                List<Point> points = GetPathPoints(viewZone);

                // If something went wrong with the getting points of the path, return uspecified rect
                // Should never happen
                if (points.Count != 4)
                {
                    return bounds;
                }

                // Index 2 and 3 are taken as the bottom-left and bottom-right corners. The
                // ObjectMargin shift moves them inward and downward before translation.
                Point bottomLeft = points[2];
                Point bottomRight = points[3];

                // Needed to bound the icons inside the view zone, not on the edge.
                bottomLeft.X += Constants.ObjectMargin;
                bottomLeft.Y += Constants.ObjectMargin;
                bottomRight.X -= Constants.ObjectMargin;
                bottomRight.Y += Constants.ObjectMargin;
                // Translate all points to the canvas coordinate system
                Point topLeftTranslated = viewZone.TranslatePoint(points[0], canvas);
                Point topRightTranslated = viewZone.TranslatePoint(points[1], canvas);
                // Points for the bottom have to be translated with margin
                Point bottomLeftTranslated = viewZone.TranslatePoint(bottomLeft, canvas);
                Point bottomRightTranslated = viewZone.TranslatePoint(bottomRight, canvas);

                // Find the actual bounds based on all points in the view zone translated, PLus the corner points of the rect showing the control, to make sure they are not outside when saving percentage coordinates
                double MinY = Math.Min(Math.Min(Math.Min(bottomRightTranslated.Y, bottomLeftTranslated.Y), topLeftTranslated.Y), topRightTranslated.Y);
                MinY += margin.Top;

                double MinX = Math.Min(Math.Min(Math.Min(bottomRightTranslated.X, bottomLeftTranslated.X), topLeftTranslated.X), topRightTranslated.X);
                MinX += margin.Left;

                double MaxY = Math.Max(Math.Max(Math.Max(bottomRightTranslated.Y, bottomLeftTranslated.Y), topLeftTranslated.Y), topRightTranslated.Y);
                MaxY -= margin.Bottom;

                double MaxX = Math.Max(Math.Max(Math.Max(bottomRightTranslated.X, bottomLeftTranslated.X), topLeftTranslated.X), topRightTranslated.X);
                MaxX -= margin.Right;

                // The result also covers the control's own corners, so a control already lying
                // partly outside the zone is never cut off by its bounds.
                bounds.X = Math.Min(Math.Min(Math.Min(Math.Min(lowerLeft.X, lowerRight.X), upperLeft.X), upperRight.X), MinX);
                bounds.Y = Math.Min(Math.Min(Math.Min(Math.Min(lowerLeft.Y, lowerRight.Y), upperLeft.Y), upperRight.Y), MinY);
                xMax = Math.Max(Math.Max(Math.Max(Math.Max(lowerLeft.X, lowerRight.X), upperLeft.X), upperRight.X), MaxX);
                yMax = Math.Max(Math.Max(Math.Max(Math.Max(lowerLeft.Y, lowerRight.Y), upperLeft.Y), upperRight.Y), MaxY);
            }
            else
            {
                bounds.X = Math.Min(Math.Min(Math.Min(lowerLeft.X, lowerRight.X), upperLeft.X), upperRight.X);
                bounds.Y = Math.Min(Math.Min(Math.Min(lowerLeft.Y, lowerRight.Y), upperLeft.Y), upperRight.Y);
                xMax = Math.Max(Math.Max(Math.Max(lowerLeft.X, lowerRight.X), upperLeft.X), upperRight.X);
                yMax = Math.Max(Math.Max(Math.Max(lowerLeft.Y, lowerRight.Y), upperLeft.Y), upperRight.Y);
            }

            // The margin is subtracted on the left and top and added on the right and bottom.
            // Along with the inset applied to the zone edges above, this widens the rectangle by
            // the margin on each side.
            bounds.X -= margin.Left;
            bounds.Y -= margin.Top;

            bounds.Width = xMax - bounds.X;
            bounds.Width += margin.Right;

            bounds.Height = yMax - bounds.Y;
            bounds.Height += margin.Bottom;

            return bounds;
        }

        /// <summary>
        /// This function limits the shift vector so that the object is not moved outside the canvas provided.
        /// This is a hard limit, and will move the object up to it's bounds, but no further.
        /// </summary>
        /// <param name="originalDragChange">The horizontal and vertical force that is on the object, now limited when returning</param>
        /// <param name="canvasBounds">The bounds of the canvas, sides included</param>
        /// <param name="controlBounds">The bounds of the control</param>
        /// <returns>The new point after the object has been moved X and Y</returns>
        internal static Point CalculateLimitedDragChange(Point originalDragChange, Rect canvasBounds, Rect controlBounds)
        {
            // Each axis is clamped on its own. If the control is wider than the canvas, the right
            // check runs last and wins, so the control lines up with the right edge.
            Point changedValue = originalDragChange;

            // For example, with the canvas left at 0, the control left at 10 and a drag of -30, X
            // becomes -10, which stops the control exactly at the edge.
            if ((controlBounds.Left + originalDragChange.X) < canvasBounds.Left )
            {
                changedValue.X = canvasBounds.Left - controlBounds.Left;
            }

            if ((controlBounds.Right + originalDragChange.X) > canvasBounds.Right)
            {
                changedValue.X = canvasBounds.Right - controlBounds.Right;
            }

            if ((controlBounds.Top + originalDragChange.Y) < canvasBounds.Top)
            {
                changedValue.Y = canvasBounds.Top - controlBounds.Top;
            }

            if ((controlBounds.Bottom + originalDragChange.Y) > canvasBounds.Bottom)
            {
                changedValue.Y = canvasBounds.Bottom - controlBounds.Bottom;
            }

            return changedValue;
        }

        // Returns the x and y coords for each point in 
        // The the points in a PathGeometry in relative coords
        // When using perspective, the A's and B's points will be the same points with an offset, not relative to each other.
        // Example: A1 will most likely be the same point as B1, but with an offset
        // From the point A1 you search after the followning points in order; A2, B2, B1.
        // However if there are more then 4 points, which is possible when adding a grid, for example an grid with size 
        // Four [2,24], the outer points wil be [A1, A2, A3, A4, A5, B5, B4, B3, B2, B1]
        // - A4 and B5, A5 and B4 are attached
        // - A3 and B2, A2 and B3 are attached
        // - B1 and A1 are attached, together with A2.
        /// <summary>
        /// Go through a path and extract all points. This works with both perspective layout and lines with multiple points.
        /// </summary>
        /// <param name="path">The path, with a PathGeometry object, to extract points from</param>
        /// <returns>Return a list of the points</returns>
        internal static List<Point> GetPathPoints(Path path)
        {
            List<Point> listOfPoints = new List<Point>();

            if (path != null)
            {
                PathGeometry pathGeometry = path.Data as PathGeometry;
                if (pathGeometry != null)
                {
                    // The check is by reference only, so points changed inside the same geometry
                    // object will not be seen once that geometry is cached.
                    if (_cachedPoints.Key == pathGeometry) return _cachedPoints.Value;
                    foreach (PathFigure thisFigure in pathGeometry.Figures)
                    {
                        listOfPoints.Add(thisFigure.StartPoint);

                        // Each segment is cast to PolyLineSegment, so a figure holding any other
                        // segment type throws InvalidCastException here.
                        foreach (PolyLineSegment polyLines in thisFigure.Segments)
                        {
                            if (polyLines.Points != null)
                            {
                                listOfPoints.AddRange(polyLines.Points);
                            }
                        }
                    }
                    // Only geometries that were actually read are cached. A null path or
                    // non-PathGeometry data returns a new empty list each time.
                    _cachedPoints = new KeyValuePair<PathGeometry, List<Point>>(pathGeometry, listOfPoints);
                }
            }
            
            return listOfPoints;
        }
    }
}
