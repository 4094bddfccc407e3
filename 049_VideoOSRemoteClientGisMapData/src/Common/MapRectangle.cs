using System.Diagnostics;
using System.Globalization;
using System.Windows;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Rectangle-structure that should be used when communication to GIS Map Server.
    /// </summary>
    [Datagram(typeof(Rectangle))]
    [DebuggerDisplay("up-left: {UpperLeft.ToString()} lw-right: {LowerRight.ToString()}")]
    public struct MapRectangle
    {
        private static readonly DataProperty[] _emptyDataProperty = new DataProperty[0];

        /// <summary>
        /// Empty rectangle.
        /// Since the rectangle is defined by two doubles, the "defalut" rectangle contains 0,0;0,0 which is 
        /// called <see cref="Empty"/>. However it is valid (coords are not NaN).
        /// </summary>
        public static readonly MapRectangle Empty;

        /// <summary>
        /// Upper left in degrees
        /// </summary>
        [Datafield] public MapPoint UpperLeft;

        /// <summary>
        /// Lower right in degrees
        /// </summary>
        [Datafield] public MapPoint LowerRight;
        public DataProperty[] UnknownData;

        /// <inheritdoc />
        public bool Equals(MapRectangle other)
        {
            // Uses MapPoint equality, so the empty flag of each corner counts and UnknownData is
            // ignored.
            return UpperLeft.Equals(other.UpperLeft) && LowerRight.Equals(other.LowerRight);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is MapRectangle && Equals((MapRectangle) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Follows Equals, not ==. Two empty rectangles at different places are == but
                // usually hash differently.
                return (UpperLeft.GetHashCode() * 397) ^ LowerRight.GetHashCode();
            }
        }

        /// <summary>
        /// Construct from geographical coordinates
        /// </summary>
        [DebuggerStepThrough]
        public MapRectangle(MapPoint ul, MapPoint lr)
        {
            UpperLeft = ul;
            LowerRight = lr;
            UnknownData = _emptyDataProperty;
        }

        /// <summary>
        /// Contruct instance from supplied Rectangle
        /// </summary>
        [DebuggerStepThrough]
        public static implicit operator MapRectangle([NotNull] Rectangle src)
        {
            // Corners convert through MapPoint's Position operator, so each corner keeps its own
            // UnknownData.
            return new MapRectangle(src.UpperLeft, src.LowerRight) {UnknownData = src.UnknownData,};
        }

        /// <summary>
        /// Convert to a <c>Rectangle</c> structure for communication with the server.
        /// </summary>
        public static explicit operator Rectangle(MapRectangle src)
        {
            // Corner positions are built fresh, so only the rectangle's UnknownData is sent, not
            // the corners'.
            return new Rectangle
                {
                    UpperLeft = new Position {X = src.UpperLeft.Longitude, Y = src.UpperLeft.Latitude, Z = src.UpperLeft.Altitude},
                    LowerRight = new Position {X = src.LowerRight.Longitude, Y = src.LowerRight.Latitude, Z = src.LowerRight.Altitude},
                    UnknownData = src.UnknownData,
                };
        }

        /// <inheritdoc />
        public static bool operator ==(MapRectangle left, MapRectangle right)
        {
            // Any two degenerate rectangles are equal here even at different places. For example,
            // (1,1)-(1,1) == (5,5)-(5,5), while Equals returns false for them.
            return (left.IsEmpty && right.IsEmpty) || left.Equals(right);
        }

        /// <inheritdoc />
        public static bool operator !=(MapRectangle left, MapRectangle right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Check inclusion of MapPoint
        /// </summary>
        /// <param name="point">MapPoint to check for inclusion</param>
        /// <returns>Boolean value wether point is included</returns>
        public bool ContainsPoint(MapPoint point)
        {
            // Expects UpperLeft to hold the smaller longitude and the larger latitude. All four
            // edges are inclusive. With the corners swapped, no point is contained.
            if (point.Longitude >= UpperLeft.Longitude && point.Latitude <= UpperLeft.Latitude &&
                point.Longitude <= LowerRight.Longitude && point.Latitude >= LowerRight.Latitude)
                return true;
            return false;
        }

        /// <summary>
        /// Gets the MapPoint corresponding to the center of the rectangle
        /// </summary>
        /// <returns>The MapPoint corresponding to the center</returns>
        public MapPoint Center()
        {
            // Each axis is averaged. For example, UL (0,10) and LR (4,2) give a center of (2,6).
            return new MapPoint((UpperLeft.Longitude + LowerRight.Longitude) / 2, (UpperLeft.Latitude + LowerRight.Latitude) / 2,
                                (UpperLeft.Altitude + LowerRight.Altitude) / 2);
        }

        /// <summary>
        /// Indicate wether this is an empty rectangle (both corners are equal)
        /// </summary>
        public bool IsEmpty => UpperLeft == LowerRight;

        /// <summary>
        /// Check rectangle intersection
        /// </summary>
        /// <param name="mapRectangle">The rectangle to check</param>
        /// <returns>Boolean value whether rectangle intersections</returns>
        public bool IntersectsWith(MapRectangle mapRectangle)
        {
            // Rect orders the two corners itself, so here corner order does not matter, unlike in
            // ContainsPoint. Rectangles that only touch at an edge count as intersecting.
            return mapRectangle.ToRect().IntersectsWith(ToRect());
        }

        /// <summary>
        /// Check rectangle inclusion
        /// </summary>
        /// <param name="mapRectangle">The rectangle to check the inclusion of</param>
        /// <returns>Boolean value whether rectangle is included</returns>
        public bool Contains(MapRectangle mapRectangle)
        {
            return ToRect().Contains(mapRectangle.ToRect());
        }

        /// <summary>
        /// Convert a geographicall map rectangle to a wpf-based <see cref="System.Windows.Rect"/>.
        /// </summary>
        public Rect ToRect()
        {
            // Longitude maps to x and latitude to y. Altitude is dropped.
            return new Rect(UpperLeft.ToPoint(), LowerRight.ToPoint());
        }

        /// <summary>
        /// The position presented as a string.
        /// The format is: `GisRectangle isEmpty:x ul[0.0.0]:lr[1.1.1]` but please note that it should not be parsed, since there
        /// is no reverse function for this!
        /// </summary>
        public override string ToString()
        {
            // The placeholder indices differ from the visible order: {2} is IsEmpty.
            return string.Format(CultureInfo.InvariantCulture, "GisRectangle isEmpty:{2} ul[{0}]:lr[{1}]", UpperLeft, LowerRight, IsEmpty);
        }
    }
}
