using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace CadDumper
{
    /// <summary>
    /// Flattens a cubic Bezier curve into line segments by halving it until each piece is flat
    /// enough. The caller adds the curve's start point before and its end point after; the
    /// conversion adds the points in between, in order.
    /// </summary>
    class BezierConverter
    {
        private const int maxLevel = 10;
        private const double flatnessTolerance = 0.25;

        public Collection<Point> bezierPointSet = new Collection<Point>();

        public void ConvertBezierIntoLineSegments(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            double x12 = (x1 + x2) / 2, y12 = (y1 + y2) / 2;
            double x23 = (x2 + x3) / 2, y23 = (y2 + y3) / 2;
            double x34 = (x3 + x4) / 2, y34 = (y3 + y4) / 2;
            double x123 = (x12 + x23) / 2, y123 = (y12 + y23) / 2;
            double x234 = (x23 + x34) / 2, y234 = (y23 + y34) / 2;
            double x1234 = (x123 + x234) / 2, y1234 = (y123 + y234) / 2;

            // The control points' distances from the chord tell how far the piece bends.
            double dx = x4 - x1, dy = y4 - y1;
            double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);

            if (level >= maxLevel || (d2 + d3) * (d2 + d3) <= flatnessTolerance * (dx * dx + dy * dy))
            {
                bezierPointSet.Add(new Point(x1234, y1234));
                return;
            }

            ConvertBezierIntoLineSegments(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
            ConvertBezierIntoLineSegments(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
        }
    }
}
