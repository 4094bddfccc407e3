using System.Windows;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.UI.Common.ViewModel;
using VideoOS.RemoteClient.UI.Common.WPF.Common;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl
{
    /// <summary>
    /// Of all templates currently supported only the IconMapDrawingVisual should be rendered with this item.
    /// </summary>
    public sealed class AccessUnitMapSetItem : DrarivelMapSetItem
    {
        /// <summary>
        /// Unlike the other device items, this has only the levelled constructor, so every access
        /// unit needs a level.
        /// </summary>
        private bool _isAcUnitTitleVisible;
        private bool _isAcUnitBackgroundDiskVisible;

        public AccessUnitMapSetItem([NotNull] Item item, [NotNull] GeoCoordinate geoCoordinate, double scale, [NotNull] MapLevel level)
            : base(item, geoCoordinate, scale, level)
        {
            //Default to false just like the Cameras
            IsAcUnitTitleVisible = false;
            // Both flags start hidden; SetProperty on the default value raises no change here.
            IsAcUnitBackgroundDiskVisible = false;
        }

        /// <summary>
        /// Shows or hides the access unit title on the map.
        /// </summary>
        public bool IsAcUnitTitleVisible
        {
            // Read and written by AccessUnitLayerFeaturesHandler through the layer's flags of the
            // same name.
            get => _isAcUnitTitleVisible;
            set => SetProperty(ref _isAcUnitTitleVisible, value);
        }

        /// <summary>
        /// Shows or hides the access unit background disk on the map.
        /// </summary>
        public bool IsAcUnitBackgroundDiskVisible
        {
            get => _isAcUnitBackgroundDiskVisible;
            set => SetProperty(ref _isAcUnitBackgroundDiskVisible, value);
        }
    }
}
