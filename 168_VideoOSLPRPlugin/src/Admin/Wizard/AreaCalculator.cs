using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using Point = System.Drawing.Point;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    ///<summary>
    /// Methods for calculating things about quadangles and masks.
    ///</summary>
    public class AreaCalculator
    {
        ///<summary>
        /// Given a list of quadrangles, this method returns a list of points
        /// which describe a polygon enclosing all of them.
        ///</summary>
        ///<param name="quadrangles">The list of quadrangles to calculate from</param>
        ///<returns>A list of points defining a polygon</returns>
        public virtual IEnumerable<PointF> ConvexPolygon(IEnumerable<Quadrangle> quadrangles)
        {
            // Quadrangle corners are flattened in the order upper-left, upper-right, lower-right,
            // lower-left. The hull step re-sorts them, so this order does not affect the result.
            if (quadrangles == null)
            {
                throw new ArgumentNullException("quadrangles");
            }
            var points = quadrangles.SelectMany(q => new[]
                                                         {
                                                             new PointF(q.UpperLeft.X, q.UpperLeft.Y),
                                                             new PointF(q.UpperRight.X, q.UpperRight.Y),
                                                             new PointF(q.LowerRight.X, q.LowerRight.Y),
                                                             new PointF(q.LowerLeft.X, q.LowerLeft.Y),
                                                         });
            // Null is rejected above, but an empty list is allowed. It yields an empty hull.
            return ConvexPolygon(points);
        }

        /// <summary>
        /// Given a list of points, this method returns a list of points
        /// which describe a convex polygon enclosing all of them.
        /// </summary>
        /// <param name="points">The list points to enclose</param>
        /// <returns>A list of points that defines a convex polygon</returns>
        /// <remarks>
        /// Implementation of the monotone chain convex hull algorithm,
        /// given here: http://en.wikibooks.org/wiki/Algorithm_Implementation/Geometry/Convex_hull/Monotone_chain
        /// </remarks>
        private static IEnumerable<PointF> ConvexPolygon(IEnumerable<PointF> points)
        {
            var sortedPoints = new List<PointF>(points);
            // Points are sorted by X, with ties broken by Y. Monotone chain needs this order so
            // that each half hull is one sweep from the leftmost point to the rightmost.
            sortedPoints.Sort((p1, p2) =>
                                  {
                                      if (p1.X == p2.X)
                                      {
                                          return p1.Y.CompareTo(p2.Y);
                                      }
                                      return p1.X.CompareTo(p2.X);
                                  });

            // Can get no hull if we have two or two points (or degenerate polygons)
            if (sortedPoints.Count <= 2)
            {
                // With two or fewer points there is no area to enclose, so the sorted points are
                // returned as they are. Duplicate points are kept here.
                return sortedPoints;
            }

            // The first pass runs left to right and builds one chain. Reversing the list lets the
            // same routine build the opposite chain from right to left.
            var sourthHull = HalfConvexHull(sortedPoints);
            sortedPoints.Reverse();
            var northHull = HalfConvexHull(sortedPoints);

            // Each half leaves out its own last point, which is the first point of the other half.
            // Joining them therefore lists every hull corner exactly once, in one winding
            // direction.
            return sourthHull.Concat(northHull);
        }

        /// <summary>
        /// Builds half of the convex hull.
        /// </summary>
        /// <param name="sortedPoints"></param>
        /// <returns></returns>
        /// <remarks>
        /// Implementation of the monotone chain convex hull algorithm,
        /// given here: http://en.wikibooks.org/wiki/Algorithm_Implementation/Geometry/Convex_hull/Monotone_chain
        /// </remarks>
        private static List<PointF> HalfConvexHull(IEnumerable<PointF> sortedPoints)
        {
            var hull = new List<PointF>();
            foreach (var p in sortedPoints)
            {
                // A point is popped while the last turn is not strictly left (cross product <= 0).
                // Collinear and duplicate points are dropped, so the hull has only true corners.
                while (hull.Count >= 2 && Cross2D(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0)
                {
                    hull.RemoveAt(hull.Count - 1);
                }
                hull.Add(p);
            }
            // The final point is the start of the other half and would be repeated. The caller
            // only calls this with at least three points, so the list is never empty here.
            hull.RemoveAt(hull.Count - 1);
            return hull;
        }

        /// <summary>
        /// Calculates the cross-product of three points in 2D.
        /// </summary>
        /// <param name="a">First point</param>
        /// <param name="b">Second point</param>
        /// <param name="q">Third point</param>
        /// <returns>The cross product: d1 - d2 = (b - a) X (q - a)</returns>
        /// <remarks>
        /// If d1 - d2 is positive, then q is inside the region.
        /// If d1 - d2 is negative, then q is outside the region.
        /// If d1 - d2 is zero, then q is on the border.
        /// See also: http://geomalgorithms.com/a12-_hull-3.html
        /// </remarks>
        private static float Cross2D(PointF a, PointF b, PointF q)
        {
            // This is the z of (b - a) x (q - a). For a=(0,0), b=(1,0), q=(0,1) it gives 1, which
            // is positive, so q lies to the left of a->b.
            return (b.X - a.X) * (q.Y - a.Y) - (b.Y - a.Y) * (q.X - a.X);
        }

        /// <summary>
        /// Given a list of points which describe a convex polygon,
        /// this method returns a set of points.
        /// </summary>
        /// <param name="polygon">The polygon to "fill"</param>
        /// <param name="maskSize">The used for the polygon
        /// (in this case a mask size)</param>
        /// <returns>A Mask object filled with points from the mask of maskSize that are in the polygon</returns>
        /// <remarks>
        /// This method operates only with convex polygon with counter-clockwise ordered point set.
        /// Asserting that the polygon is ordered and exceptions are thrown upon invalid polygons
        /// </remarks>
        public virtual Mask MaskFromPolygon(IEnumerable<PointF> polygon, Size maskSize)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException("polygon");
            }

            // Fewer than three points enclose no area, so every cell is cleared instead of
            // throwing.
            if (polygon.Count() < 3)
            {
                return new Mask(maskSize, false);
            }

            // Every consecutive triple, wrapping around, must turn strictly left. Collinear
            // corners are also rejected, because the hull is expected without them.
            if (!IsOrderedConvexPolygon(polygon))
            {
                throw new ArgumentException("Points are not in counter-clockwise order", "polygon");
            }

            // The mask starts fully set. A cell is cleared only when some edge proves the whole
            // cell lies outside.
            var mask = new Mask(maskSize, true);
            for (var y = 0; y < maskSize.Height; y++)
            {
                for (var x = 0; x < maskSize.Width; x++)
                {
                    var p1 = polygon.Last();
                    foreach (var p2 in polygon)
                    {
                        // Cell corners are scaled to 0..1, so the polygon must use the same
                        // normalised coordinates. For width 4, cell x=1 spans X 0.25 to 0.5.
                        var upperLeft = new PointF((float)x / maskSize.Width, (float)y / maskSize.Height);
                        var upperRight = new PointF((float)(x + 1) / maskSize.Width, (float)y / maskSize.Height);
                        var lowerLeft = new PointF((float)x / maskSize.Width, (float)(y + 1) / maskSize.Height);
                        var lowerRight = new PointF((float)(x + 1) / maskSize.Width, (float)(y + 1) / maskSize.Height);
                        // All four corners must lie strictly right of one edge. A cell the edge
                        // only touches or crosses stays set, so the mask errs toward covering.
                        if (Cross2D(p1, p2, upperLeft) < 0 && Cross2D(p1, p2, upperRight) < 0
                            && Cross2D(p1, p2, lowerLeft) < 0 && Cross2D(p1, p2, lowerRight) < 0)
                        {
                            mask.SetCell(new Point(x, y), false);
                            break;
                        }
                        p1 = p2;
                    }
                }
            }
            return mask;
        }

        /// <summary>
        /// Traversal starts from the last point, so the triples that wrap past the end are also
        /// checked.
        /// </summary>
        private static bool IsOrderedConvexPolygon(IEnumerable<PointF> polygon)
        {
            PointF? p1 = null;
            var p2 = polygon.Last();
            foreach (var p3 in polygon)
            {
                if (p1 != null)
                {
                    if (Cross2D(p1.Value, p2, p3) <= 0)
                    {
                        return false;
                    }
                }
                p1 = p2;
                p2 = p3;
            }
            return true;
        }

        /// <summary>
        /// Scales a polygon uniformly around the centroid
        /// </summary>
        /// <param name="polygon">Polygon to scale</param>
        /// <param name="factor">Uniform scale factor</param>
        /// <returns>A scaled polygon</returns>
        /// <remarks>
        /// This method can also be used to (minimally and uniformly) grow the polygon to cover
        /// all points by using a factor > 1 (since the centroid defines the origin).
        /// </remarks>
        public virtual IEnumerable<PointF> ScalePolygon(IEnumerable<PointF> polygon, float factor)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException("polygon");
            }

            // The result is materialised with ToArray so the projection is not re-run each time it
            // is enumerated. A factor above 1 moves every point away from the centroid. With
            // centre (0.5,0.5) and factor 2, the point (1,0.5) becomes (1.5,0.5).
            var center = Centroid(polygon);
            return polygon.Select(
                p => new PointF((p.X - center.X) * factor + center.X, (p.Y - center.Y) * factor + center.Y)).ToArray();
        }

        private static PointF Centroid(IEnumerable<PointF> polygon)
        {
            // An empty polygon gives the origin, so scaling an empty list returns an empty array.
            if (!polygon.Any())
            {
                return PointF.Empty;
            }

            // For convex polygons this algorithm works, but not for concave ones.
            // For concave, see http://en.wikipedia.org/wiki/Centroid#Centroid_of_polygon
            var cx = 0.0F;
            var cy = 0.0F;
            var a = 0.0F;

            var previous = polygon.Last();
            foreach (var point in polygon)
            {
                // These are shoelace sums. For the unit square (0,0),(1,0),(1,1),(0,1) they give
                // a=1, cx=3 and cy=3, so the centroid is (0.5,0.5).
                cx += (previous.X + point.X) * ((previous.X * point.Y) - (point.X * previous.Y));
                cy += (previous.Y + point.Y) * ((previous.X * point.Y) - (point.X * previous.Y));
                a += 0.5F * ((previous.X * point.Y) - (point.X * previous.Y));
                previous = point;
            }

            // For zero-area input (a point, a segment or collinear points), dividing by a would
            // blow up. The bounding-box centre is used instead.
            if (Math.Abs(a) > 0.00001F)
            {
                return new PointF(cx / (6 * a), cy / (6 * a));
            }
            var xmin = polygon.Min(p => p.X);
            var xmax = polygon.Max(p => p.X);
            var ymin = polygon.Min(p => p.Y);
            var ymax = polygon.Max(p => p.Y);
            return new PointF(0.5F * (xmin + xmax), 0.5F * (ymin + ymax));
        }

        /// <summary>
        /// Given a mask this function returns another mask where
        /// each cell from the input mask has been contributed to
        /// it's neighborhood.
        /// </summary>
        /// <param name="mask">The mask (input) to extend.</param>
        /// <param name="horizontal">The number of cells that can be moved in horizontal direction</param>
        /// <param name="vertical">The number of cells that can be moved in vertical direction</param>
        /// <returns>Extended mask</returns>
        public virtual Mask ExtendMask(Mask mask, uint horizontal, uint vertical)
        {
            if (mask == null)
            {
                throw new ArgumentNullException("mask");
            }

            // The output starts empty, so a cell is set only when some set cell lies within the
            // given reach.
            Mask outputMask = new Mask(mask.Size, false);
            for (int row = 0; row < mask.Size.Height; row++)
            {
                for (int col = 0; col < mask.Size.Width; col++)
                {
                    var point = new Point(col, row);
                    if (CheckNeighborhood(mask, point, horizontal, vertical))
                    {
                        outputMask.SetCell(point, true);
                    }
                }
            }
            return outputMask;
        }

        private static bool CheckNeighborhood(Mask mask, Point cell, uint horizontol, uint vertical)
        {
            // int minus uint is computed as long, so cell.Y - vertical can go negative without
            // wrapping. Max then clamps it to 0. For Y=1 and vertical=3 the range is 0..4, bounded
            // by the mask height.
            for (var i = Math.Max(cell.Y - vertical, 0); i <= Math.Min(cell.Y + vertical, mask.Size.Height - 1); i++)
            {
                for (var j = Math.Max(cell.X - horizontol, 0); j <= Math.Min(cell.X + horizontol, mask.Size.Width - 1); j++)
                {
                    // The loop counters are long, which is why the casts to int are needed. Any
                    // single set cell in the window is enough.
                    if (mask.GetCell(new Point((int)j, (int)i)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
