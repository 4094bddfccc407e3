/*
 * Puts a cluster of DRARIVEL items on the map as a marker. The marker's look comes entirely from
 * ClusterDrarivelItemMarkerContent, which is bound to the item. Raising the marker above others is
 * passed to the host overlay by the marker's id. Its context menus come from two resource keys,
 * and drag and drop is turned off.
 */
using System;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.ClusterDrarivelItemMarker
{
    /// <summary>
    /// Marker for a cluster of DRARIVEL items. The base class receives the item position converted from
    /// latitude/longitude to Bing coordinates.
    /// </summary>
    internal class ClusterDrarivelItemMarker : MapItemMarkerBase<DrarivelMapItem>, IDrarivelItemMarker, IDisposable
    {
        public bool PresentInData { get; set; }

        public ClusterDrarivelItemMarker(
            [NotNull] IItemsMapLayerOverlay host,
            [NotNull] DrarivelMapItem drarivelMapItem,
            [NotNull] IThinkGeoMapExtentManager mapExtentManager,
            [NotNull] IGisMapViewModel viewModel
        )
            : base(
                host,
                drarivelMapItem,
                drarivelMapItem.Position.FromLatLongToBing(),
                mapExtentManager,
                viewModel)
        {
            // No image source is set; the cluster visual comes entirely from
            // ClusterDrarivelItemMarkerContent.
            ImageSource = null;
            var content = new ClusterDrarivelItemMarkerContent(drarivelMapItem);
            // Links the content to the model through the base class's interaction-state binding
            // before the content is set as the marker's Content.
            SetupActiveInteractionStateBinding(content, Model);
            Content = content;
        }

        internal override void MoveToTop()
        {
            // The host owns the stacking order of markers, so the marker only passes its id.
            Host.MoveToTop(Id);
        }

        /// <summary>
        /// These strings are resource lookup keys and must match the resource dictionary entries
        /// character for character, as spelled.
        /// </summary>
        protected override string ContextMenuResourceKey => "ContextMenuClusterDrarivelMapItem";
        protected override string ContextMenuSetupResourceKey => "ContextMenuClusteDrarivelMapItemSetup";

        /// <summary>
        /// Always false, so cluster markers can't be dragged and dropped in any state.
        /// </summary>
        public override bool SupportsDragDrop
        {
            get { return false; }
        }

        public void RemoveDrarivelMapItem()
        {
        }
    }
}
