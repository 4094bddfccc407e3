/*
 * Represents a map item holding two change-notifying flags that decide whether its title and
 * background disk are shown, both false after either constructor. The visual it returns uses the
 * item itself as data context, so the flags can feed bindings. CanDrop reports false for this
 * item.
 */
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.Outputs
{
    public class OutputMapSetItem : DrarivelMapSetItem
    {
        private bool _isOutputTitleVisible;
        private bool _isOutputBackgroundDiskVisible;

        public OutputMapSetItem([NotNull] Item outputItem, [NotNull] GeoCoordinate geoCoordinate, double cameraScale, [NotNull] MapLevel level)
            : base(outputItem, geoCoordinate, cameraScale, level)
        {
            IsOutputTitleVisible = false;
            IsOutputBackgroundDiskVisible = false;
        }

        /// <summary>
        /// This constructor takes no level and applies the same false defaults as the level-bound
        /// constructor.
        /// </summary>
        public OutputMapSetItem([NotNull] Item outputItem, [NotNull] GeoCoordinate geoCoordinate, double cameraScale)
            : base(outputItem, geoCoordinate, cameraScale)
        {
            IsOutputTitleVisible = false;
            IsOutputBackgroundDiskVisible = false;
        }

        /// <summary>
        /// Shows or hides the output title on the map.
        /// </summary>
        public bool IsOutputTitleVisible
        {
            get => _isOutputTitleVisible;
            // SetProperty stores the value and handles change notification, so bindings on this
            // flag can update.
            set => SetProperty(ref _isOutputTitleVisible, value);
        }

        /// <summary>
        /// Shows or hides the output background disk on the map.
        /// </summary>
        public bool IsOutputBackgroundDiskVisible
        {
            get => _isOutputBackgroundDiskVisible;
            set => SetProperty(ref _isOutputBackgroundDiskVisible, value);
        }
        public override IDrawingVisual GetVisual(UIContext context)
        {
            var drawingVisual = base.GetVisual(context);
            // The visual comes from the base class, and using this item as its DataContext exposes
            // the output flags to bindings.
            drawingVisual.DataContext = this;
            return drawingVisual;
        }

        public override bool CanDrop => false;
    }
}
