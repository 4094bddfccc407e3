// Stand-in for the shape types of ThinkGeo.Core: plain geometry holders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThinkGeo.Core
{
    /// <summary>A map coordinate.</summary>
    public struct Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Vertex(PointShape point) : this(point.X, point.Y)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>A point on the screen, in pixels.</summary>
    public struct ScreenPointF
    {
        public ScreenPointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    /// <summary>The base of all shapes: each maps its vertices through a transform into a new shape.</summary>
    public abstract class BaseShape
    {
        internal abstract BaseShape Map(Func<Vertex, Vertex> transform);

        /// <summary>The smallest rectangle that holds every vertex of the shape.</summary>
        public RectangleShape GetBoundingBox()
        {
            var vertices = new List<Vertex>();
            Map(v =>
            {
                vertices.Add(v);
                return v;
            });
            if (vertices.Count == 0)
            {
                return new RectangleShape();
            }
            return new RectangleShape(vertices.Min(v => v.X), vertices.Max(v => v.Y), vertices.Max(v => v.X), vertices.Min(v => v.Y));
        }
    }

    public class PointShape : BaseShape
    {
        public PointShape()
        {
        }

        public PointShape(double x, double y) : this(x, y, 0)
        {
        }

        public PointShape(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public PointShape(Vertex vertex) : this(vertex.X, vertex.Y)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        internal override BaseShape Map(Func<Vertex, Vertex> transform)
        {
            Vertex v = transform(new Vertex(X, Y));
            return new PointShape(v.X, v.Y, Z);
        }
    }

    public class RectangleShape : BaseShape
    {
        public RectangleShape()
        {
        }

        public RectangleShape(PointShape upperLeftPoint, PointShape lowerRightPoint)
        {
            UpperLeftPoint = upperLeftPoint;
            LowerRightPoint = lowerRightPoint;
        }

        public RectangleShape(double minX, double maxY, double maxX, double minY)
            : this(new PointShape(minX, maxY), new PointShape(maxX, minY))
        {
        }

        public PointShape UpperLeftPoint { get; set; } = new PointShape();

        public PointShape LowerRightPoint { get; set; } = new PointShape();

        public double Width => LowerRightPoint.X - UpperLeftPoint.X;

        public double Height => UpperLeftPoint.Y - LowerRightPoint.Y;

        public PointShape GetCenterPoint()
        {
            return new PointShape((UpperLeftPoint.X + LowerRightPoint.X) / 2, (UpperLeftPoint.Y + LowerRightPoint.Y) / 2);
        }

        /// <summary>Whether the point lies inside the rectangle or on its edge.</summary>
        public bool Contains(PointShape point)
        {
            return point.X >= UpperLeftPoint.X && point.X <= LowerRightPoint.X && point.Y <= UpperLeftPoint.Y && point.Y >= LowerRightPoint.Y;
        }

        public BaseShape CloneDeep()
        {
            return new RectangleShape(UpperLeftPoint.X, UpperLeftPoint.Y, LowerRightPoint.X, LowerRightPoint.Y);
        }

        /// <summary>Widens the rectangle about its center by the given percentage of its width and height.</summary>
        public void ScaleUp(double percentage)
        {
            var dx = Width * percentage / 200;
            var dy = Height * percentage / 200;
            UpperLeftPoint = new PointShape(UpperLeftPoint.X - dx, UpperLeftPoint.Y + dy);
            LowerRightPoint = new PointShape(LowerRightPoint.X + dx, LowerRightPoint.Y - dy);
        }

        internal override BaseShape Map(Func<Vertex, Vertex> transform)
        {
            return new RectangleShape((PointShape)UpperLeftPoint.Map(transform), (PointShape)LowerRightPoint.Map(transform));
        }
    }

    public class RingShape : BaseShape
    {
        public RingShape()
        {
        }

        public RingShape(IEnumerable<Vertex> vertices)
        {
            Vertices.AddRange(vertices);
        }

        public List<Vertex> Vertices { get; } = new List<Vertex>();

        internal override BaseShape Map(Func<Vertex, Vertex> transform)
        {
            return new RingShape(Vertices.Select(transform));
        }
    }

    public class PolygonShape : BaseShape
    {
        public PolygonShape()
        {
        }

        public PolygonShape(RingShape outerRing)
        {
            OuterRing = outerRing;
        }

        public RingShape OuterRing { get; set; } = new RingShape();

        public List<RingShape> InnerRings { get; } = new List<RingShape>();

        internal override BaseShape Map(Func<Vertex, Vertex> transform)
        {
            var polygon = new PolygonShape((RingShape)OuterRing.Map(transform));
            polygon.InnerRings.AddRange(InnerRings.Select(r => (RingShape)r.Map(transform)));
            return polygon;
        }
    }
}
