/*
 * Map marker for a legacy link item whose visual is a LegacyLinkMarkerContent rather than an
 * image. The setup-mode check decides what a click does: in setup mode, double-click is allowed
 * and entering edit mode opens the content's edit popup; otherwise a single click sends the map to
 * the link's destination.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LegacyLinkMarker
{
    internal sealed class LegacyLinkMarker : MapItemMarkerBase<GisMapData.MapItems.LegacyLinkMapItem>
    {
        public override bool SupportsDoubleClick
        {
            get { return IsApplicationInSetupMode && base.SupportsDoubleClick; }
        }
        /// <summary>
        /// Converts the item's lat/long position with FromLatLongToBing before passing it to the
        /// base marker.
        /// </summary>
        public LegacyLinkMarker([global::VideoOS.UI.Common.WPF.Annotations.NotNullAttribute()] SpecializedOverlays.Interfaces.IItemsMapLayerOverlay host, GisMapData.MapItems.LegacyLinkMapItem legacyLinkMapItem, Settings.IThinkGeoMapExtentManager mapExtentManager, ViewModels.IGisMapViewModel viewModel) : base(host, legacyLinkMapItem, ThinkGeoMap.Utils.PointShapeExtensions.FromLatLongToBing(legacyLinkMapItem.Position), mapExtentManager, viewModel)
        {
            ImageSource = null;
            var content = new LegacyLinkMarkerContent(legacyLinkMapItem);
            SetupActiveInteractionStateBinding(content, Model);
            Content = content;
            // An item that is already in edit mode when its marker is built opens its editor right
            // away.
            if (MapItem.IsEditMode)
            {
                OnStartEditMode();
            }
        }
        protected override void Marker_OnMouseLeftButtonClicked(object sender, global::VideoOS.UI.Common.WPF.Behaviors.Input.InputEventArgs e)
        {
            base.Marker_OnMouseLeftButtonClicked(sender, e);
            // In setup mode the base click handling is all that happens, so editing a link never
            // triggers navigation.
            if (IsApplicationInSetupMode)
            {
                return;
            }
            GisMapData.MapLayers.LegacyLinks.LegacyLinkItemsMapLayer.GoToDestination(MapItem);
        }
        protected override void OnStartEditMode()
        {
            (Content as LegacyLinkMarkerContent)?.OpenEditControl();
        }
        protected override void OnEndEditMode()
        {
            (Content as LegacyLinkMarkerContent)?.CloseEditControl();
        }
    }
}
