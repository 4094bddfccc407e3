using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// The map layer that the view model asks the view to reposition (LayerTransformRequested).
    /// </summary>
    public class LayerTransformRequestEventArgs : EventArgs
    {
        public LayerTransformRequestEventArgs(IRepositionableMapLayer mapLayer)
        {
            MapLayer = mapLayer;
        }

        public IRepositionableMapLayer MapLayer { get; }
    }
}
