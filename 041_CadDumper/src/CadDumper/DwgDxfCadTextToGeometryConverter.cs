/*
 * Turns a text string into map polygons. The constructor lays the text out with WPF FormattedText
 * and keeps its outline as a PathGeometry plus the layout extent. BuildMultiPolygonShape then
 * walks each outline figure and reduces every segment to a list of points. It flips those points
 * vertically around the text position, rotates each ring, nests rings inside one another as holes
 * and, for very small fonts, shrinks the result back down. The public static flag below is shared
 * by every instance and decides whether cubic Bézier curves are flattened into line pieces or kept
 * as their control points.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ThinkGeo.MapSuite.Shapes;

namespace CadDumper
{
    class DwgDxfCadTextToGeometryConverter
    {
        /// <summary>
        /// Factor used to lay out fonts smaller than 1 at a larger size; its reciprocal scales the
        /// result back.
        /// </summary>
        static readonly double enlargeMultiplicator = 100;

        /// <summary>
        /// Static and writable, so changing it affects every converter, including outlines already
        /// built, since points are only produced in BuildMultiPolygonShape.
        /// </summary>
        public static bool convertTextBezierToLineSegments = false;

        private Point position;
        private string textString;
        private CadFontStyle fontStyle;
        private double fontSize;
        private double rotation;
        /// <summary>
        /// Built once in the constructor; BuildMultiPolygonShape rereads it on each call and
        /// returns a fresh shape each time.
        /// </summary>
        private PathGeometry pathGeometry;
        private double height;

        private bool isEnlarged;

        /// <summary>
        /// The fields keep the caller's values. Only the local fontSize and position parameters are
        /// changed below.
        /// </summary>
        public DwgDxfCadTextToGeometryConverter(Point position, string textString, CadFontStyle fontStyle, double fontSize, double rotation)
        {
            this.position = position;
            this.textString = textString;
            this.fontStyle = fontStyle;
            this.fontSize = fontSize;
            this.rotation = rotation;

            // Example: fontSize 0.5 is laid out at 50 and flagged, so BuildMultiPolygonShape later
            // multiplies coordinates by 1/100.
            if (fontSize < 1)
            {
                fontSize = fontSize * enlargeMultiplicator;
                isEnlarged = true;
            }

            FormattedText formatted = new FormattedText(textString, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(fontStyle.TypeFace), fontSize, Brushes.Black);
            if (fontStyle.Bold)
            { formatted.SetFontWeight(FontWeights.Bold); }
            if (fontStyle.Iitalic)
            { formatted.SetFontStyle(FontStyles.Italic); }
            if (isEnlarged)
            {
                // Assigns the parameter, not the field. The glyphs are built 30% of the text's
                // width and height up and left of the given point, while vertex flipping and
                // scaling still use the field's original point.
                position = new Point(position.X - formatted.Width * 0.3, position.Y - formatted.Height * 0.3);
            }

            // Extent is the full vertical ink extent of the text; AddVertex adds it to every
            // flipped Y value.
            height = formatted.Extent;
            Geometry geometry = formatted.BuildGeometry(position);
            pathGeometry = geometry.GetOutlinedPathGeometry();
        }

        public MultipolygonShape BuildMultiPolygonShape()
        {
            Collection<PolygonShape> polygonShapeSet = new Collection<PolygonShape>();

            foreach (PathFigure pathFigure in pathGeometry.Figures)
            {
                Collection<Vertex> vertexSet = new Collection<Vertex>();
                Point startPoint = pathFigure.StartPoint;
                foreach (PathSegment pathSegment in pathFigure.Segments)
                {
                    // Starts with the segment's start point so that a segment type matched by none
                    // of the checks below still yields a point, and the next segment's start stays
                    // defined.
                    Collection<Point> pointSet = new Collection<Point>();
                    pointSet.Add(startPoint);
                    LineSegment lineSegment = pathSegment as LineSegment;
                    if (lineSegment != null)
                    {
                        pointSet = GetPointsFromLineSegment(startPoint, lineSegment);
                    }

                    PolyLineSegment polyLineSegment = pathSegment as PolyLineSegment;
                    if (polyLineSegment != null)
                    {
                        pointSet = GetPointsFromPolylineSegment(startPoint, polyLineSegment);
                    }

                    PolyBezierSegment polyBezierSegment = pathSegment as PolyBezierSegment;
                    if (polyBezierSegment != null)
                    {
                        pointSet = GetPointsFromPolyBezierSegment(startPoint, polyBezierSegment);
                    }

                    BezierSegment bezierSegment = pathSegment as BezierSegment;
                    if (bezierSegment != null)
                    {
                        pointSet = GetPointsFromBezierSegment(startPoint, bezierSegment);
                    }

                    ArcSegment arcSegment = pathSegment as ArcSegment;
                    if (arcSegment != null)
                    {
                        pointSet = GetPointsFromArcSegment(startPoint, arcSegment);
                    }

                    PolyQuadraticBezierSegment polyQuadraticBezierSegment = pathSegment as PolyQuadraticBezierSegment;
                    if (polyQuadraticBezierSegment != null)
                    {
                        pointSet = GetPointsFromPolyQuadraticBezierSegment(startPoint, polyQuadraticBezierSegment);
                    }

                    QuadraticBezierSegment quadraticBezierSegment = pathSegment as QuadraticBezierSegment;
                    if (quadraticBezierSegment != null)
                    {
                        pointSet = GetPointsFromQuadraticBezierSegment(startPoint, quadraticBezierSegment);
                    }

                    AddVertex(vertexSet, pointSet);
                    // The last point of this segment becomes the start of the next. Every branch
                    // returns at least one point, so the index is valid.
                    startPoint = pointSet[pointSet.Count - 1];
                }

                // Repeats the figure's start point at the end so that the ring is closed.
                AddVertex(vertexSet, new Collection<Point>() { pathFigure.StartPoint });
                RingShape ring = new RingShape(vertexSet);
                // Each ring is rotated by the converted value of rotation about the top-left
                // corner of the whole outline's bounds. Every figure therefore turns around the
                // same pivot.
                ring.Rotate(new PointShape(pathGeometry.Bounds.X, pathGeometry.Bounds.Y), ArcToLineSegmentsHelper.RadiusToDegree(rotation));
                AddPolygonShape(polygonShapeSet, new PolygonShape(ring));
            }

            MultipolygonShape textMultipolygonShape = new MultipolygonShape(polygonShapeSet);
            // The origin is the field position, the caller's point, so scaling by 1/100 pulls the
            // enlarged outline back toward where the text was requested.
            if (isEnlarged) { ScaleToByOrigin(textMultipolygonShape, 1 / enlargeMultiplicator, new PointShape(position.X, position.Y)); }
            return textMultipolygonShape;
        }

        private Collection<Point> GetPointsFromLineSegment(Point startPoint, LineSegment lineSegment)
        {
            return new Collection<Point>() { startPoint, lineSegment.Point };
        }

        private Collection<Point> GetPointsFromPolylineSegment(Point startpoint, PolyLineSegment polyLineSegment)
        {
            Collection<Point> pointSet = new Collection<Point>();
            pointSet.Add(startpoint);
            foreach (Point polylinePoint in polyLineSegment.Points)
            { pointSet.Add(polylinePoint); }
            return pointSet;
        }

        private Collection<Point> GetPointsFromBezierSegment(Point startPoint, BezierSegment bezierSegment)
        {
            // When flattening, the list holds the start point, whatever points BezierConverter
            // adds (it starts at depth 0), and then the end point.
            if (convertTextBezierToLineSegments)
            {
                BezierConverter bezierConverter = new BezierConverter();
                bezierConverter.bezierPointSet.Add(startPoint);
                bezierConverter.ConvertBezierIntoLineSegments(startPoint.X, startPoint.Y, bezierSegment.Point1.X, bezierSegment.Point1.Y, bezierSegment.Point2.X, bezierSegment.Point2.Y, bezierSegment.Point3.X, bezierSegment.Point3.Y, 0);
                bezierConverter.bezierPointSet.Add(bezierSegment.Point3);
                return bezierConverter.bezierPointSet;
            }
            else
            {
                // Without flattening, the control points are used as vertices and the start point
                // is left out.
                return new Collection<Point>() { bezierSegment.Point1, bezierSegment.Point2, bezierSegment.Point3 };
            }
        }

        private Collection<Point> GetPointsFromPolyBezierSegment(Point startPoint, PolyBezierSegment polyBezierSegment)
        {
            Collection<Point> pointSet = new Collection<Point>();
            if (convertTextBezierToLineSegments)
            {
                Point innerStartPoint = startPoint;
                // The points are consumed three at a time as one cubic curve each, chained from
                // the previous curve's last point. With 7 points, i takes the values 0 and 3, and
                // the seventh point is skipped.
                for (int i = 0; i <= polyBezierSegment.Points.Count - 3; i = i + 3)
                {
                    Collection<Point> points = GetPointsFromBezierSegment(innerStartPoint, new BezierSegment(polyBezierSegment.Points[i], polyBezierSegment.Points[i + 1], polyBezierSegment.Points[i + 2], polyBezierSegment.IsStroked));
                    foreach (Point point in points) { pointSet.Add(point); }
                    innerStartPoint = points[points.Count - 1];
                }
            }
            else
            {
                foreach (Point point in polyBezierSegment.Points) { pointSet.Add(point); }
            }

            return pointSet;
        }

        /// <summary>
        /// Only the chord from start to end is kept; the arc's curvature is dropped.
        /// </summary>
        private Collection<Point> GetPointsFromArcSegment(Point startPoint, ArcSegment arcSegment)
        {
            return new Collection<Point>() { startPoint, arcSegment.Point };
        }

        private Collection<Point> GetPointsFromQuadraticBezierSegment(Point startPoint, QuadraticBezierSegment quadraticBezierSegment)
        {
            return new Collection<Point>() { startPoint, quadraticBezierSegment.Point1, quadraticBezierSegment.Point2 };
        }

        private Collection<Point> GetPointsFromPolyQuadraticBezierSegment(Point startPoint, PolyQuadraticBezierSegment polyQuadraticBezierSegment)
        {
            Collection<Point> pointSet = new Collection<Point>();
            pointSet.Add(startPoint);
            foreach (Point point in polyQuadraticBezierSegment.Points) { pointSet.Add(point); }
            return pointSet;
        }

        /// <summary>
        /// Keeps the set as outer polygons with holes, whatever order the figures arrive in. If an
        /// existing polygon lies inside the new one, its outer and inner rings become holes of the
        /// new one and it is removed. If the new one lies inside an existing polygon, it becomes
        /// holes there and is not added. For "o", the inner figure ends up as a hole of the outer
        /// one.
        /// </summary>
        private void AddPolygonShape(Collection<PolygonShape> polygonShapeSet, PolygonShape polygonShapeToAdd)
        {
            for (int i = 0; i < polygonShapeSet.Count; i++)
            {
                try
                {
                    if (polygonShapeSet[i].IsWithin(polygonShapeToAdd))
                    {
                        polygonShapeToAdd.InnerRings.Add(polygonShapeSet[i].OuterRing);
                        foreach (RingShape innerRing in polygonShapeSet[i].InnerRings) { polygonShapeToAdd.InnerRings.Add(innerRing); }
                        polygonShapeSet.Remove(polygonShapeSet[i]);
                        // Steps back because removal shifted the next polygon into index i.
                        i--;
                    }
                    else if (polygonShapeToAdd.IsWithin(polygonShapeSet[i]))
                    {
                        polygonShapeSet[i].InnerRings.Add(polygonShapeToAdd.OuterRing);
                        foreach (RingShape innerRing in polygonShapeToAdd.InnerRings) { polygonShapeSet[i].InnerRings.Add(innerRing); }
                        return;
                    }
                }
                catch { }
            }

            polygonShapeSet.Add(polygonShapeToAdd);
        }

        private void AddVertex(Collection<Vertex> vertexSet, Collection<Point> points)
        {
            foreach (Point point in points)
            {
                // Computes height + 2·position.Y − y, which mirrors WPF's downward Y about the
                // text position and then shifts by the extent. Example: position.Y 10, height 5, y
                // 12 gives 13.
                vertexSet.Add(new Vertex(point.X, height + point.Y - 2 * (point.Y - position.Y)));
            }
        }

        private static void ScaleToByOrigin(MultipolygonShape multipolygon, double multiplicator, PointShape origin)
        {
            for (int i = 0; i < multipolygon.Polygons.Count; i++)
            {
                PolygonShape polygon = multipolygon.Polygons[i];
                ScaleToByOrigin(polygon.OuterRing, multiplicator, origin);

                for (int j = 0; j < polygon.InnerRings.Count; j++)
                {
                    ScaleToByOrigin(polygon.InnerRings[j], multiplicator, origin);
                }
            }
        }

        private static void ScaleToByOrigin(RingShape ring, double multiplicator, PointShape origin)
        {
            for (int i = 0; i < ring.Vertices.Count; i++)
            {
                Vertex vertex = ring.Vertices[i];
                // Moves each coordinate toward the origin by the factor. Example: origin X 10,
                // vertex X 60, factor 0.01 gives 10.5.
                double newX = origin.X + ((vertex.X - origin.X) * multiplicator);
                double newY = origin.Y + ((vertex.Y - origin.Y) * multiplicator);
                Vertex newVertex = new Vertex(newX, newY);
                // Writes a new Vertex back into the ring's list, so the ring is changed in place.
                ring.Vertices[i] = newVertex;
            }
        }
    }
}
