/*
 * Turns a circular arc between two vertices into a polyline of 21 vertices. The bulge entry point
 * finds the center with GetCenter and the polar angle of each endpoint with
 * GetStartAngleInRadians. The five-argument overload takes a known center and uses the caller's
 * angles only to choose the sweep. Both paths end in the six-argument overload, which fixes the
 * signed sweep, gets the radius from chord and sweep, and samples the arc at equal angular steps.
 * All angles are radians.
 */
using System;
using System.Collections.ObjectModel;
using ThinkGeo.MapSuite.Shapes;

namespace CadDumper
{
    class ArcToLineSegmentsHelper
    {
        /// <summary>
        /// Number of equal angular steps per arc; the loop runs from 0 to this value inclusive, so
        /// each arc yields 21 vertices.
        /// </summary>
        private static int arcIntoLineSegmentCount = 20;

        /// <summary>
        /// Always passes smallChord true, so the sweep is folded to at most π. Example: p1 (0,0),
        /// p2 (2,0), bulge 1 give center (1,0) and angles π and 0, a sweep of -π with radius 1, and
        /// vertex 10 lands at (1,1).
        /// </summary>
        public static Collection<Vertex> ArcToLineSegments(Vertex p1, Vertex p2, double bugle)
        {
            Vertex center = GetCenter(p1, p2, bugle);
            double startAngle = GetStartAngleInRadians(p1, center);
            double endAngle = GetStartAngleInRadians(p2, center);
            return ArcToLineSegments(p1, p2, startAngle, endAngle, center, true);
        }

        /// <summary>
        /// The passed angles only pick the sweep rule, while the geometry uses angles recomputed
        /// from the points. A difference in (0, π] or at most -π keeps the short sweep; anything
        /// else asks for the long one, e.g. 0 to 3π/2.
        /// </summary>
        public static Collection<Vertex> ArcToLineSegments(Vertex start, Vertex end, double startAngle, double endAngle, Vertex center)
        {
            // Returns no vertices when start, end and center share one vertical or horizontal line
            // and both points lie on the same side of the center.
            if ((start.X == end.X && start.X == center.X && ((center.Y < start.Y && center.Y < end.Y) || (center.Y > start.Y && center.Y > end.Y)))
                || (start.Y == end.Y && start.Y == center.Y && ((center.X < start.X && center.X < end.X) || (center.X > start.X && center.X > end.X))))
            {
                return new Collection<Vertex>();
            }

            double start1 = GetStartAngleInRadians(start, center);
            double end1 = GetStartAngleInRadians(end, center);

            if (endAngle - startAngle > Math.PI || (endAngle - startAngle < 0 && endAngle - startAngle > -Math.PI))
            {
                return ArcToLineSegments(start, end, start1, end1, center, false);
            }
            else
            {
                return ArcToLineSegments(start, end, start1, end1, center, true);
            }      
        }

        public static Collection<Vertex> ArcToLineSegments(Vertex start, Vertex end, double startAngle, double endAngle, Vertex center, bool smallChord)
        {
            double arcAngle = endAngle - startAngle;
           
            // With smallChord, a difference beyond π becomes its complement with the opposite
            // sign, e.g. 5.9 becomes about -0.383. Otherwise a difference under π becomes 2π minus
            // its magnitude, e.g. -0.5 becomes about 5.78, so the long sweep always runs
            // counterclockwise.
            if (smallChord)
            {
                if (Math.Abs(arcAngle) > Math.PI)
                {
                    arcAngle = arcAngle > 0 ?
                        -(2 * Math.PI - Math.Abs(arcAngle))
                        : 2 * Math.PI - Math.Abs(arcAngle);
                }
            }
            else
            {
                if (Math.Abs(arcAngle) < Math.PI)
                {
                    arcAngle = 2 * Math.PI - Math.Abs(arcAngle);
                }
            }

            double radius = CaculateRadius(CaculateDistanceBetweenTwoPoints(start, end), arcAngle);
            Collection<Vertex> lineSegments = new Collection<Vertex>();
            // Vertex i sits at startAngle plus i times the step, so vertex 0 points to the start
            // and vertex 20 to the end.
            double newArcAngle = arcAngle / arcIntoLineSegmentCount;
            for (int i = 0; i <= arcIntoLineSegmentCount; i++)
            {
                double _x = center.X + radius * Math.Cos(newArcAngle * i + startAngle);
                double _y = center.Y + radius * Math.Sin(newArcAngle * i + startAngle);
                lineSegments.Add(new Vertex(_x, _y));
            }
            return lineSegments;
        }

