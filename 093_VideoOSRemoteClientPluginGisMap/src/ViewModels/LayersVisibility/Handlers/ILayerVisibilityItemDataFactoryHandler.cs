using System;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    /// <summary>
    /// One link of the chain that creates the layer visibility item of a map layer.
    /// </summary>
    public interface ILayerVisibilityItemDataFactoryHandler
    {
        Boolean CanHandle(MapLayer mapLayer);
        LayerVisibilityItemData Handle(MapLayer mapLayer);
    }
}
