/*
 * Builds WPF overlay shapes for a search result at a given time, scaled to a canvas. Normalized
 * bounding shapes are gathered from the result's cached shapes, from its metadata objects through
 * MetadataUtil, or from both, as the flags choose. They are grouped by line and fill color, and
 * each group becomes one frozen GeometryGroup. That geometry is wrapped either in a single Path
 * or, when test-automation boxes are enabled, in one AutomationShape per figure. Shape creation is
 * scheduled on the current synchronization context, so GetBoundingShapesAsync has to be awaited
 * from a thread that has one, such as the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Results;
using VideoOS.UI.Common.WPF.Utils.Automation;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils
{
    internal static class SearchResultDataExtensions
    {
        /// <summary>
        /// The flags can be combined: FromBoundingShapes | FromMetadataObjects merges both lists,
        /// and None yields an empty list.
        /// </summary>
        [Flags]
        internal enum BoundingShapeSources
        {
            None = 0,
            FromBoundingShapes = 1,
            FromMetadataObjects = 2
        }

        /// <summary>
        /// Cached shapes are added first, then the metadata-derived ones, and a null cached result
        /// counts as none. The token is checked between stages, so cancellation surfaces as
        /// OperationCanceledException rather than as a partial list.
        /// </summary>
        internal static async Task<List<Shape>> GetBoundingShapesAsync(this SearchResultData searchResultData, BoundingShapeSources sources, DateTime time, Size canvasSize, Brush defaultLineBrush, Brush defaultFillBrush, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var boundingShapes = new List<BoundingShape>();
            if (sources.HasFlag(BoundingShapeSources.FromBoundingShapes))
            {
                var bsFromBoundingShapes = await searchResultData.GetCachedBoundingShapesAsync(time, cancellationToken);
                if (bsFromBoundingShapes != null)
                {
                    boundingShapes.AddRange(bsFromBoundingShapes);
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            if (sources.HasFlag(BoundingShapeSources.FromMetadataObjects))
            {
                var metadataObjects = await searchResultData.GetCachedMetadataObjectsAsync(cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                var bsFromMetadataObjects = await MetadataUtil.GetBoundingShapesForMetadataObjectsAsync(time, metadataObjects, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                boundingShapes.AddRange(bsFromMetadataObjects);
            }

            // Colors and canvas size are applied only from here on; every shape before this point
            // is in normalized 0–1 coordinates.
            var shapes = await GenerateBoundingShapesAsync(boundingShapes, canvasSize.Width, canvasSize.Height, defaultLineBrush, defaultFillBrush, cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            return shapes;
        }

        private static Task<List<Shape>> GenerateBoundingShapesAsync(ICollection<BoundingShape> boundingShapes, double boundingShapeCanvasWidth, double boundingShapeCanvasHeight, Brush defaultLineBrush, Brush defaultFillBrush, CancellationToken cancellationToken)
        {
            // The task runs on the scheduler of the current synchronization context because WPF
            // Shape objects are bound to the thread that creates them.
            return Task.Factory.StartNew(() =>
            {
                var shapes = new List<System.Windows.Shapes.Shape>();

                // Group bounding shapes by distinct line and fill colors
                var boundingShapesGroups = boundingShapes.GroupBy(x => (x.LineColor.HasValue ? x.LineColor.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty) + "-" + (x.FillColor.HasValue ? x.FillColor.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty));
                foreach (var boundingShapesGroup in boundingShapesGroups)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    System.Collections.Generic.List<BoundingShape> shapeGroup = boundingShapesGroup.ToList();

                    var geometry = GenerateBoundingShapesGeometryGroup(shapeGroup, boundingShapeCanvasWidth, boundingShapeCanvasHeight, cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();

                    // Since all members share the key's colors, the first shape stands for the
                    // whole group, and a missing color falls back to the supplied default brush.
                    var firstBoundingShape = shapeGroup.First();
                    Shape shape;
                    Brush lineBrush = firstBoundingShape.LineColor.HasValue ? new SolidColorBrush(firstBoundingShape.LineColor.Value) : defaultLineBrush;
                    Brush fillBrush = firstBoundingShape.FillColor.HasValue ? new SolidColorBrush(firstBoundingShape.FillColor.Value) : defaultFillBrush;
                    double strokeThickness = CalculateBoundingShapeStrokeThickness(boundingShapeCanvasWidth);

                    // In automation mode each figure becomes its own shape with the id Shape_0,
                    // Shape_1 and so on. The index counts within one color group and starts again
                    // at 0 for each group.
                    if (ClientApplicationConfiguration.UseTADetectableBoundingBoxes)
                    {
                        for (int i = 0; i < geometry.Children.Count; i++)
                        {
                            shape = new AutomationShape() { Polygon = geometry.Children[i] };
                            shape.SetValue(AutomationProperties.AutomationIdProperty, $"Shape_{i}");
                            shape.Stroke = lineBrush;
                            shape.Fill = fillBrush;
                            shape.StrokeThickness = strokeThickness;
                            shapes.Add(shape);
                        }
                    }
                    else
                    {
                        // Otherwise one Path draws every figure of the group, giving a single
                        // element per color pair.
                        shape = new System.Windows.Shapes.Path() { Data = geometry };
                        shape.Stroke = lineBrush;
                        shape.Fill = fillBrush;
                        shape.StrokeThickness = strokeThickness;
                        shapes.Add(shape);
                    }
                }
                cancellationToken.ThrowIfCancellationRequested();
                return shapes;
            }, cancellationToken, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Example: a 1000-pixel-wide canvas gives 1.4 + 1.0 = 2.4, and a 1920-pixel canvas gives
        /// 3.32.
        /// </summary>
        private static double CalculateBoundingShapeStrokeThickness(double boundingShapesCanvasWidth)
        {
            // Dynamically generate stroke width starting at 1.4, growing with the width of the canvas
            return 1.40 + (boundingShapesCanvasWidth * 0.001);
        }

        /// <summary>
        /// Scales the normalized shapes to canvas pixels: rectangles use X and Y as the top-left
        /// corner, ellipses use them as the centre, and polygons scale each point.
        /// </summary>
        private static GeometryGroup GenerateBoundingShapesGeometryGroup(ICollection<BoundingShape> boundingShapes, double boundingShapeCanvasWidth, double boundingShapeCanvasHeight, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var group = new GeometryGroup();
            // With Nonzero filling, overlapping figures wound the same way are filled as one area
            // instead of cancelling out.
            group.FillRule = FillRule.Nonzero;
            foreach (BoundingShape boundingShape in boundingShapes)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (boundingShape is RectangleBoundingShape)
                {
                    var rectangleBoundingShape = (RectangleBoundingShape)boundingShape;
                    var rectangleGeometry = new RectangleGeometry();
                    double width = rectangleBoundingShape.Width * boundingShapeCanvasWidth;
                    double height = rectangleBoundingShape.Height * boundingShapeCanvasHeight;
                    // Rectangles without area, such as a box clamped flat against the frame edge,
                    // are skipped; ellipses get no such check.
                    if (width > 0 && height > 0)
                    {
                        rectangleGeometry.Rect = new Rect(rectangleBoundingShape.X * boundingShapeCanvasWidth, rectangleBoundingShape.Y * boundingShapeCanvasHeight, width, height);
                        group.Children.Add(rectangleGeometry);
                    }
                }
                if (boundingShape is EllipseBoundingShape)
                {
                    var ellipseBoundingShape = (EllipseBoundingShape)boundingShape;
                    var ellipseGeometry = new EllipseGeometry();
                    ellipseGeometry.Center = new Point(ellipseBoundingShape.X * boundingShapeCanvasWidth, ellipseBoundingShape.Y * boundingShapeCanvasHeight);
                    // Each radius is half the scaled size: a Width of 0.2 on a 500-pixel canvas
                    // gives a RadiusX of 50.
                    ellipseGeometry.RadiusX = ellipseBoundingShape.Width * boundingShapeCanvasWidth / 2;
                    ellipseGeometry.RadiusY = ellipseBoundingShape.Height * boundingShapeCanvasHeight / 2;
                    group.Children.Add(ellipseGeometry);
                }
                if (boundingShape is PolygonBoundingShape)
                {
                    var polygonBoundingShape = (PolygonBoundingShape)boundingShape;
                    // Polygons without points are skipped; the copy below lets the closing point
                    // be added without changing the source shape.
                    if (polygonBoundingShape.Points.Any())
                    {
                        var pathFigure = new PathFigure();
                        // To make sure the polygon is closed, add the first point to the end of the points.
                        List<Point> points = new List<Point>(polygonBoundingShape.Points);
                        points.Add(polygonBoundingShape.Points.First());

                        // Reversing makes every polygon clockwise, so the figures share one
                        // winding direction and Nonzero fills their overlaps rather than leaving
                        // holes.
                        if (!IsPolygonClockwise(points))
                            points.Reverse();

                        // Set the start point of the polygon
                        pathFigure.StartPoint = new Point(points[0].X * boundingShapeCanvasWidth, points[0].Y * boundingShapeCanvasHeight);

                        // Add segments to the polygon
                        for (int i = 1; i < points.Count; i++)
                        {
                            var lineSegment = new LineSegment();
                            lineSegment.Point = new Point(points[i].X * boundingShapeCanvasWidth, points[i].Y * boundingShapeCanvasHeight);
                            pathFigure.Segments.Add(lineSegment);
                        }

                        var pathGeometry = new PathGeometry();
                        pathGeometry.FillRule = FillRule.Nonzero;
                        pathGeometry.Figures.Add(pathFigure);
                        group.Children.Add(pathGeometry);
                    }
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            // Freezing makes the geometry read-only, so WPF needs no change tracking for it and it
            // can be used from other threads.
            group.Freeze();
            return group;
        }

        /// <summary>
        /// The closing point has to be repeated at the end, as the caller does, so that the last
        /// edge is counted. Example with y pointing down: (0,0),(1,0),(1,1),(0,0) sums to 0 + 0 +
        /// (−1)(1)/2 = −0.5, so the triangle is clockwise on screen.
        /// </summary>
        private static bool IsPolygonClockwise(List<Point> points)
        {
            // Sum over the edges, (x2 - x1)(y2 + y1). With the y-axis pointing down, a negative result means the polygon is clockwise.
            double sum = 0.0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                sum += (points[i + 1].X - points[i].X) * (points[i + 1].Y + points[i].Y) / 2;
            }
            return sum < 0;
        }
    }
}
