/*
 * Holds the map's buildings as a bulk observable collection. Its MapLayer-typed add, add-range and
 * insert overloads always throw NotSupportedException, telling callers to use
 * GisMapModelController.AddBuildings instead.
 */
namespace VideoOS.RemoteClient.GisMapData.MapBuildings
{
    using System.Collections.Generic;
    using UI.Common.WPF.Properties.Annotations;

    using MapLayers;

    public class MapBuildingsCollection : Common.BulkObservableCollection<Interfaces.IMapBuilding>
    {
        public void AddRange([NotNull] IEnumerable<MapLayer> range)
        {
            throw new System.NotSupportedException("To add buildings, use GisMapModelController.AddBuildings instead.");
        }

        public void Add(MapLayer layer)
        {
            throw new System.NotSupportedException("To add buildings, use GisMapModelController.AddBuildings instead.");
        }
        public void Insert(int pos, MapLayer layer)
        {
            throw new System.NotSupportedException("To insert buildings, use GisMapModelController.AddBuildings instead.");
        }
    }
}
