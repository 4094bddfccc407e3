using System.Diagnostics;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Position-structure that should be used when communication to GIS Map Server. This has two degrees (long and lat)
    /// </summary>
    [Datagram(typeof(Position2D))]
    [DebuggerDisplay("long: {Longitude} lat:{Latitude}")]
    public struct MapPoint2D
    {
        static readonly DataProperty[] _emptyDataProperty = new DataProperty[0];

        /// <summary>
        /// Longitude in degrees
        /// </summary>
        [Datafield] public double Longitude;

        /// <summary>
        /// Latitude in degrees
        /// </summary>
        [Datafield] public double Latitude;
        /// <summary>
        /// Null in a default(MapPoint2D). The constructors set a shared empty array.
        /// </summary>
        public DataProperty[] UnknownData;

        /// <summary>
        /// Construct an instance based on geographical coordinates
        /// </summary>
        /// <param name="longitude">Longitude in degrees</param>
        /// <param name="latitude">Latitude in degrees</param>
        public MapPoint2D(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
            UnknownData = _emptyDataProperty;
        }

        /// <summary>
        /// Copy contructor
        /// </summary>
        public MapPoint2D(MapPoint2D src)
        {
            Longitude = src.Longitude;
            Latitude = src.Latitude;
            // The copy shares the same UnknownData array instance as src.
            UnknownData = src.UnknownData;
        }

        /// <summary>
        /// Implicitly converts a <c>Position2D</c> datagram to a <c>MapPoint2D</c>
        /// </summary>
        public static implicit operator MapPoint2D(Position2D src)
        {
            return new MapPoint2D(src.X, src.Y) {UnknownData = src.UnknownData,};
        }

        /// <summary>
        /// Convert the supplied position back to a <see cref="MapPoint"/>. Altitude is `0`.
        /// </summary>
        public MapPoint ToMapPoint()
        {
            // Altitude is 0, UnknownData is not carried over, and the result is never flagged
            // empty.
            return new MapPoint(Longitude, Latitude, 0);
        }
    }
}
