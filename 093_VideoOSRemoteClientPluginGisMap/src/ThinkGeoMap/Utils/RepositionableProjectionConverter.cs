/*
 * Extends the ThinkGeo projection converter with a manual offset, a rotation and a scale about a
 * pivot point, applied on top of the normal projection. Converting to the external projection
 * projects first, then adds the offset, then rotates and scales. Converting back undoes these
 * steps in the reverse order. When either projection string is blank, the converter counts as
 * manual: it skips the base projection and its open and close steps.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ThinkGeo.Core;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    public class RepositionableProjectionConverter : ProjectionConverter
    {
        public PointShape PivotPoint { get; set; }

        public double Rotation { get; set; }

        public PointShape OffSet { get; set; } = new PointShape(0.0, 0.0);

        public double Scale { get; set; } = 1;

        public bool HasOffset => !(OffSet.X == 0 && OffSet.Y == 0);

        /// <summary>
        /// A set PivotPoint alone turns the transform on, even with rotation 0 and scale 1.
        /// </summary>
        public bool HasTransform => !(Rotation == 0 && Scale == 1 && PivotPoint == null);

        private bool? _isManualProjection;
        public bool IsManualProjection
        {
            get
            {
                if (_isManualProjection != null)
                {
                    return (bool) _isManualProjection;
                }

                // The result is cached on first read, so projections assigned after that do not
                // change it.
                _isManualProjection = string.IsNullOrWhiteSpace(InternalProjection.ProjString) ||
                                      string.IsNullOrWhiteSpace(ExternalProjection.ProjString);
                return (bool) _isManualProjection;
            }
        }

        protected override Collection<Vertex> ConvertToExternalProjectionCore(IEnumerable<Vertex> verticies)
        {
            // The input is copied into a new collection, so each vertex can be replaced by index.
            Collection<Vertex> result = new Collection<Vertex>(verticies.ToList());

            if (!IsManualProjection)
            {
                result = base.ConvertToExternalProjectionCore(result);
            }

            if (HasOffset || HasTransform)
            {
                for (var index = 0; index < result.Count; index++)
                {
                    if (HasOffset)
                    {
                        // Example: the offset (5,5) moves the vertex (1,2) to (6,7); this happens
                        // before rotation, so the pivot acts on the shifted point.
                        result[index] = new Vertex(result[index].X + OffSet.X, result[index].Y + OffSet.Y);
                    }

                    if (HasTransform)
                    {
                        var center = new Point(result[index].X, result[index].Y);
                        // Scaling multiplies the distance from the pivot: with the pivot at (0,0)
                        // and the point at (10,0), scale 2 gives a distance of 20.
                        var distance = (center - PivotPoint.ToPoint()).Length * Scale;
                        var angle = center.AngleOfLineThroughTwoPointsDegrees(PivotPoint.ToPoint());
                        // The point is placed again at the new distance and at the original angle
                        // minus Rotation, which turns it about the pivot.
                        var point = distance.PointOnCirclePerimeterDegrees(PivotPoint.ToPoint(), angle - Rotation);
                        result[index] = new Vertex(point.X, point.Y);
                    }
                }
            }

            return result;
        }

        protected override Collection<Vertex> ConvertToInternalProjectionCore(IEnumerable<Vertex> verticies)
        {
            Collection<Vertex> result = new Collection<Vertex>(verticies.ToList());

            if (HasTransform || HasOffset)
            {
                for (var index = 0; index < result.Count; index++)
                {
                    if (HasTransform)
                    {
                        var center = new Point(result[index].X, result[index].Y);
                        // The inverse divides by Scale and adds Rotation, which mirrors the
                        // external step.
                        var distance = (center - PivotPoint.ToPoint()).Length / Scale;
                        var angle = center.AngleOfLineThroughTwoPointsDegrees(PivotPoint.ToPoint());
                        var point = distance.PointOnCirclePerimeterDegrees(PivotPoint.ToPoint(), angle + Rotation);
                        result[index] = new Vertex(point.X, point.Y);
                    }

                    if (HasOffset)
                    {
                        // The offset is removed after the rotation is undone, the reverse of the
                        // external order.
                        result[index] = new Vertex(result[index].X - OffSet.X, result[index].Y - OffSet.Y);
                    }
                }
            }

            // The base unprojection runs last, on the coordinates once the manual transform is
            // removed.
            if (!IsManualProjection)
            {
                return base.ConvertToInternalProjectionCore(result);
            }

            return result;
        }

        protected override void OpenCore()
        {
            // A manual converter has no projections for the base class to open, so it only sets
            // the open flag.
            if (IsManualProjection)
            {
                IsOpen = true;
                return;
            }

            base.OpenCore();
        }

        protected override void CloseCore()
        {
            if (IsManualProjection)
            {
                IsOpen = false;
                return;
            }

            base.CloseCore();
        }
    }
}
