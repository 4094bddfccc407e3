/*
 * Map marker for a cluster of camera map items. The constructor creates a
 * ClusterCameraMarkerContent bound to this marker, hooks its interaction-state binding and makes
 * it the marker's content. A double-click outside setup previews every clustered camera, and a
 * drag starts a camera drag for the whole cluster. ZoomToCommand fits the map extent to the
 * bounding box of the cameras' positions.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ThinkGeo.MapSuite.Shapes;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.CameraMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Base;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Plugin.ServerCommunication;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.ClusterCameraMarker
{
    internal class ClusterCameraMarker: ClusterMarkerBase<CameraMapItem> { 
        public DelegateCommand ZoomToCommand { get; private set; }

        /// <summary>
        /// Only the pointer-entered and selected states count as active for the interaction
        /// binding.
        /// </summary>
        protected sealed override InteractionState[] ActiveInteractionStates { get; } =
            new[] {InteractionState.PointerEntered, InteractionState.Selected};

        public ClusterCameraMarker(CameraOverlay host, IThinkGeoMapExtentManager mapExtentManager,
            IGisMapViewModel viewModel)
            : base(host, mapExtentManager, viewModel)
        {
            // The image source is cleared because the marker draws its content control instead.
            ImageSource = null;

            var clusterCameraMarkerContent = new ClusterCameraMarkerContent(this);
            // The binding is set up on the content before the content is assigned to the marker.
            SetupActiveInteractionStateBinding(clusterCameraMarkerContent, Model);
            Content = clusterCameraMarkerContent;
            ZoomToCommand = new DelegateCommand(_ => ContextMenuZoomToCommand());
        }

        protected override void OnLeftMouseDoubleClick_NotInSetup(object sender, System.Windows.Input.MouseButtonEventArgs args)
        {
            Host.MapLayer.Model.ModelController.ShowPreviewOfCameras(MapItems);
        }


        protected override void OnDragStart_NotInSetup(object sender)
        {
            // An empty cluster starts no drag. Otherwise the first item's layer model controller
            // starts the drag for all items.
            MapItems.FirstOrDefault()
                ?.Layer.Model.ModelController.StartCameraDrag(this, MapItems);
        }

        protected override string ContextMenuResourceKey => "ContextMenuClusterCameraMapItem";
        protected override string ContextMenuSetupResourceKey => "ContextMenuClusterCameraMapItemSetup";


        /// <summary>
        /// Builds corners from the extreme positions. min takes the smallest longitude and the
        /// largest latitude, the north-west corner; max takes the opposite corner. Cameras at (lon
        /// 10, lat 50) and (lon 12, lat 48) give min (10, 50) and max (12, 48). LINQ Min/Max throw
        /// on an empty MapItems.
        /// </summary>
        protected void ContextMenuZoomToCommand()
        {
            MapPoint min = new MapPoint()
            {
                Longitude = MapItems.Min(mapItem => mapItem.Position.Longitude),
                Latitude = MapItems.Max(mapItem => mapItem.Position.Latitude),
                Altitude = 0
            };
            MapPoint max = new MapPoint()
            {
                Longitude = MapItems.Max(mapItem => mapItem.Position.Longitude),
                Latitude = MapItems.Min(mapItem => mapItem.Position.Latitude),
                Altitude = 0
            };

            RectangleShape rectangleToZoom = new MapRectangle(min, max).ToRectangleShapeMeters();
            // Enlarge the area a bit; the min/max returns the cameras real pos. not the clusterpos.
            rectangleToZoom.ScaleUp(10);
            // Assigning the extent manager's current extent moves the map to the rectangle.
            _mapExtentManager.CurrentExtentInMeters = rectangleToZoom;
        }
    }
}
