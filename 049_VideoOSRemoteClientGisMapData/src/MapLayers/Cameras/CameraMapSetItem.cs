/*
 * Represents a map item with two change-notifying flags that control whether its title and
 * background disk are drawn, and both flags start false in either constructor. Its visual receives
 * the item itself as data context so bindings can read those flags. CanDrop reports false for this
 * item.
 */
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.Cameras
{
    public class CameraMapSetItem : DrarivelMapSetItem
    {
        private bool _isCameraTitleVisible;
        private bool _isCameraBackgroundDiskVisible;

        public CameraMapSetItem([NotNull] Item cameraItem, [NotNull] GeoCoordinate geoCoordinate, double cameraScale, [NotNull] MapLevel level)
            : base(cameraItem, geoCoordinate, cameraScale, level)
        {
            IsCameraTitleVisible = false;
            IsCameraBackgroundDiskVisible = false;
        }

        /// <summary>
        /// This constructor sets the same defaults as the level-bound constructor but passes no
        /// level to the base class.
        /// </summary>
        public CameraMapSetItem([NotNull] Item cameraItem, [NotNull] GeoCoordinate geoCoordinate, double cameraScale) 
            : base(cameraItem, geoCoordinate, cameraScale)
        {
            IsCameraTitleVisible = false;
            IsCameraBackgroundDiskVisible = false;
        }

        /// <summary>
        /// Shows or hides the camera title on the map.
        /// </summary>
        public bool IsCameraTitleVisible
        {
            get=> _isCameraTitleVisible;
            // SetProperty stores the value and handles change notification, so a visual bound to
            // this flag can follow it.
            set => SetProperty(ref _isCameraTitleVisible, value);
        }

        /// <summary>
        /// Shows or hides the camera background disk on the map.
        /// </summary>
        public bool IsCameraBackgroundDiskVisible
        {
            get=> _isCameraBackgroundDiskVisible;
            set => SetProperty(ref _isCameraBackgroundDiskVisible, value);
        }
        public override IDrawingVisual GetVisual(UIContext context)
        {
            var drawingVisual = base.GetVisual(context);
            // Setting DataContext after the base builds the visual lets its bindings resolve
            // against this item's title and disk flags.
            drawingVisual.DataContext = this;
            return drawingVisual;
        }

        public override bool CanDrop => false;
    }
}
