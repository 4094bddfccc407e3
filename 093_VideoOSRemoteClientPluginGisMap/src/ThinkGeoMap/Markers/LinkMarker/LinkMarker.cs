/*
 * A map marker for a link item: outside setup mode, clicking it moves the map to the link's target
 * location, and in setup mode clicks do not navigate. The constructor places the marker at the
 * item's position converted by FromLatLongToBing and shows a LinkMarkerContent as its visual. The
 * edit-mode start and end hooks open and close that content's editor popup. If the target location
 * is missing from the model, a high-priority client message is posted instead of navigating.
 */
using System.Linq;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LinkMarker
{
    internal sealed class LinkMarker : MapItemMarkerBase<LinkMapItem>
    {
        /// <summary>
        /// Double-click is offered only in setup mode, and then only if the base also allows it.
        /// </summary>
        public override bool SupportsDoubleClick
        {
            get
            {
                return IsApplicationInSetupMode && base.SupportsDoubleClick;
            }
        }

        public LinkMarker([NotNull] IItemsMapLayerOverlay host, LinkMapItem linkMapItem, IThinkGeoMapExtentManager mapExtentManager, IGisMapViewModel viewModel) :
            base(host, linkMapItem, linkMapItem.Position.FromLatLongToBing(), mapExtentManager, viewModel)
        {
            // Clearing the image leaves the LinkMarkerContent as the marker's only visual.
            ImageSource = null;
           
            var linkMarkerEditControl = new LinkMarkerContent(MapItem);
            SetupActiveInteractionStateBinding(linkMarkerEditControl, Model);
            Content = linkMarkerEditControl;

            // Content is assigned first so that OnStartEditMode can find it when the item starts
            // in edit mode.
            if (MapItem.IsEditMode)
            {
                OnStartEditMode();
            }
        }

        private void GotoDestination()
        {
            // SingleOrDefault gives null when no location has the target id, and throws if more
            // than one does.
            var destinationLocationMapItem = Model.Locations.SingleOrDefault(x => x.Id == MapItem.TargetLocationId);
            if (destinationLocationMapItem != null)
            {
                ViewModel.NavigateTo(destinationLocationMapItem, true);
            }
            else
            {
                // The message uses the layer's shared invalid-destination id.
                Host.Host.HostController.Workroom.WindowManager.ControllerManager.ClientMessageController.AddMessage(Strings.LinkMarkerInvalidDestinationMessage,
                    ClientMessagePriority.High, LinkItemsMapLayer.InvalidDestinationMessageId);
            }

            // The click is tracked whether navigation happened or the error message was posted.
            ClientControl.Instance.TelemetryClient.TrackEvent("Link marker clicked");
        }

        protected override void Marker_OnMouseLeftButtonClicked(object sender, InputEventArgs e)
        {
            // The base handling runs in every mode; navigation follows only outside setup mode.
            base.Marker_OnMouseLeftButtonClicked(sender, e);
            
            if (IsApplicationInSetupMode)
            {
                return;
            }

            GotoDestination();
        }

        protected override void OnStartEditMode()
        {
            // The pattern match turns both edit hooks into no-ops if Content is not a
            // LinkMarkerContent.
            if (Content is LinkMarkerContent linkMarkerContent)
            {
                linkMarkerContent.OpenEditControl();
            }
        }

        protected override void OnEndEditMode()
        {
            if (Content is LinkMarkerContent linkMarkerContent)
            {
                linkMarkerContent.CloseEditControl();
            }
        }
    }
}
