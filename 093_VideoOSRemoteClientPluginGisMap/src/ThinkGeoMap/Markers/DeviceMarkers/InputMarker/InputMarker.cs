/*
 * Places an input map item on the map at its latitude/longitude position, converted by
 * FromLatLongToBing. Instead of an image, it shows an InputMarkerContent with a tile padding of 5.
 * The base class's edit-mode start and end are forwarded to that content, which opens and closes
 * its edit popup. Double-click support and the active interaction states are both limited to the
 * Default and Selection states.
 */
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.InputMarker
{
    internal sealed class InputMarker : MapItemMarkerBase<InputMapItem>
    {
        /// <summary>
        /// Evaluated on each read, so double-click support follows the current interaction state
        /// rather than the state at construction.
        /// </summary>
        public override bool SupportsDoubleClick => Model.InteractionStateController.ActiveInteractionState == GisMapData.Common.InteractionState.Default ||
                                                    Model.InteractionStateController.ActiveInteractionState == GisMapData.Common.InteractionState.Selection;

        public override bool IsPermanentMarker => false;

        protected override GisMapData.Common.InteractionState[] ActiveInteractionStates { get; } = new GisMapData.Common.InteractionState[] { GisMapData.Common.InteractionState.Default, GisMapData.Common.InteractionState.Selection };

        public InputMarker([NotNull] IItemsMapLayerOverlay host, [NotNull] InputMapItem inputMapItem,
        [NotNull] IThinkGeoMapExtentManager mapExtentManager, [NotNull] IGisMapViewModel viewModel)
        : base(host, inputMapItem, inputMapItem.Position.FromLatLongToBing(), mapExtentManager, viewModel)
        {
            // No image is used; the marker's whole visual is the content control assigned below.
            ImageSource = null;
            InputMarkerContent inputMarkerContent = new InputMarkerContent(MapItem, mapExtentManager) { TilePadding = 5.0 };
            SetupActiveInteractionStateBinding(inputMarkerContent, Model);
            Content = inputMarkerContent;
        }

        /// <summary>
        /// The pattern check turns the call into a no-op if Content has been replaced by something
        /// other than InputMarkerContent.
        /// </summary>
        protected override void OnStartEditMode()
        {
            if (Content is InputMarkerContent inputMarkerContent)
            {
                inputMarkerContent.OpenEditControl();
            }
        }

        protected override void OnEndEditMode()
        {
            if (Content is InputMarkerContent inputMarkerContent)
            {
                inputMarkerContent.CloseEditControl();
            }
        }
    }
}
