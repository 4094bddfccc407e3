using System;
using System.Collections.ObjectModel;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A level (floor) of a building on the map (<see cref="MapLevel"/>): its items and layers.
    /// </summary>
    public interface IMapLevel
    {
        Guid Id { get; }

        string Name { get; set; }

        IMapBuilding Building { get; }

        MapItemsCollectionWithIdSupport Items { get; }

        ObservableCollection<MapLayer> Layers { get; }

        bool IsSelected { get; }

        bool IsDefaultLevel { get; }

        void Select();
    }
}
