/*
 * Contract for one level of a building: identity, owning building, name, note, order and the map
 * items on it, with auditing through LevelAuditParameters and conversion to MapLevelData.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Building;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public interface ILevel : IAuditable<LevelAuditParameters>, IWcfObjectConvertible<MapLevelData>
    {
        System.Guid Id { get; set; }
        System.Guid BuildingId { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        int Order { get; set; }
        IEnumerable<IBuildingMapItem> MapItems { get; set; }
    }
}
