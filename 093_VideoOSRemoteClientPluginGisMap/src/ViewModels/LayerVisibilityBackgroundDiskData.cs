/*
 * Layer-flyout entry that maps the Visible flag onto the camera layer's background-disk visibility
 * and is labelled with the LayerFlyoutCameraBackgrounds string.
 */
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    internal class LayerVisibilityBackgroundDiskData:LayerVisibilityItemData
    {
        private readonly CameraItemsMapLayer _mapLayer;
        public override bool Visible
        {
            get
            {
                return _mapLayer.IsCameraBackgroundDiskVisible;
            }
            set
            {
                // The setter acts only on a real change, so PropertyChanged is not raised when the
                // value already matches the layer.
                if (_mapLayer.IsCameraBackgroundDiskVisible != value)
                {
                    _mapLayer.SetCameraBackgroundDiskVisiblity(value, true);
                    OnPropertyChanged("Visible");
                }
            }
        }

        public LayerVisibilityBackgroundDiskData(CameraItemsMapLayer mapLayer)
        {
            _mapLayer = mapLayer;
            Headline = resources.Strings.LayerFlyoutCameraBackgrounds;
        }
    }
}
