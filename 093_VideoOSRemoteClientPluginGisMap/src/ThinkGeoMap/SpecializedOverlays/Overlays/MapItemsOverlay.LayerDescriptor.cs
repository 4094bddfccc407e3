using System.ComponentModel;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public partial class MapItemsOverlay
    {
        internal partial class LayerDescriptor
        {
            /// <summary>
            /// Showing or hiding one of the overlay's layers redraws the items overlay, as a change of the buildings
            /// layer's visibility does.
            /// </summary>
            private async void Layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(IMapLayer.IsVisible))
                {
                    var overlay = _overlaysManager.GetOverlay<MapItemsOverlay>();
                    if (overlay != null)
                    {
                        await overlay.RequestRefreshAsync();
                    }
                }
            }
        }
    }
}
