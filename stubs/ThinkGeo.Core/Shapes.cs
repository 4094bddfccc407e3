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
