using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.EventServer.GisMap.BusinessObjects.GeoMap
{
    using Rectangle = VideoOS.GisMapSharedData.DataContracts.Rectangle;

    /// <summary>
    /// Represents an external frame for a polygon.
    /// </summary>
    [DebuggerDisplay("up-left: {UpperLeft.ToString()} lw-right: {LowerRight.ToString()}")]
    public struct MapRectangle
    {
        /// <summary>
        /// Checks if this rectangle equals the given one.
        /// </summary>
        public bool Equals(MapRectangle other)
        {
            // Compares corners with MapPoint.Equals, so exact double equality on all coordinates.
            return UpperLeft.Equals(other.UpperLeft) && LowerRight.Equals(other.LowerRight);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is MapRectangle rectangle && Equals(rectangle);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply wrap on overflow instead of throwing.
                return (UpperLeft.GetHashCode() * 397) ^ LowerRight.GetHashCode();
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="MapRectangle"/> with given arguments.
        /// </summary>
        /// <param name="upperLeft">Upper left point.</param>
        /// <param name="leftRight">Left right point.</param>
        [DebuggerStepThrough]
        public MapRectangle(MapPoint upperLeft, MapPoint leftRight)
        {
            UpperLeft = upperLeft;
            LowerRight = leftRight;
        }

        /// <summary>
        /// Creates an instance of <see cref="MapRectangle"/> from given source.
        /// </summary>
        /// <param name="source">A data contract instance.</param>
        /// <returns>An instance of <see cref="MapRectangle"/>.</returns>
        [DebuggerStepThrough]
        public static implicit operator MapRectangle(Rectangle source)
        {
            return source is null
                ? default
                : new MapRectangle(source.UpperLeft, source.LowerRight);
        }

        /// <summary>
        /// Converts a <see cref="MapRectangle"/> to an instance of <see cref="Rectangle"/>.
        /// </summary>
        /// <param name="source">Source rectangle.</param>
        public static implicit operator Rectangle(MapRectangle source)
        {
            return new Rectangle
            {
                UpperLeft = source.UpperLeft,
                LowerRight = source.LowerRight
            };
        }

        /// <summary>
        /// Equal operator.
        /// </summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        /// <returns>True if equal, otherwise false.</returns>
        public static bool operator ==(MapRectangle left, MapRectangle right)
        {
            // Any two empty rectangles are equal under == even when their corners differ, while
            // Equals still compares corners, so == and Equals can disagree.
            return left.IsEmpty && right.IsEmpty ||
                   left.Equals(right);
        }

        /// <summary>
        /// Inequal operator.
        /// </summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        /// <returns>True if inequal, otherwise false.</returns>
        public static bool operator !=(MapRectangle left, MapRectangle right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Tests if the point exists inside the rectangle bounds.
        /// </summary>
        /// <param name="point">Test point.</param>
        /// <returns>True if contains, otherwise false.</returns>
        public bool ContainsPoint(MapPoint point)
        {
            // Latitude grows upward: a point is inside when its latitude lies between LowerRight
            // and UpperLeft; edges count as inside.
            return point.Longitude >= UpperLeft.Longitude
                   && point.Latitude <= UpperLeft.Latitude
                   && point.Longitude <= LowerRight.Longitude
                   && point.Latitude >= LowerRight.Latitude;
        }

        /// <summary>
        /// Gets the center of this rectangle.
        /// </summary>
        /// <returns>An instance of <see cref="MapPoint"/></returns>
        public MapPoint Center() => new MapPoint((UpperLeft.Longitude + LowerRight.Longitude) / 2,
            (UpperLeft.Latitude + LowerRight.Latitude) / 2,
            (UpperLeft.Altitude + LowerRight.Altitude) / 2);

        /// <summary>
        /// Gets a flag whether this rectangle is empty or not.
        /// </summary>
        public bool IsEmpty => UpperLeft == LowerRight;
        
        /// <summary>
        /// Upper left map point.
        /// </summary>
        [Datafield]
        public MapPoint UpperLeft { get; set; }

        /// <summary>
        /// Lower right map point.
        /// </summary>
        [Datafield]
        public MapPoint LowerRight { get; set; }

        /// <summary>
        /// Returns whether this rectangle and given rectangle has intersection or not.
        /// </summary>
        /// <param name="mapRectangle">Rectangle to check intersection.</param>
        /// <returns>True if has any intersection with given rectangle, otherwise false.</returns>
        public bool IntersectsWith(MapRectangle mapRectangle) => mapRectangle.ToRect().IntersectsWith(ToRect());

        /// <summary>
        /// Converts this instance of <see cref="MapRectangle"/> into instance of <see cref="Rect"/>.
        /// </summary>
        /// <returns>A <see cref="Rect"/> instance.</returns>
        public Rect ToRect() => new Rect(UpperLeft.ToPoint(), LowerRight.ToPoint());
        
        /// <summary>
        /// Returns representative string.
        /// </summary>
        public override string ToString()
        {
            // Placeholder order differs from argument order: {2} is IsEmpty, {0} and {1} are the
            // corners.
            return string.Format(CultureInfo.InvariantCulture, "GisRectangle isEmpty:{2} ul[{0}]:lr[{1}]",
                                 UpperLeft, LowerRight, IsEmpty);
        }
    }
}
