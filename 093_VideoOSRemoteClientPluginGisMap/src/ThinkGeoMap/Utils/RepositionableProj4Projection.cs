/*
 * Adds a pivot-based rotate-and-scale step and a shift to a Proj4 projection, so projected map
 * coordinates can be repositioned. Going out, the base projection runs first, then each vertex is
 * shifted by OffSet and then placed around PivotPoint by Scale and Rotation. Coming in, those two
 * steps run in reverse order with inverse values before the base conversion. When OpenCore finds
 * no projection strings, both base conversions pass coordinates through unchanged.
 */
using System.Windows;
using ThinkGeo.MapSuite.Shapes;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    /// <summary>
    /// Proj4 Projection 
    /// </summary>
    public class RepositionableProj4Projection : Proj4Projection
    {
        /// <summary>
        /// Has no proj libraries.
        /// </summary>
        public bool IsManualProjection { get; private set; }

        /// <summary>
        /// Pivot
        /// </summary>
        public PointShape PivotPoint { get; set; }

        /// <summary>
        /// Offset
        /// </summary>
        public PointShape OffSet { get; set; } = new PointShape(0, 0);

        public double Rotation { get; set; } = 0;

        public double Scale { get; set; } = 1;

        public bool HasOffset => OffSet.X != 0 || OffSet.Y != 0;
        /// <summary>
        /// A set PivotPoint alone turns on the pivot step, even with Rotation 0 and Scale 1.
        /// </summary>
        public bool HasTransform => Rotation != 0 || Scale != 1 || PivotPoint != null;

        protected override Vertex[] ConvertToExternalProjectionCore(double[] x, double[] y)
        {
            var v = ConvertToExternalBase(x, y);
            // With no shift and no pivot step, the base result is returned as is, skipping the
            // per-vertex loop.
            if (!HasOffset && !HasTransform)
            {
                return v;
            }

            // The shift comes before the pivot step, so the pivot is measured against
            // already-shifted coordinates; the inbound method undoes these in the opposite order.
            for (var i = 0; i < v.Length; i++)
            {
                if (HasOffset)
                {
                    v[i].X += OffSet.X;
                    v[i].Y += OffSet.Y;
                }

                if (HasTransform)
                {
                    // The distance from the pivot is multiplied by Scale; for example, a point 3
                    // units from the pivot with Scale 2 is placed 6 units away, at its angle minus
                    // Rotation.
                    var dist = (new Point(v[i].X, v[i].Y) - PivotPoint.ToPoint()).Length * Scale;
                    var degrees = MathHelper.AngleOfLineThroughTwoPointsDegrees(new Point(v[i].X, v[i].Y),
                        PivotPoint.ToPoint());

                    var p = MathHelper.PointOnCirclePerimeterDegrees(dist,
                        PivotPoint.ToPoint(), degrees - Rotation);
                    v[i].X = p.X;
                    v[i].Y = p.Y;
                }
            }

            return v;
        }

        /// <summary>
        /// The x and y arrays are changed in place before being handed to the base conversion.
        /// </summary>
        protected override Vertex[] ConvertToInternalProjectionCore(double[] x, double[] y)
        {
            //invert transpriosns
            for (var i = 0; i < x.Length; i++)
            {
                if (HasTransform)
                {
                    // This mirrors the outbound step: dividing by Scale and adding Rotation, so
                    // the 6-unit point with Scale 2 returns to 3 units.
                    var dist = (new Point(x[i], y[i]) - PivotPoint.ToPoint()).Length / Scale;
                    var degrees =
                        MathHelper.AngleOfLineThroughTwoPointsDegrees(new Point(x[i], y[i]), PivotPoint.ToPoint());

                    var p = MathHelper.PointOnCirclePerimeterDegrees(dist,
                        PivotPoint.ToPoint(), degrees + Rotation);
                    x[i] = p.X;
                    y[i] = p.Y;
                }

                if (HasOffset)
                {
                    x[i] -= OffSet.X;
                    y[i] -= OffSet.Y;
                }
            }

            return ConvertToInternalBase(x, y);
        }

        protected override bool CanReproject => true;

        private Vertex[] ConvertToExternalBase(double[] x, double[] y)
        {
            // In manual mode coordinates pass through one-to-one into new vertices.
            if (IsManualProjection)
            {
                var vertexes = new Vertex[x.Length];

                for (var i = 0; i < x.Length; i++)
                {
                    vertexes[i] = new Vertex(x[i], y[i]);
                }

                return vertexes;
            }

            return base.ConvertToExternalProjectionCore(x, y);
        }

        private Vertex[] ConvertToInternalBase(double[] x, double[] y)
        {
            if (IsManualProjection)
            {
                var vertexes = new Vertex[x.Length];

                for (var i = 0; i < x.Length; i++)
                {
                    vertexes[i] = new Vertex(x[i], y[i]);
                }

                return vertexes;
            }

            return base.ConvertToInternalProjectionCore(x, y);
        }

        protected override void OpenCore()
        {
            // If either projection string is null or empty, the base is not opened; manual mode is
            // set and IsOpen is set directly.
            if (!string.IsNullOrEmpty(InternalProjectionParametersString) &&
                !string.IsNullOrEmpty(ExternalProjectionParametersString))
            {
                base.OpenCore();
            }
            else
            {
                IsManualProjection = true;
                IsOpen = true;
            }
        }
    }
}
