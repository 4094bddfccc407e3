/*
 * Extension methods that keep item selection and cluster markers in step. The whole-overlay
 * helpers deselect items through the layers or through the model controller. SelectInCluster and
 * DeselectInCluster change the items of one cluster marker, then recompute its IsSelected and
 * IsPartiallySelected flags from those items.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    public static class ClusterSelectionHelper
    {
        internal static void DeselectAllExcept(this IClusteringOverlay overlay, MapItemLayer theLayer)
        {
            // Only items already selected in the other layers are touched; theLayer keeps its
            // selection.
            foreach (var layer in overlay.Model.Layers.Where(layer => layer != theLayer))
            {
                var mapItems = layer.GetSelectedItems();
                mapItems.ForEach(item => item.Deselect());
            }
        }

        internal static void DeselectAll(this IClusteringOverlay overlay)
        {
            // Items are deselected first so that the cluster refresh that follows sees the cleared
            // state.
            overlay.Model.ModelController.DeselectAllMapItems();
            overlay.UpdateClusterSelections();
        }

        internal static bool SelectInCluster<TMapItem>(this ClusterMarkerBase<TMapItem> cluster, Func<TMapItem, bool> itemsSelector, SelectionOptions options )
            where TMapItem : class, IPointMapItem
        {
            var selected = false;
            foreach (var mapItem in cluster.MapItems)
            {
                var item = (TMapItem)mapItem;
                // Items that are already selected, not selectable or rejected by the selector are
                // skipped. The method returns true only if at least one item became selected here.
                if (!item.IsSelected&&item.CanSelect && itemsSelector(item))
                {
                    item.Select(options);
                    selected = true;
                }
            }

            // With 2 of 3 items selected, IsSelected is false and IsPartiallySelected is true;
            // with 3 of 3, IsSelected is true. An empty cluster counts as fully selected, since 0
            // equals 0.
            cluster.IsSelected = cluster.MapItems.Count(i => i.IsSelected) == cluster.MapItems.Count;
            cluster.IsPartiallySelected = !cluster.IsSelected && cluster.MapItems.Any(i => i.IsSelected);
            return selected;
        }

        internal static void DeselectInCluster<TMapItem>(this ClusterMarkerBase<TMapItem> cluster, Func<TMapItem, bool> itemsSelector)
            where TMapItem : class, IPointMapItem
        {
            var partOfSelected = false;
            foreach (var mapItem in cluster.MapItems)
            {
                var item = (TMapItem)mapItem;
                if (item.IsSelected)
                {
                    // Selected items that the selector rejects stay selected and mark the cluster
                    // as partially selected. Whatever happens, the cluster is never left marked as
                    // fully selected.
                    if (!itemsSelector(item))
                    {
                        partOfSelected = true;
                        continue;
                    }
                    item.Deselect();
                }
            }

            cluster.IsSelected = false;
            cluster.IsPartiallySelected = partOfSelected;
        }
    }
}
