using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    /// <summary>
    /// A layer type of the add-layer window whose files go to the map repository (CAD, shape file).
    /// </summary>
    public interface IAddLayerRepositoryData
    {
        Task<RepositoryLayerData> CopyFilesAndCreateLayerAsync();
        Task<IRepositionableMapLayer> SaveAsync();
        Task SaveAsync(MapLayer layer, VideoOS.RemoteClient.GisMapData.Repositories.Repository repository);
    }
}
