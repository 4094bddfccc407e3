/*
 * Layer-flyout entry that ties Visible to the view-zone layer and is labelled with
 * LayerFlyoutViewZones.
 */
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    internal class LayerVisibilityItemViewZoneData : LayerVisibilityItemData
    {
        private readonly ViewZoneItemsMapLayer _mapLayer;
        public override bool Visible
        {
            get
            {
                return _mapLayer.IsVisibleBase;
            }
            set
            {
                // The getter and this comparison use IsVisibleBase while the write goes through
                // IsVisible. PropertyChanged fires only when IsVisibleBase differed from the new
                // value.
                if (_mapLayer.IsVisibleBase != value)
                {
                    _mapLayer.IsVisible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        public LayerVisibilityItemViewZoneData(ViewZoneItemsMapLayer mapLayer)
        {
            _mapLayer = mapLayer;
            Headline = resources.Strings.LayerFlyoutViewZones;
        }
    }
}
