// Stand-in for the shape types of ThinkGeo Map Suite 10 (ThinkGeo.MapSuite.Shapes): plain
// geometry holders with rotation about a pivot and a vertex-based containment test.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ThinkGeo.MapSuite.Shapes
{
    /// <summary>A map coordinate.</summary>
    public struct Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>The base of all shapes: rotation about a pivot, in degrees counter-clockwise.</summary>
    public abstract class BaseShape
    {
        public void Rotate(PointShape pivotPoint, float degreeAngle)
        {
            double radians = degreeAngle * Math.PI / 180;
            double cos = Math.Cos(radians), sin = Math.Sin(radians);
            Transform(v => new Vertex(
                pivotPoint.X + (v.X - pivotPoint.X) * cos - (v.Y - pivotPoint.Y) * sin,
                pivotPoint.Y + (v.X - pivotPoint.X) * sin + (v.Y - pivotPoint.Y) * cos));
        }

        internal abstract void Transform(Func<Vertex, Vertex> transform);
    }

    public class PointShape : BaseShape
    {
        public PointShape(double x, double y)
        {
            X = x;
            Y = y;
        }

        public PointShape(Vertex vertex) : this(vertex.X, vertex.Y)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }

        internal override void Transform(Func<Vertex, Vertex> transform)
        {
            Vertex v = transform(new Vertex(X, Y));
            X = v.X;
            Y = v.Y;
        }
    }

    public class EllipseShape : BaseShape
    {
        public EllipseShape(PointShape center, double radius)
        {
            Center = center;
            Width = radius * 2;
            Height = radius * 2;
        }

        public PointShape Center { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        internal override void Transform(Func<Vertex, Vertex> transform) => Center.Transform(transform);
    }

    /// <summary>A shape made of one list of vertices (a line or a closed ring).</summary>
    public abstract class VertexListShape : BaseShape
    {
        protected VertexListShape(IEnumerable<Vertex> vertices)
        {
            Vertices = new Collection<Vertex>(vertices.ToList());
        }

        public Collection<Vertex> Vertices { get; }

        internal override void Transform(Func<Vertex, Vertex> transform)
        {
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vertices[i] = transform(Vertices[i]);
            }
        }
    }

    public class LineShape : VertexListShape
    {
        public LineShape() : base(Enumerable.Empty<Vertex>())
        {
        }

        public LineShape(IEnumerable<Vertex> points) : base(points)
        {
        }
    }

    public class RingShape : VertexListShape
    {
        public RingShape(IEnumerable<Vertex> points) : base(points)
        {
        }

        /// <summary>Even-odd test of a point against the ring.</summary>
        internal bool Contains(Vertex point)
        {
            bool inside = false;
            for (int i = 0, j = Vertices.Count - 1; i < Vertices.Count; j = i++)
            {
                Vertex a = Vertices[i], b = Vertices[j];
                if ((a.Y > point.Y) != (b.Y > point.Y)
                    && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }
    }

    public class PolygonShape : BaseShape
    {
        public PolygonShape(RingShape outerRing)
        {
            OuterRing = outerRing;
            InnerRings = new Collection<RingShape>();
        }

        public RingShape OuterRing { get; set; }

        public Collection<RingShape> InnerRings { get; }

        /// <summary>
        /// True when every vertex of this polygon's outer ring lies inside the other polygon's outer
        /// ring.
        /// </summary>
        public bool IsWithin(PolygonShape targetShape)
        {
            // ThinkGeo's IsWithin is a full topological test of the two shapes. This stub checks
            // only this polygon's outer-ring vertices, one at a time, against the other polygon's
            // outer ring using the even-odd test. Inner rings on either side are ignored, so a
            // polygon lying in the target's hole still counts as within.
            return OuterRing.Vertices.Count > 0 && OuterRing.Vertices.All(targetShape.OuterRing.Contains);
        }

        internal override void Transform(Func<Vertex, Vertex> transform)
        {
            OuterRing.Transform(transform);
            foreach (RingShape ring in InnerRings)
            {
                ring.Transform(transform);
            }
        }
    }

    public class MultipolygonShape : BaseShape
    {
        public MultipolygonShape(IEnumerable<PolygonShape> polygons)
        {
            Polygons = new Collection<PolygonShape>(polygons.ToList());
        }

        public Collection<PolygonShape> Polygons { get; }

        internal override void Transform(Func<Vertex, Vertex> transform)
        {
            foreach (PolygonShape polygon in Polygons)
            {
                polygon.Transform(transform);
            }
        }
    }

    /// <summary>A shape with its column values (attribute data); nothing reads them back.</summary>
    public class Feature
    {
        /// <summary>
        /// Both constructors discard their arguments, unlike ThinkGeo's Feature, which keeps the
        /// shape and the column values and returns them through GetShape and ColumnValues.
        /// </summary>
        public Feature(BaseShape baseShape)
        {
        }

        public Feature(BaseShape baseShape, IDictionary<string, string> columnValues)
        {
        }
    }
}
