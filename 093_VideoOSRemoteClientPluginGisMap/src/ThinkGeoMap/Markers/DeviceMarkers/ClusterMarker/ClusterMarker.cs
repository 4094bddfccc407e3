/*
 * Draws a map marker that stands for a cluster of point map items. When a cluster is assigned, it
 * shows the item count as text and, for ordinary clusters, a device-type icon taken from a static
 * table keyed by the layer's cluster icon id; super clusters get no icon. A single click on a
 * selected super cluster opens a details popup, and a double click zooms the map to the cluster's
 * items. Dragging starts a camera drag of the selected cameras, except in setup mode, where the
 * cursor shows the drag is refused.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.UI.Common.WPF.Annotations;
using CanBeNullAttribute = VideoOS.UI.Common.WPF.Annotations.CanBeNullAttribute;
using Cursors = System.Windows.Input.Cursors;
using VideoOS.RemoteClient.GisMapData;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.ClusterMarker
{
    public class ClusterMarker : ClusterMarkerBase<IPointMapItem>
    {
        /// <summary>
        /// Built once, when the type is first initialized, from resources looked up on the
        /// application's main window. A resource that cannot be found is stored as a null entry.
        /// </summary>
        private static readonly Dictionary<Guid, ImageSource> _idToClusterImage = new Dictionary<Guid, ImageSource>
        {
            { CameraItemsMapLayer.ClusterImageId , GetImage("ImgGisMapClusterCameraIcon") },
            { InputItemsMapLayer.ClusterImageId , GetImage("ImgGisMapClusterInputIcon") },
            { OutputItemsMapLayer.ClusterImageId , GetImage("ImgGisMapClusterOutputIcon") },
            { MicrophoneItemsMapLayer.ClusterImageId , GetImage("ImgGisMapClusterMicrophoneIcon") },
            { GisMapData.MapLayers.AccessControl.AccessUnitMapLayer.ClusterImageId , GetImage("ImgGisMapClusterAccessControlIcon") },
        };

        /// <summary>
        /// The marker reacts only in these two interaction states. The property is sealed so
        /// subclasses cannot change the set.
        /// </summary>
        protected sealed override InteractionState[] ActiveInteractionStates { get; } = { InteractionState.None, InteractionState.FromObjectModelSelection };

        [NotNull]
        public string Text { get; internal set; } = string.Empty;

        /// <summary>
        /// The content control is given its interaction-state binding before it becomes the
        /// marker's content.
        /// </summary>
        public ClusterMarker(IClusteringOverlay host, [NotNull] IPointMapItem mapItem, PointShape position, [NotNull] IThinkGeoMapExtentManager mapExtentManager, [NotNull] IGisMapViewModel viewModel)
            : base(host, mapItem, position, mapExtentManager, viewModel)
        {
            // A cluster marker draws nothing through the base image; its visuals come from the
            // content control and the Icon property.
            ImageSource = null;
            var content = new ClusterMarkerContent(this, mapExtentManager);
            SetupActiveInteractionStateBinding(content, Model);
            Content = content;
        }

        /// <summary>
        /// Call order matters: the base stores the cluster first, and only then are Text and Icon
        /// derived from it. Passing null leaves an empty Text and no Icon.
        /// </summary>
        public override void SetMapItemCluster([CanBeNull] MapItemCluster cluster)
        {
            base.SetMapItemCluster(cluster);

            // For example, a cluster of 12 items gives "12", formatted with the invariant culture
            // so digits never depend on locale.
            Text = MapItemCluster?.MapItems.Count.ToString(CultureInfo.InvariantCulture) ?? string.Empty;

            Icon = null;
            if (MapItemCluster is not null && !MapItemCluster.IsSuperCluster)
            {
                // The icon comes from the layer of the first item, so every item is treated as
                // sharing that layer's icon type. First needs a non-empty cluster here.
                Icon = GetClusterImageFor(((GisMapData.Common.Indexer.IIndexerHost)MapItemCluster.MapItems.First().Layer).ClusterIconId);
            }

            // IsSuperCluster is raised as well, because bindings on it must follow the new
            // cluster.
            OnPropertyChanged(nameof(IsSuperCluster));
            OnPropertyChanged(nameof(Icon));
            OnPropertyChanged(nameof(Text));
        }
        public override bool SupportsDragDrop => true;

        /// <summary>
        /// Returns null for an id that has no table entry, or whose resource was missing.
        /// </summary>
        private ImageSource GetClusterImageFor(Guid clusterIconId)
        {
            _idToClusterImage.TryGetValue(clusterIconId, out var imageSource);

            return imageSource;
        }
        /// <summary>
        /// Returns null when the main window has no resource with this key, instead of letting the
        /// lookup exception escape.
        /// </summary>
        [CanBeNull]
        protected static ImageSource GetImage(string resName)
        {
            try
            {
                return (BitmapImage)GetMainWindow().FindResource(resName);
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
                return null;
            }
        }

        private static Window GetMainWindow()
        {
            return System.Windows.Application.Current.MainWindow;
        }

        [CanBeNull]
        public ImageSource Icon { get; private set; }
        protected override void Marker_OnMouseLeftButtonClicked(object sender, InputEventArgs e)
        {
            base.Marker_OnMouseLeftButtonClicked(sender, e);

            if (IsSelected && IsSuperCluster)
            {
                (Content as ClusterMarkerContent)?.OpenDetailsPopup();
            }
        }
        /// <summary>
        /// Zooms to the bounding rectangle of all items in the cluster, which usually spreads them
        /// out enough to show separately.
        /// </summary>
        protected override void Marker_OnMouseLeftButtonDoubleClicked(object sender, InputEventArgs e)
        {
            base.Marker_OnMouseLeftButtonDoubleClicked(sender, e);

            Host.Host.HostController.MapExtentManager.ZoomToMapRect(MapItems.GetMapRectangle(), true);
        }
        /// <summary>
        /// In setup mode the drag is not passed on: the cursor only signals it is refused.
        /// Otherwise a camera drag starts only when the content is selected and at least one camera
        /// is selected. All selected cameras are dragged, not just the ones in this cluster.
        /// </summary>
        protected override void Marker_OnDraggingStarted(object sender, InputEventArgs e)
        {
            base.Marker_OnDraggingStarted(sender, e);

            if (IsApplicationInSetupMode)
            {
                Cursor = Cursors.No;
                return;
            }

            if (!IsApplicationInSetupMode && IsContentSelected && Host.Model.ModelController.SelectedItems.OfType<CameraMapItem>().Any())
            {
                Host.Model.ModelController.StartCameraDrag(this, Host.Model.ModelController.SelectedItems.OfType<CameraMapItem>());
            }
        }
        /// <summary>
        /// Left empty, so no extra work is done for each dragging step once the drag has started.
        /// </summary>
        protected override void Marker_OnDragging(object sender, MouseInputDraggingEventArgs e)
        {
        }
    }
}
