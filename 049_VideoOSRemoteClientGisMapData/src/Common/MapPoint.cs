using System;
using System.Diagnostics;
using System.Windows;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.Shared.Gis;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Position-structure that should be used when communication to GIS Map Server. This has three degrees (long, lat and alt)
    /// </summary>
    [Datagram(typeof(Position))]
    [DebuggerDisplay("(long, lat, alt): {Longitude}, {Latitude}, {Altitude}")]
    public struct MapPoint
    {
        static readonly DataProperty[] _emptyDataProperty = new DataProperty[0];

        /// <summary>
        /// Empty MapPoint
        /// </summary>
        public static MapPoint EmptyMapPoint = new MapPoint {_isPointEmpty = true,};

        [Datafield] public double Longitude;

        [Datafield] public double Latitude;
        [Datafield] public double Altitude;

        /// <summary>
        /// Part of ==, but not of GetHashCode. Turns into GisPoint.EmptyPoint on conversion, and is
        /// lost on conversion to Position.
        /// </summary>
        private bool _isPointEmpty;

        public DataProperty[] UnknownData;

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // UnknownData and the empty flag are left out. Points equal under == still hash alike,
            // because they share their coordinates.
            var hashCode = Longitude.GetHashCode();
            hashCode = (hashCode * 397) ^ Latitude.GetHashCode();
            hashCode = (hashCode * 397) ^ Altitude.GetHashCode();
            return hashCode;
        }

        /// <inheritdoc />
        public static bool operator ==(MapPoint left, MapPoint right)
        {
            // double.Equals treats NaN as equal to NaN, so a NaN point equals itself. UnknownData
            // is ignored.
            return (left.Longitude.Equals(right.Longitude) && left.Latitude.Equals(right.Latitude) &&
                    left.Altitude.Equals(right.Altitude) && left._isPointEmpty == right._isPointEmpty);
        }

        /// <inheritdoc />
        public static bool operator !=(MapPoint left, MapPoint right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Construct an instance based on geographical coordinates
        /// </summary>
        /// <param name="longitude">Longitude in degrees</param>
        /// <param name="latitude">Latitude in degrees</param>
        /// <param name="altitude">Altitude</param>
        public MapPoint(double longitude, double latitude, double altitude = 0)
        {
            Longitude = longitude;
            Latitude = latitude;
            Altitude = altitude;
            // Points made with default(MapPoint) have null UnknownData. The constructors set a
            // shared empty array instead.
            UnknownData = _emptyDataProperty;
            _isPointEmpty = false;
        }

        /// <summary>
        /// Construct an instance based on supplied Point
        /// </summary>
        public MapPoint(Point latLongPoint)
        {
            // X is taken as longitude and Y as latitude.
            Longitude = latLongPoint.X;
            Latitude = latLongPoint.Y;
            Altitude = 0;
            UnknownData = _emptyDataProperty;
            _isPointEmpty = false;
        }

        /// <summary>
        /// Construct an instance based on supplied Position
        /// </summary>
        public static implicit operator MapPoint(Position src)
        {
            // The result is never flagged empty. EmptyMapPoint sent out as a Position therefore
            // comes back as a plain (0,0,0).
            return new MapPoint(src.X, src.Y, src.Z) {UnknownData = src.UnknownData,};
        }

        /// <summary>
        /// Construct an instance based on supplied GisPoint
        /// </summary>
        public static implicit operator MapPoint(GisPoint src)
        {
            // The empty flag is carried over, but no unknown data is.
            return new MapPoint(src.Longitude, src.Latitude, src.Altitude)
                {UnknownData = _emptyDataProperty, _isPointEmpty = src.IsPointEmpty,};
        }

        /// <summary>
        /// Construct an instance based on supplied MapPoint
        /// </summary>
        public static implicit operator GisPoint(MapPoint src)
        {
            // Any point flagged empty becomes GisPoint.EmptyPoint, whatever its coordinates.
            if (src._isPointEmpty)
                return GisPoint.EmptyPoint;

            return new GisPoint(src.Longitude, src.Latitude, src.Altitude);
        }

        /// <summary>
        /// Construct an instance based on supplied MapPoint
        /// </summary>
        public static explicit operator Position(MapPoint src)
        {
            return new Position {X = src.Longitude, Y = src.Latitude, Z = src.Altitude, UnknownData = src.UnknownData,};
        }

        /// <summary>
        /// Convert the position into a Point. The altitude is omitted.
        /// </summary>
        public Point ToPoint()
        {
            return new Point(Longitude, Latitude);
        }

        /// <summary>
        /// Convert the position into a <see cref="MapPoint2D"/>. The altitude is omitted.
        /// </summary>
        public MapPoint2D ToMapPoint2D()
        {
            return new MapPoint2D(Longitude, Latitude);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Invariant culture keeps '.' as the decimal mark, for example "(long, lat, alt):
            // 12.5, 55.7, 0".
            return FormattableString.Invariant($"(long, lat, alt): {Longitude}, {Latitude}, {Altitude}");
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is MapPoint == false)
                return false;

            return this == (MapPoint) obj;
        }
    }
}
