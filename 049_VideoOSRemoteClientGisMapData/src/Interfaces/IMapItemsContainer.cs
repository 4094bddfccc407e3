using System;
using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A building or level that holds map items (its <see cref="MapItemsCollection"/> marks it dirty when they change).
    /// </summary>
    public interface IMapItemsContainer
    {
        Guid Id { get; }

        bool IsDirty { get; set; }

        MapItemsCollectionWithIdSupport Items { get; }
    }
}
