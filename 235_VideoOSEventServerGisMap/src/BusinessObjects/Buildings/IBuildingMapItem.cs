/*
 * An item on a building level, known only by its Id and convertible to BuildingMapItemData.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public interface IBuildingMapItem : IWcfObjectConvertible<BuildingMapItemData>
    {
        System.Guid Id { get; set; }
    }
}
