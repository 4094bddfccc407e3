/*
 * Turns an SqlGeography into the shared Polygon contract; Building uses a concrete converter for
 * its WcfObject.
 */
using VideoOS.GisMapSharedData.DataContracts;
using Microsoft.SqlServer.Types;

namespace VideoOS.EventServer.GisMap.BusinessObjects.GeoMap
{
    public interface ISqlGeographyToPolygonConverter
    {
        Polygon Convert(SqlGeography sqlGeography);
    }
}
