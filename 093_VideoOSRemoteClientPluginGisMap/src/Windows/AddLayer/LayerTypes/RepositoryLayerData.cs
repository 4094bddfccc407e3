/*
 * Pairs a new map layer with the repository holding its files; Repository may be null.
 */
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Repositories;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public struct RepositoryLayerData
    {
        internal MapLayer MapLayer { get; set; }

        internal Repository Repository { get; set; }
    }
}
