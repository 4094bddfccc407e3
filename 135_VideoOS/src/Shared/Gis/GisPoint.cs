/*
 * Holds a longitude, latitude and altitude point that converts to and from well-known text through
 * SQL Server geography parsing. Points are made from three coordinates or by parsing text, are
 * compared and hashed on those three coordinates, and can be turned back into text or a WPF point.
 */
namespace VideoOS.Shared.Gis
{
    using System;
    using System.Data.SqlTypes;
    using System.Diagnostics;
    using System.Globalization;
    using Microsoft.SqlServer.Types;

    [DebuggerDisplay("long: {Longitude} lat:{Latitude} alt:{Altitude}")]
    public struct GisPoint
    {
        public const string Empty = "POINT EMPTY";

        /// <summary>
        /// Parsed from the Empty text, so IsPointEmpty is true and all three coordinates are 0.
        /// </summary>
        public static GisPoint EmptyPoint = new GisPoint("POINT EMPTY");

        [DebuggerStepThrough]
        public GisPoint(double longitude, double latitude, double altitude)
        {
            IsPointEmpty = false;
            Longitude = longitude;
            Latitude = latitude;
            Altitude = altitude;
        }

        public GisPoint(string wktPoint)
        {
            // Null or whitespace text is read as an empty point rather than passed to the parser.
            if (string.IsNullOrWhiteSpace(wktPoint))
                wktPoint = Empty;
            SqlGeography point =
                SqlGeography.STPointFromText(new SqlChars(wktPoint.ToCharArray()), 4326);
            IsPointEmpty = point.STIsEmpty().Value;
            // Empty points have null coordinates, which become 0; text with only two coordinates
            // leaves Z null, so altitude becomes 0.
            Longitude = point.Long.IsNull ? 0 : point.Long.Value;
            Latitude = point.Lat.IsNull ? 0 : point.Lat.Value;
            Altitude = point.Z.IsNull ? 0 : point.Z.Value;
        }

        public System.Windows.Point ToPoint()
        {
            // Longitude becomes X and latitude becomes Y; altitude is dropped.
            return new System.Windows.Point(Longitude, Latitude);
        }

        public override string ToString()
        {
            if (IsPointEmpty)
            {
                return Empty;
            }
            // Invariant culture keeps '.' as the decimal separator, so the text parses back
            // through the string constructor; for example (12.5, 55.7, 0) gives POINT (12.5 55.7
            // 0).
            return string.Format(CultureInfo.InvariantCulture, "POINT ({0} {1} {2})", Longitude, Latitude, Altitude);
        }

        public double Longitude { get; private set; }

        public double Latitude { get; private set; }

        public double Altitude { get; private set; }

        public bool IsPointEmpty { get; private set; }

        public override bool Equals(object obj)
        {
            return obj is GisPoint && this == (GisPoint)obj;
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiply-and-xor mixing wrap on overflow instead of throwing;
            // points equal under == hash alike because both use the same three values.
            unchecked
            {
                var hashCode = Longitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Latitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Altitude.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(GisPoint left, GisPoint right)
        {
            // Double.Equals treats NaN as equal to NaN, unlike ==; IsPointEmpty is not compared,
            // so an empty point equals a point built at (0, 0, 0).
            return left.Longitude.Equals(right.Longitude) && left.Latitude.Equals(right.Latitude)
                   && left.Altitude.Equals(right.Altitude);
        }

        public static bool operator !=(GisPoint left, GisPoint right)
        {
            return !(left == right);
        }
    }
}
