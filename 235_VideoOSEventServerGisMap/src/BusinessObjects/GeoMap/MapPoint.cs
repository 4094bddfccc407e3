using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using Position2D = VideoOS.GisMapSharedData.DataContracts.Position2D;

namespace VideoOS.EventServer.GisMap.BusinessObjects.GeoMap
{
    /// <summary>
    /// Represents a point on map viewer.
    /// </summary>
    [Datagram(typeof(Position))]
    [DebuggerDisplay("(long, lat, alt): {Longitude}, {Latitude}, {Altitude}")]
    public struct MapPoint
    {
        public override int GetHashCode()
        {
            // Multiply-and-xor combine over the three coordinates; it matches == because both
            // compare all three doubles.
            return (Longitude.GetHashCode() * 397 ^ Latitude.GetHashCode()) * 397 ^ Altitude.GetHashCode();
        }

        /// <summary>
        /// Checks if two points are equal.
        /// </summary>
        public static bool operator ==(MapPoint left, MapPoint right)
        {
            // Exact double comparison: points differing in the last bit are unequal, and
            // double.Equals treats NaN as equal to NaN.
            return left.Longitude.Equals(right.Longitude)
                   && left.Latitude.Equals(right.Latitude)
                   && left.Altitude.Equals(right.Altitude);
        }
        
        /// <summary>
        /// Checks if two points are not equal.
        /// </summary>
        public static bool operator !=(MapPoint left, MapPoint right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Creates an instance of <see cref="MapPoint"/>
        /// using given arguments.
        /// </summary>
        /// <param name="longitude">longitude</param>
        /// <param name="latitude">latitude</param>
        /// <param name="altitude">altitude</param>
        public MapPoint(double longitude, double latitude, double altitude)
        {
            Longitude = longitude;
            Latitude = latitude;
            Altitude = altitude;
        }

        /// <summary>
        /// Creates an instance of <see cref="MapPoint"/>
        /// by using given <see cref="Point"/>
        /// </summary>
        /// <param name="point">source point</param>
        public MapPoint(Point point)
        {
            // X becomes longitude and Y latitude; altitude is set to zero.
            Longitude = point.X;
            Latitude = point.Y;
            Altitude = 0;
        }

        /// <summary>
        /// Creates an instance of <see cref="MapPoint"/> from the given source.
        /// </summary>
        /// <param name="source">Source point.</param>
        /// <returns>An instance of <see cref="MapPoint"/>.</returns>
        public static implicit operator MapPoint(VideoOS.GisMapSharedData.DataContracts.Position source)
        {
            // A null position becomes the default point (0, 0, 0), which cannot be told apart from
            // a real point at the origin.
            return source is null 
                ? default 
                : new MapPoint(source.X, source.Y, source.Z);
        }

        /// <summary>
        /// Creates an instance of the data contract position from the given source.
        /// </summary>
        /// <param name="source">Source point.</param>
        /// <returns>An instance of the data contract position.</returns>
        public static implicit operator VideoOS.GisMapSharedData.DataContracts.Position(MapPoint source)
        {
            return new VideoOS.GisMapSharedData.DataContracts.Position
            {
                X = source.Longitude,
                Y = source.Latitude,
                Z = source.Altitude
            };
        }

        /// <summary>
        /// Creates an instance of <see cref="MapPoint"/> from the given position.
        /// </summary>
        /// <param name="position">Source point.</param>
        /// <returns>An instance of <see cref="MapPoint"/>.</returns>
        public static implicit operator MapPoint(Position position)
        {
            // Same null handling as the other Position conversion: null gives the default all-zero
            // point.
            return position == null
                ? default
                : new MapPoint(position.X, position.Y, position.Z);
        }

        /// <summary>
        /// Creates an explicit instance of <see cref="Position"/> from the given point.
        /// </summary>
        /// <param name="point">Source point.</param>
        /// <returns>An instance of <see cref="Position"/>.</returns>
        public static explicit operator Position(MapPoint point)
        {
            return new Position
            {
                X = point.Longitude,
                Y = point.Latitude,
                Z = point.Altitude
            };
        }

        /// <summary>
        /// Creates a <see cref="Point"/> from this structure.
        /// </summary>
        /// <returns>An instance of <see cref="Point"/>.</returns>
        public Point ToPoint()
        {
            // Altitude is dropped; X is longitude and Y is latitude.
            return new Point(Longitude, Latitude);
        }

        /// <summary>
        /// Returns representative string.
        /// </summary>
        public override string ToString()
        {
            return FormattableString.Invariant($"(long, lat, alt): {Longitude}, {Latitude}, {Altitude}");
        }

        /// <summary>
        /// Longitude
        /// </summary>
        [Datafield]
        public double Longitude { get; set; }

        /// <summary>
        /// Latitude.
        /// </summary>
        [Datafield]
        public double Latitude { get; set; }

        /// <summary>
        /// Altitude.
        /// </summary>
        [Datafield]
        public double Altitude { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is MapPoint point && this == point;
        }
    }
}
