/*
 * Turns a geography into a Polygon by streaming it through a new PolygonGeographySink. It returns
 * null both for a null geography and for one that yields no points.
 */
using System.Linq;
using Microsoft.SqlServer.Types;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.EventServer.GisMap.BusinessObjects.GeoMap
{
    internal sealed class SqlGeographyToPolygonConverter : ISqlGeographyToPolygonConverter
    {
        /// <inheritdoc />
        public Polygon Convert(SqlGeography sqlGeography)
        {
            if (sqlGeography is null)
                return null;

            var polygonGeographySink = new PolygonGeographySink();
            sqlGeography.Populate(polygonGeographySink);

            // An empty ring gives null rather than an empty polygon.
            if (!polygonGeographySink.Points.Any())
                return null;

            return new Polygon
            {
                OuterRing = polygonGeographySink.Points.ToArray()
            };
        }
    }
}
