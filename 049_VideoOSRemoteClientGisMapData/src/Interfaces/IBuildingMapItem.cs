/*
 * Places an item on a building level or removes it from all levels.
 */
namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IBuildingMapItem
    {
        bool AddItemToLevel(IMapLevel level, bool removeFromOtherLevels);
        bool RemoveFromAllLevels();
    }
}
