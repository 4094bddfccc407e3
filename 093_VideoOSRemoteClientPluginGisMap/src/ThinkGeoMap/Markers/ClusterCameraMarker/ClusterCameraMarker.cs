/*
 * Map marker that stands for a cluster of camera map items and is active in the Browse and Setup
 * interaction states. Instead of a static image it shows a ClusterCameraMarkerContent bound to the
 * marker. Outside setup, a double-click asks the model controller to preview every camera in the
 * cluster, and a drag starts a camera drag of the whole cluster. The zoom command fits the map
 * extent to the cluster's cameras.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using RectangleShape = ThinkGeo.MapSuite.Shapes.RectangleShape;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.ClusterCameraMarker
{
    internal class ClusterCameraMarker : ClusterMarkerBase<CameraMapItem>
    {
        public DelegateCommand ZoomToCommand { get; private set; }

        /// <summary>
        /// The marker reacts only in these two states.
        /// </summary>
        protected sealed override InteractionState[] ActiveInteractionStates { get; } = new InteractionState[] { InteractionState.Browse, InteractionState.Setup };

        public ClusterCameraMarker(CameraOverlay host, IThinkGeoMapExtentManager mapExtentManager, IGisMapViewModel viewModel)
            :base(host, mapExtentManager, viewModel)
        {
            // don't set a static image, we use the ClusterCameraMarkerContent as content not the image
            ImageSource = null;

            var cameraMarkerContent = new CameraMarker.ClusterCameraMarkerContent(this);
            SetupActiveInteractionStateBinding(cameraMarkerContent, Model);
            Content = cameraMarkerContent;
            // The command parameter is ignored.
            ZoomToCommand = new DelegateCommand(o => ContextMenuZoomToCommand());
        }

        protected override void OnLeftMouseDoubleClick_NotInSetup(object sender, MouseButtonEventArgs args)
        {
            // Passes every camera in the cluster, not just one.
            Host.MapLayer.Model.ModelController.ShowPreviewOfCameras(MapItems);
        }

        protected override void OnDragStart_NotInSetup(object sender)
        {
            // if there is no camera in the map items than the mouse must have left the area while pressing
            MapItems.FirstOrDefault()?.Layer.Model.ModelController.StartCameraDrag(this, MapItems);
        }

        protected override string ContextMenuResourceKey => "ContextMenuClusterCameraMapItem";

        protected override string ContextMenuSetupResourceKey => "ContextMenuClusterCameraMapItemSetup";

        protected void ContextMenuZoomToCommand()
        {
            // The box corners come from the minimum and maximum longitude and latitude over the
            // cluster's items, with altitude fixed at 0.
            var lowerLeft = new MapPoint()
            {
                Longitude = MapItems.Min(mapItem => mapItem.Position.Longitude),
                Latitude = MapItems.Max(mapItem => mapItem.Position.Latitude),
                Altitude = 0.0
            };

            var upperRight = new MapPoint()
            {
                Longitude = MapItems.Max(mapItem => mapItem.Position.Longitude),
                Latitude = MapItems.Min(mapItem => mapItem.Position.Latitude),
                Altitude = 0.0
            };

            // Converted to a ThinkGeo RectangleShape in meters, the unit CurrentExtentInMeters
            // takes.
            var boundingBox = new MapRectangle(lowerLeft, upperRight).ToRectangleShapeMeters();

            // scale the bounding box
            boundingBox.ScaleUp(10.0);

            // Setting the extent manager's current extent moves the map to the enlarged box.
            _mapExtentManager.CurrentExtentInMeters = boundingBox;
        }
    }
}
