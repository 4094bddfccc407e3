using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// The map's layer of buildings (<see cref="MapLayers.BuildingMapLayer"/>).
    /// </summary>
    public interface IBuildingMapLayer : IMapLayer, ILoadState
    {
        IEnumerable<IMapBuilding> Buildings { get; }

        void RemoveBuildings(IEnumerable<IMapBuilding> deletedItems, UIContext context);

        /// <summary>
        /// New buildings with the given ids at a position (the Smart Map adds a building where the user clicks).
        /// </summary>
        IEnumerable<MapBuilding> ItemsFactory(IEnumerable<Guid> buildingIds, MapPoint gisPoint);
    }
}
