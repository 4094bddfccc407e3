/*
 * Wraps a view-zone map layer as a visibility entry: the getter and the change guard read
 * IsVisibleBase, while the setter writes IsVisible and raises a change notification only when the
 * value differs from IsVisibleBase.
 */
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Devices
{
    internal sealed class LayerVisibilityItemViewZoneData : LayerVisibilityItemData
    {
        #region Construction

        public LayerVisibilityItemViewZoneData(
            [NotNull] string headline,
            [NotNull] ViewZoneItemsMapLayer mapLayer)
            : base(headline, mapLayer)
        {
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The constructor accepts only a ViewZoneItemsMapLayer, so this cast is expected to yield
        /// that layer.
        /// </summary>
        private ViewZoneItemsMapLayer MapLayer => Layer as ViewZoneItemsMapLayer;

        #endregion

        #region LayerVisibilityItemData Overrides

        public override bool Visible
        {
            get => MapLayer.IsVisibleBase;
            set
            {
                if (MapLayer.IsVisibleBase != value)
                {
                    MapLayer.IsVisible = value;
                    OnPropertyChanged(nameof(Visible));
                }
            }
        }

        #endregion
    }
}
