/*
 * Collects the single ring of a geography polygon as SqlGeography.Populate streams it in:
 * BeginGeography comes first, then BeginFigure with the first vertex, then AddLine for each
 * further vertex. Each vertex is stored with longitude as X and latitude as Y, which swaps the
 * order of the callback arguments. Points hands back a copy of what was gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using Microsoft.SqlServer.Types;

namespace VideoOS.EventServer.GisMap.BusinessObjects.GeoMap
{
    /// <summary>
    /// Serves building.outline to access the single outer ring coordinates in a stream manner.
    /// </summary>
    public class PolygonGeographySink : IGeographySink110
    {
        /// <summary>
        /// Stays null until the first figure starts, and a non-null value is how a second figure is
        /// detected.
        /// </summary>
        private List<Position2D> _outerRing;

        /// <inheritdoc />
        public void AddLine(double latitude, double longitude, double? z, double? m)
        {
            if (_outerRing == null)
                throw new InvalidOperationException("Unable to AddLine before BeginFigure is called.");

            _outerRing.Add(new Position2D { X = longitude, Y = latitude });
        }

        /// <inheritdoc />
        public void BeginFigure(double latitude, double longitude, double? z, double? m)
        {
            // A second figure, such as an inner ring, throws, so one instance can read one ring
            // only.
            if (_outerRing != null)
                throw new NotSupportedException("Polygons with inner rings is not supported.");

            _outerRing = new List<Position2D>();
            _outerRing.Add(new Position2D { X = longitude, Y = latitude });
        }

        /// <inheritdoc />
        public void BeginGeography(OpenGisGeographyType type)
        {
            if (type != OpenGisGeographyType.Polygon)
                throw new ArgumentException("Only GisGeography type of polygon is supported.", nameof(type));
        }

        /// <inheritdoc />
        public void EndFigure()
        {
        }

        /// <inheritdoc />
        public void EndGeography()
        {
        }

        /// <inheritdoc />
        public void SetSrid(int srid)
        {
        }

        public void AddCircularArc(double x1, double y1, double? z1, double? m1, double x2, double y2, double? z2, double? m2)
        {
        }

        /// <summary>
        /// Builds a new array on each read, or returns an empty one when no figure was received.
        /// </summary>
        public IEnumerable<Position2D> Points => _outerRing?.ToArray() ?? Array.Empty<Position2D>();
    }
}
