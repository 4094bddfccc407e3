/*
 * Wraps an access control unit map item as a map marker. The base class gets the item and its
 * latitude/longitude position converted to Bing coordinates. The visible tile comes from an
 * AccessUnitMarkerContent built from the same item. The marker is not permanent and treats the
 * Active and Selected interaction states as its active ones.
 */
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.AccessUnitMarker
{
    internal sealed class AccessUnitMarker : MapItemMarkerBase<AccessControlUnitMapItem>
    {
        protected override InteractionState[] ActiveInteractionStates { get; } =
        {
            InteractionState.Active,
            InteractionState.Selected
        };

        public override bool IsPermanentMarker => false;

        public AccessUnitMarker(
            IItemsMapLayerOverlay host,
            AccessControlUnitMapItem acMapItem,
            IThinkGeoMapExtentManager mapExtentManager,
            IGisMapViewModel viewModel)
            : base(
                host,
                acMapItem,
                acMapItem.Position.FromLatLongToBing(),
                mapExtentManager,
                viewModel)
        {
            // Cleared because the tile content, not a marker image, draws the item.
            ImageSource = null;
            // Padding is set after the content's constructor has run, so its setter recomputes the
            // tile diameter with 5 added on each side.
            AccessUnitMarkerContent content = new AccessUnitMarkerContent(acMapItem)
            {
                TilePadding = 5d,
            };
            // Links the content to the model through the base class's interaction-state binding
            // before the content becomes the marker's Content.
            SetupActiveInteractionStateBinding(content, Model);
            Content = content;

            _mapExtentManager = mapExtentManager;
        }
    }
}