        public static float RadiusToDegree(double angleInRadius)
        {
            return Convert.ToSingle(angleInRadius / Math.PI * 180);
        }

        private static double CaculateDistanceBetweenTwoPoints(Vertex p1, Vertex p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        /// <summary>
        /// Bulge is the tangent of a quarter of the included angle; bulge 1 gives π, a half circle,
        /// and a negative bulge gives a negative angle.
        /// </summary>
        private static double ConvertToAngleInRadians(double bulge)
        {
            return 4 * Math.Atan(bulge);
        }

        /// <summary>
        /// Chord = 2r·sin(θ/2) solved for r, made positive by Abs; chord 2 with θ = π gives 1.
        /// </summary>
        private static double CaculateRadius(double chord, double angle)
        {
            return Math.Abs(chord / (2 * Math.Sin(angle / 2)));
        }

        private static Vertex GetCenter(Vertex p1, Vertex p2, double bulge)
        {
            double chord = CaculateDistanceBetweenTwoPoints(p1, p2);
            double angle = ConvertToAngleInRadians(bulge);
            double radiusPow = Math.Pow(CaculateRadius(chord, angle), 2);
            double distanceToCenter = Math.Sqrt(radiusPow - ((chord / 2) * (chord / 2)));
            double pMiddleX = (p1.X + p2.X) / 2.0;
            double pMiddleY = (p1.Y + p2.Y) / 2.0;
            double centerY, centerX;
            Vertex center;
            
            int describle =1;

            // The center's side of the chord depends on bulge sign and chord direction, and
            // describle (±1) flips the offset; equal coordinates fall into the earlier branch.
            if (p1.X <= p2.X && p1.Y >= p2.Y)
            {
                describle = bulge < 0 ? 1 : -1;
            }
            else if (p1.X >= p2.X && p1.Y>= p2.Y)
            {
                describle = bulge < 0 ? 1 : -1;
            }
            else if (p1.X >= p2.X && p1.Y <= p2.Y)
            {
                describle =  bulge < 0 ? -1 : 1;
            }
            else if (p1.X <= p2.X && p1.Y <= p2.Y)
            {
                describle = bulge < 0 ? -1 : 1;
            }
            if (p1.X == p2.X)
            {
                center = new Vertex(p1.X - describle * distanceToCenter, (p1.Y + p2.Y) / 2);
            }
            else if (p1.Y == p2.Y)
            {
                center = new Vertex((p1.X + p2.X) / 2, p1.Y - describle * distanceToCenter);
            }
            else
            {
                // k2 is the perpendicular slope and AXS the x-offset that gives (AXS, k2·AXS)
                // length distanceToCenter; vertical and horizontal chords are handled apart
                // because their slopes are infinite or zero.
                double k1 = (p1.Y - p2.Y) / (p1.X - p2.X);
                double k2 = -1 / k1;
                double AXS = distanceToCenter / Math.Sqrt(k2 * k2 + 1);
                AXS *= describle;
                centerY = pMiddleY - k2 * AXS;
                centerX = pMiddleX - AXS;
                center = new Vertex(centerX, centerY);
            }
            return center;
        }

        /// <summary>
        /// Returns the angle of p1 around center in [0, 2π), snapping offsets under 1E-9 to axis
        /// angles; a point equal to the center gives 3π/2. Otherwise atan is shifted by π on the
        /// left and by 2π below right, e.g. offset (-1, 1) gives 3π/4.
        /// </summary>
        private static double GetStartAngleInRadians(Vertex p1, Vertex center)
        {
            double startAngle = 0;
            if (Math.Abs(p1.X - center.X) < 1E-9)
            {
                if (p1.Y > center.Y)
                {
                    startAngle = Math.PI / 2;
                }
                else
                {
                    startAngle = 3 * Math.PI / 2;
                }
            }
            else if (Math.Abs(p1.Y - center.Y) < 1E-9)
            {
                if (p1.X > center.X)
                {
                    startAngle = 0;
                }
                else
                {
                    startAngle = Math.PI;
                }
            }
            else
            {
                startAngle = Math.Atan((p1.Y - center.Y) / (p1.X - center.X));

                if (!(p1.X > center.X && p1.Y > center.Y))
                {
                    if (p1.X < center.X && p1.Y > center.Y)
                    {
                        startAngle = Math.PI + startAngle;
                    }
                    else if (p1.X < center.X && p1.Y < center.Y)
                    {
                        startAngle = Math.PI + startAngle;
                    }
                    else if (p1.X > center.X && p1.Y < center.Y)
                    {
                        startAngle = 2 * Math.PI + startAngle;
                    }
                }
            }
            return startAngle;
        }
    }
}
