using System;
using System.Diagnostics;
using System.Linq;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.EventServer.GisMap.BusinessObjects.GeoMap
{
    /// <summary>
    /// Represents a map polygon area.
    /// </summary>
    [DebuggerDisplay("MapPolygon outer[{OuterRing.Length}]")]
    [Datagram(typeof(Polygon))]
    public struct MapPolygon
    {
        private MapPoint2D[] _outerRing;
        
        /// <summary>
        /// Creates an instance of <see cref="MapPolygon"/>.
        /// </summary>
        /// <param name="outerRing">Outer ring.</param>
        public MapPolygon(MapPoint2D[] outerRing)
        {
            // A null ring is stored as an empty array, so a constructed polygon is empty rather
            // than null.
            _outerRing = outerRing ?? Array.Empty<MapPoint2D>();
        }

        /// <summary>
        /// Creates an instance of <see cref="MapPolygon"/> from given <paramref name="source"/>.
        /// </summary>
        /// <param name="source">A polygon instance.</param>
        /// <returns>An instance of <see cref="MapPolygon"/>.</returns>
        public static implicit operator MapPolygon(Polygon source)
        {
            source.ValidateNotNull(nameof(source));

            // A null source throws, but a null outer ring gives an empty polygon.
            return new MapPolygon(source.OuterRing?.Select(x => (MapPoint2D)x).ToArray());
        }

        /// <summary>
        /// Converts this map polygon to an instance of <see cref="Polygon"/>-
        /// </summary>
        /// <returns>An instance of <see cref="Polygon"/>.</returns>
        public Polygon ToPolygon()
        {
            return new Polygon
            {
                OuterRing = _outerRing?.Select(i => new Position2D { X = i.Longitude, Y = i.Latitude }).ToArray()
            };
        }

        /// <summary>
        /// Gets outer ring.
        /// </summary>
        public MapPoint2D[] GetOuterRing() => _outerRing;

        /// <summary>
        /// Sets outer ring.
        /// </summary>
        /// <param name="value">Outer ring.</param>
        public void SetOuterRing(MapPoint2D[] value)
        {
            // Unlike the constructor, a null ring is rejected here.
            value.ValidateNotNull(nameof(value));

            _outerRing = value;
        }

        /// <summary>
        /// Gets an instance of <see cref="MapRectangle"/>
        /// representing an external frame for this polygon.
        /// </summary>
        public MapRectangle GetBounds()
        {
            // An empty polygon gives the default rectangle, whose corners are equal, so IsEmpty is
            // true for it.
            if (IsEmpty)
                return new MapRectangle();

            var sourceMatrix = _outerRing;
            var min = sourceMatrix[0].Longitude;
            var max = sourceMatrix[0].Longitude;
            var lower = sourceMatrix[0].Latitude;
            var higher = sourceMatrix[0].Latitude;
            for (var i = 1; i < sourceMatrix.Length; i++)
            {
                var current = sourceMatrix[i];
                
                min = Math.Min(current.Longitude, min);
                max = Math.Max(current.Longitude, max);
                lower = Math.Min(current.Latitude, lower);
                higher = Math.Max(current.Latitude, higher);
            }

            // Upper left takes the largest latitude and lower right the smallest, e.g. ring
            // (1,5),(3,2) gives UL (1,5) and LR (3,2).
            return new MapRectangle(new MapPoint(min, higher, 0), new MapPoint(max, lower, 0));
        }

        /// <summary>
        /// Gets a flag whether this polygon is empty or not.
        /// </summary>
        public bool IsEmpty => _outerRing == null || _outerRing.Length == 0;
    }
}
