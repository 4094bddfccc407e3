/*
 * Contract for a building on a map: identity, map reference, name, note, SqlGeography outline,
 * default level and order, plus auditing with BuildingAuditParameters and conversion to
 * MapBuildingData.
 */
using Microsoft.SqlServer.Types;

using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public interface IBuilding : IAuditable<BuildingAuditParameters>, IWcfObjectConvertible<MapBuildingData>
    {
        System.Guid Id { get; set; }
        System.Guid MapId { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        SqlGeography Outline { get; set; }
        System.Guid DefaultLevelId { get; set; }
        int Order { get; set; }
    }
}
