/*
 * Places a camera map item on the map at its latitude/longitude position, converted by
 * FromLatLongToBing, and shows a CameraMarkerContent control as its visual. In-place editing only
 * flips the map item's IsInPlaceEditMode flag. The base class's edit-mode hooks open or close the
 * content's edit popup. Outside setup mode, a double-click runs the item's live-stream command and
 * a drag runs its drag-start command.
 */
#nullable enable
using System.Windows.Input;

using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.UI.Common.WPF.Annotations;
using InputEventArgs = VideoOS.UI.Common.WPF.Behaviors.Input.InputEventArgs;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.CameraMarker {
    internal sealed class CameraMarker : MapItemMarkerBase<CameraMapItem>, IInPlaceEditable {
        /// <summary>
        /// The two interaction states in which this marker counts as active; double-click support
        /// below checks the same pair.
        /// </summary>
        protected override InteractionState[] ActiveInteractionStates { get; } =
            [InteractionState.FreeMode, InteractionState.SelectMapItem];

        public CameraMarker([NotNull] IItemsMapLayerOverlay host, [NotNull] CameraMapItem cameraMapItem, [NotNull] IThinkGeoMapExtentManager mapExtentManager,
            [NotNull] IGisMapViewModel viewModel) : base(host, cameraMapItem, cameraMapItem.Position.FromLatLongToBing(), mapExtentManager, viewModel) {
            // No base image is used, so the marker is drawn only by the content element assigned
            // below.
            ImageSource = null;
            // A padding of 5 adds 10 to the tile diameter: a 30x40 icon has a 50 diagonal, giving
            // a 60 tile.
            var contentElement = new CameraMarkerContent(MapItem, mapExtentManager) {TilePadding = 5};
            SetupActiveInteractionStateBinding(contentElement, Model);
            Content = contentElement;
        }

        /// <summary>
        /// Returns false when edit mode is already on, so a repeated call reports no change;
        /// otherwise returns the flag as read back after setting it.
        /// </summary>
        public bool BeginInPlaceEdit() {
            if (MapItem.IsInPlaceEditMode)
                return false;
            MapItem.IsInPlaceEditMode = true;
            return MapItem.IsInPlaceEditMode;
        }

        /// <summary>
        /// Mirrors BeginInPlaceEdit: returns false if edit mode is already off.
        /// </summary>
        public bool EndInPlaceEdit() {
            if (!MapItem.IsInPlaceEditMode)
                return false;
            MapItem.IsInPlaceEditMode = false;
            return !MapItem.IsInPlaceEditMode;
        }

        protected override void OnStartEditMode() {
            if (Content is CameraMarkerContent contentElement)
                contentElement.OpenEditControl();
        }

        protected override void OnEndEditMode() {
            if (Content is CameraMarkerContent contentElement)
                contentElement.CloseEditControl();
        }

        public override bool IsPermanentMarker => false;

        /// <summary>
        /// Reads the controller on every access, so the answer follows the current interaction
        /// state.
        /// </summary>
        public override bool SupportsDoubleClick =>
            Model.InteractionStateController.ActiveInteractionState == InteractionState.FreeMode
            || Model.InteractionStateController.ActiveInteractionState == InteractionState.SelectMapItem;

        protected override void Marker_OnMouseLeftButtonDoubleClicked(object sender, InputEventArgs e) {
            base.Marker_OnMouseLeftButtonDoubleClicked(sender, e);
            // The base handling still runs in setup mode, but the live stream is opened only
            // outside it.
            if (IsApplicationInSetupMode)
                return;
            MapItem.ShowLiveStreamCommand.Execute(null);
        }

        protected override void Marker_OnDraggingStarted(object sender, InputEventArgs e) {
            base.Marker_OnDraggingStarted(sender, e);
            if (IsApplicationInSetupMode)
                return;
            // The marker itself is the command parameter, so the drag handler receives the marker
            // rather than the map item.
            MapItem.ItemDragStartCommand.Execute(this);
        }
    }
}
