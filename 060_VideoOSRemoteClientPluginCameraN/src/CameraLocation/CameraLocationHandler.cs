/*
 * Holds cameras keyed by id and blocker polylines on a 2D map, and works out where the other
 * cameras lie as seen from one reference camera. GetCenterCamera picks the camera nearest the
 * middle of the bounding box of all camera positions. GetRelativeLocations puts the reference
 * camera at the origin and gives every other camera a bearing, a distance and an offset vector. It
 * then marks a camera as blocked when any blocker segment crosses the straight line to it, can
 * rotate the results by the reference camera's heading, scales offsets into the range -1 to 1, and
 * sorts by distance. Cameras and blockers must be added before either query.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLocation
{
    class Camera
    {
        // Unique Id for camera (Actually GUID)
        public Guid Id { get; set; }

        // X/Y position on the map
        public Point Position { get; set; }

        // Angle on map
        public double Angle { get; set; }
    }

    /// <summary>
    /// An open polyline: segments join consecutive points, and the last point is not joined back to
    /// the first.
    /// </summary>
    class Blocker
    {
        // Points forming the blocker
        public List<Point> Points { get; set; }
    }

    /// <summary>
    /// Filled in by GetRelativeLocations; when rotateToAngle is set, Angle and Position are
    /// replaced with rotated values.
    /// </summary>
    class RelativeLocation
    {
        // Camera
        public Camera Camera { get; set; }

        // Reference camera
        public Camera ReferenceCamera { get; set; }

        // Angle from ReferenceCamera and towards Camera
        public double Angle { get; set; }

        public double RelativeCameraAngle { get; set; }

        // Distance from ReferenceCamera
        public double Distance { get; set; }

        // Normalized distance
        public double DistanceNormalized { get; set; }

        // X/Y position relative to ReferenceCamera
        public Point Position { get; set; }

        // X/Y position relative to ReferenceCamera, normalized
        public Point PositionNormalized { get; set; }

        // Something is blocking, so it is not possible to get a clear image of it
        public bool Blocked { get; set; }
    }

    class CameraLocationHandler
    {
        private Dictionary<Guid, Camera> _cameras = new Dictionary<Guid, Camera>();
        private List<Blocker> _blockers = new List<Blocker>();

        public void AddCamera(Camera camera)
        {
            // Dictionary.Add throws ArgumentException if a camera with the same Id is already
            // stored.
            _cameras.Add(camera.Id, camera);
        }

        public Camera GetCamera(Guid cameraId)
        {
            return _cameras.ContainsKey(cameraId) ? _cameras[cameraId] : null;
        }

        public void AddBlocker(Blocker blocker)
        {
            _blockers.Add(blocker);
        }

        public void RemoveAllCameras()
        {
            _cameras.Clear();
        }

        public void RemoveBlockers()
        {
            _blockers.Clear();
        }

        public Camera GetCenterCamera()
        {
            // The bounding box starts inverted so that the first camera sets it; with no cameras
            // the method returns null.
            double minX = Int32.MaxValue;
            double minY = Int32.MaxValue;
            double maxX = Int32.MinValue;
            double maxY = Int32.MinValue;

            foreach (Camera camera in _cameras.Values)
            {
                minX = Math.Min(minX, camera.Position.X);
                minY = Math.Min(minY, camera.Position.Y);
                maxX = Math.Max(maxX, camera.Position.X);
                maxY = Math.Max(maxY, camera.Position.Y);
            }

            // Cameras at (0,0), (10,0) and (4,8) give a box centre of (5,4); their distances are
            // 6.40, 6.40 and 4.12, so (4,8) wins. Because the comparison is strict, the first
            // camera enumerated wins a tie.
            Point centerPosition = new Point((maxX - minX) / 2 + minX, (maxY - minY) / 2 + minY);

            Camera result = null;

            double distance = Double.MaxValue;
            foreach (Camera camera in _cameras.Values)
            {
                double tempDistance = CalculateDistance(centerPosition.X, centerPosition.Y, camera.Position.X, camera.Position.Y);
                if (tempDistance < distance)
                {
                    distance = tempDistance;
                    result = camera;
                }
            }

            return result;
        }

        /// <summary>
        /// referenceCamera must not be null; it is skipped by Id, so it is left out whether or not
        /// it is stored.
        /// </summary>
        public List<RelativeLocation> GetRelativeLocations(Camera referenceCamera, bool rotateToAngle)
        {
            List<RelativeLocation> result = new List<RelativeLocation>();
            foreach (Camera camera in _cameras.Values)
            {
                if (camera.Id != referenceCamera.Id)
                {
                    // Atan2 takes dx first, so the bearing is measured from the +Y axis toward +X,
                    // in the range -180 to 180: dx 1 and dy 0 gives 90. The % 360 in
                    // CalculateAngle leaves this range unchanged.
                    double angle = CalculateAngle(referenceCamera.Position.X, referenceCamera.Position.Y, camera.Position.X, camera.Position.Y);
                    double distance = CalculateDistance(referenceCamera.Position.X, referenceCamera.Position.Y, camera.Position.X, camera.Position.Y);
                    Point point = CalculatePosition(referenceCamera.Position.X, referenceCamera.Position.Y, camera.Position.X, camera.Position.Y);
                    // Relative heading in 0 to 360 for headings in that range: a camera at 30 with
                    // a reference at 350 gives (30 - 350 + 360) % 360 = 40.
                    double relativeCameraAngle = (camera.Angle - referenceCamera.Angle + 360) % 360;

                    result.Add(new RelativeLocation() { Camera = camera, ReferenceCamera = referenceCamera, Angle = angle, Distance = distance, Position = point, Blocked = false, RelativeCameraAngle = relativeCameraAngle } );
                }
            }

            foreach (RelativeLocation cameraRelativeLocations in result)
            {
                foreach (Blocker blocker in _blockers)
                {
                    // A blocker with fewer than two points has no segments and never blocks
                    // anything.
                    for (int a = 0; a < blocker.Points.Count - 1; a++)
                    {
                        Point blockerRelativePoint1 = CalculatePosition(referenceCamera.Position.X, referenceCamera.Position.Y, blocker.Points[a].X, blocker.Points[a].Y);
                        Point blockerRelativePoint2 = CalculatePosition(referenceCamera.Position.X, referenceCamera.Position.Y, blocker.Points[a+1].X, blocker.Points[a+1].Y);
                        
                        // Tests the line from the camera offset to the origin, where the reference
                        // camera sits, against one blocker segment in the same reference-relative
                        // coordinates. Blocked is overwritten for each segment, so both breaks are
                        // needed to keep the first true result.
                        cameraRelativeLocations.Blocked = DoesLinesIntersect(cameraRelativeLocations.Position, new Point(0,0), blockerRelativePoint1, blockerRelativePoint2);
                        if (cameraRelativeLocations.Blocked)
                        {
                            break;
                        }
                    }
                    if (cameraRelativeLocations.Blocked)
                    {
                        break;
                    }
                }
            }

            if (rotateToAngle)
            {
                foreach (RelativeLocation cameraRelativeLocation in result)
                {
                    // Blocking has already been tested on the unrotated offsets; only Angle and
                    // Position change here, and Distance stays the same.
                    cameraRelativeLocation.Angle += referenceCamera.Angle;
                    cameraRelativeLocation.Position = CalculatePosition(cameraRelativeLocation.Angle, cameraRelativeLocation.Distance);
                }
            }

            // Get the max distance in the result list
            double maxValue = 0;
            foreach (RelativeLocation cameraRelativeLocation in result)
            {
                // The largest absolute X or Y sets the scale: offsets (3,-4) and (1,2) give 4, so
                // they become (0.75,-1) and (0.25,0.5), with normalized distances 1.25 and about
                // 0.56. If every offset is zero, maxValue stays 0 and the divisions give NaN.
                maxValue = Math.Max(maxValue, Math.Abs(cameraRelativeLocation.Position.X));
                maxValue = Math.Max(maxValue, Math.Abs(cameraRelativeLocation.Position.Y));
            }

            // Divide all camera distances with the max value
            foreach (RelativeLocation cameraRelativeLocation in result)
            {
                cameraRelativeLocation.PositionNormalized = new Point(cameraRelativeLocation.Position.X / maxValue, cameraRelativeLocation.Position.Y / maxValue);
                cameraRelativeLocation.DistanceNormalized = CalculateDistance(0, 0, cameraRelativeLocation.PositionNormalized.X, cameraRelativeLocation.PositionNormalized.Y);
            }

            // The sort uses the raw Distance, ascending. List.Sort is unstable, so cameras at
            // equal distances come out in no fixed order.
            result.Sort((RelativeLocation a, RelativeLocation b) =>
                {
                    return a.Distance.CompareTo(b.Distance);
                }
            );

            return result;
        }

        /// <summary>
        /// Converts polar to offset using the same convention as CalculateAngle: the result reduces
        /// to (d·sin angle, d·cos angle), so angle 90 with distance 5 gives (5,0). For negative
        /// angles % keeps the sign, which the trig calls accept.
        /// </summary>
        private Point CalculatePosition(double angle, double distance)
        {
            angle += 90;
            angle = angle % 360;                // 0-359
            double rad = angle / 180 * Math.PI; // Convert to radians

            Point result = new Point(-distance * Math.Cos(rad), distance * Math.Sin(rad));

            return result;
        }

        private Point CalculatePosition(double aX, double aY, double bX, double bY)
        {
            return new Point(bX - aX, bY - aY);
        }

        private double CalculateDistance(double aX, double aY, double bX, double bY)
        {
            double distance = Math.Sqrt(Math.Pow(Math.Abs(aX - (bX)), 2) + Math.Pow(Math.Abs(aY - (bY)), 2));
            return distance;
        }

        private double CalculateAngle(double aX, double aY, double bX, double bY)
        {
            double angle = Math.Atan2(bX - aX, bY - aY);
            angle = angle * 180 / Math.PI;
            angle = angle % 360;

            return angle;
        }

        /// <summary>
        /// Calculate if 2 lines intersect
        /// </summary>
        private bool DoesLinesIntersect(Point start1, Point end1, Point start2, Point end2)
        {
            // Parametric segment test: a zero divisor means the lines are parallel or collinear
            // and returns false even if they overlap. Segments (0,0)-(2,2) and (0,2)-(2,0) give
            // divisor -8 and ua = ub = 0.5, so they intersect. The bounds are inclusive, so
            // touching an endpoint counts.
            double divisor = ((end1.X - start1.X) * (end2.Y - start2.Y) - (end1.Y - start1.Y) * (end2.X - start2.X));
            if (divisor == 0)
                return false;

            double ua = (((start1.Y - start2.Y) * (end2.X - start2.X)) - ((start1.X - start2.X) * (end2.Y - start2.Y))) / divisor;
            double ub = ((((start1.Y - start2.Y) * (end1.X - start1.X)) - ((start1.X - start2.X) * (end1.Y - start1.Y)))) / divisor;

            if ((ua < 0 || ua > 1) || (ub < 0 || ub > 1))
                return false;

            return true;
        }
        
    }
}
