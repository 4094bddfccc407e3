/*
 * Layer-flyout entry that ties Visible to whether the camera layer shows camera titles.
 */
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    internal class LayerVisibilityCameraTitleData : LayerVisibilityItemData
    {
        private readonly CameraItemsMapLayer _mapLayer;
        public override bool Visible
        {
            get
            {
                return _mapLayer.IsCameraTitleVisible;
            }
            set
            {
                // Equal values do nothing. Otherwise the layer is updated first and the change is
                // announced after, so listeners reading Visible see the new layer state.
                if (_mapLayer.IsCameraTitleVisible != value)
                {
                    _mapLayer.SetCameraTitleVisibility(value, true);
                    OnPropertyChanged("Visible");
                }
            }
        }

        public LayerVisibilityCameraTitleData(CameraItemsMapLayer mapLayer)
        {
            _mapLayer = mapLayer;
            Headline = resources.Strings.LayerFlyoutCameraTitle;
        }
    }
}
