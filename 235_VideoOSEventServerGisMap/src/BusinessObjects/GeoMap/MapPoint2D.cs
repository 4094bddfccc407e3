using System.Diagnostics;
using System.Linq;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.EventServer.GisMap.BusinessObjects.GeoMap
{
    /// <summary>
    /// Represents a 2d point on map viewer.
    /// </summary>
    [Datagram(typeof(Position2D))]
    [DebuggerDisplay("long: {Longitude} lat:{Latitude}")]
    public struct MapPoint2D
    {
        /// <summary>
        /// Creates an instance of <see cref="MapPoint2D"/>
        /// using given arguments.
        /// </summary>
        /// <param name="longitude">longitude</param>
        /// <param name="latitude">latitude</param>
        public MapPoint2D(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }

        /// <summary>
        /// Creates an instance of <see cref="MapPoint2D"/>
        /// from given <paramref name="position"/>.
        /// </summary>
        /// <param name="position">A map point</param>
        /// <returns>An instance of <see cref="MapPoint2D"/>.</returns>
        public static implicit operator MapPoint2D(Position2D position)
        {
            // A null position gives the default (0, 0) point instead of throwing.
            return position is null
                ? default
                : new MapPoint2D(position.X, position.Y);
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
        /// Converts this <see cref="MapPoint2D"/> to <see cref="MapPoint"/>.
        /// </summary>
        /// <returns>An instance of <see cref="MapPoint"/></returns>
        public MapPoint ToMapPoint()
        {
            // Altitude is always zero in the 3d point.
            return new MapPoint(Longitude, Latitude, 0);
        }
    }
}
