/*
 * Shows a location item as a marker that moves the map to the location when clicked outside setup
 * mode. In edit mode it writes every map scale change into the item. Starting edit mode navigates
 * there, subscribes to scale changes and opens the content's edit control. Ending it unsubscribes
 * and closes the control. The constructor starts edit mode when the item already is in it.
 */
using ThinkGeo.Core;
using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LocationMarker
{
    internal sealed class LocationMarker : MapItemMarkerBase<LocationMapItem>
    {
        /// <summary>
        /// Double-click is allowed only in setup mode, and only when the base class also allows it.
        /// </summary>
        public override bool SupportsDoubleClick => IsApplicationInSetupMode && base.SupportsDoubleClick;
        
        public LocationMarker([NotNull] IItemsMapLayerOverlay host,
            [NotNull] LocationMapItem locationMapItem,
            IThinkGeoMapExtentManager mapExtentManager,
            [NotNull] IGisMapViewModel viewModel)
            : base(host, locationMapItem, locationMapItem.Position.FromLatLongToBing(), mapExtentManager, viewModel)
        {
            viewModel.NullCheck();

            ImageSource = null;
            LocationMarkerContent content = new LocationMarkerContent(locationMapItem, mapExtentManager, viewModel);
            SetupActiveInteractionStateBinding(content, Model);
            Content = content;

            if (locationMapItem.IsEditMode)
            {
                OnStartEditMode();
            }
        }

        private void MapExtentManager_CurrentScaleChanged(object sender, CurrentScaleChangedMapViewEventArgs e)
        {
            // While editing, the item's stored scale follows the map's current scale.
            MapItem.Scale = e.NewScale;
        }

        private void GotoLocation()
        {
            ViewModel.NavigateTo(MapItem, true);
            ClientControl.Instance.TelemetryClient.TrackEvent("Location marker clicked");
        }

        protected override void Marker_OnMouseLeftButtonClicked(object sender, InputEventArgs e)
        {
            base.Marker_OnMouseLeftButtonClicked(sender, e);

            // In setup mode a click leaves the map where it is.
            if (IsApplicationInSetupMode)
            {
                return;
            }

            GotoLocation();
            ((LocationMarkerContent)Content).OnNavigatedTo();
        }

        protected override void OnStartEditMode()
        {
            GotoLocation();
            // Paired with the unsubscription in OnEndEditMode, so scale changes are stored only
            // while editing.
            _mapExtentManager.CurrentScaleChanged += MapExtentManager_CurrentScaleChanged;

            if (Content is LocationMarkerContent content)
            {
                content.OpenEditControl();
            }
        }

        protected override void OnEndEditMode()
        {
            _mapExtentManager.CurrentScaleChanged -= MapExtentManager_CurrentScaleChanged;

            if (Content is LocationMarkerContent content)
            {
                content.CloseEditControl();
            }
        }
    }
}
