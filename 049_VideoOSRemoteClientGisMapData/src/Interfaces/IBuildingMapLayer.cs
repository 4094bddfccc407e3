using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// The map's layer of buildings (<see cref="MapLayers.BuildingMapLayer"/>).
    /// </summary>
    public interface IBuildingMapLayer : IMapLayer, ILoadState
    {
        IEnumerable<IMapBuilding> Buildings { get; }

        void RemoveBuildings(IEnumerable<IMapBuilding> deletedItems, UIContext context);
    }
}
