/*
 * Keeps marker selection on the map's items overlay in step with clustering and in-place editing.
 * StartSelection clears the previous selection unless the options add to it. OnMarkerSelected then
 * selects or toggles each picked marker, and EndSelection finishes the gesture. In setup mode with
 * a single selected item, that item is excluded from clustering and its marker, if editable,
 * starts in-place editing. Otherwise, selected editable markers stop editing and every non-cluster
 * marker is handed back to its clustering indexer. Selection state lives in the model controller;
 * the helper only keeps references to the controller and the overlays manager.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.RemoteClient.GisMapData;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.GisMapData.Common.Indexer;
    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
    using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
    using VideoOS.UI.Common.WPF.Annotations;
    using VideoOS.Utilities.Validation;

    internal class SelectionHelper : ISelectionHelper
    {
        [NotNull]
        private readonly IGisMapModelController _modelController;

        [NotNull]
        private readonly IThinkGeoOverlaysManager _overlaysManager;

        internal SelectionHelper([NotNull] IGisMapModelController modelController, [NotNull] IThinkGeoOverlaysManager overlaysManager)
        {
            modelController.NullCheck(nameof(modelController));
            overlaysManager.NullCheck(nameof(overlaysManager));

            _modelController = modelController;
            _overlaysManager = overlaysManager;
        }

        public void StartSelection(SelectionOptions selectionOptions)
        {
            // An additive selection keeps what is already selected; any other selection first
            // deselects every map item.
            if (!selectionOptions.AddToExistingSelection)
            {
                ResetSelection();
            }
        }

        public bool OnMarkerSelected(IItemsMapLayerOverlay source, IMarker marker, SelectionOptions options)
        {
            // Carries the result of Select or Deselect back to the caller; it stays false for
            // Rectangle selections and for markers that are not selectable.
            var invertUniqueProblems = false;

            switch (options.SelectionType)
            {
                case SelectionType.Fence:
                    {
                        if (options.AddToExistingSelection)
                        {
                            // The overlay of the first selected item decides where an additive
                            // fence selection may act, and the source overlay is used when nothing
                            // is selected. A marker on a different overlay than the current
                            // selection is left unchanged.
                            var currentOverlay = GetOverlayFor(_modelController.SelectedItems.FirstOrDefault()) ?? source;
                            if (currentOverlay == source)
                            {
                                invertUniqueProblems = Invert(marker, options);
                            }
                        }
                        else
                        {
                            // Keeps this marker's already selected items while deselecting
                            // everything else. Because AddToExistingSelection is false here,
                            // SelectOrInvert then always selects.
                            ResetSelection(marker);
                            invertUniqueProblems = SelectOrInvert(marker, options);
                        }

                        source.Host.UpdateClusterSelections();
                    }

                    // Only fence selections re-evaluate in-place editing for the source overlay;
                    // Rectangle does nothing and any other type throws.
                    StartStopInPlaceEdit(source);
                    break;
                case SelectionType.Rectangle:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return invertUniqueProblems;
        }

        public void OnWorkSpaceStateChanged(IItemsMapLayerOverlay source)
        {
            StartStopInPlaceEdit(source);
        }

        public void EndSelection()
        {
            if (CanInPlaceEdit(_modelController))
            {
                // Editing is started on the map control's items overlay only when setup mode and a
                // single selection allow it; nothing is ended here.
                StartStopInPlaceEdit(_overlaysManager.MapControl.ItemsOverlay);
            }
        }

        [CanBeNull]
        private IItemsMapLayerOverlay GetOverlayFor([CanBeNull] ISelectableMapItem mapItem)
        {
            if (mapItem == null)
            {
                return null;
            }

            return _overlaysManager.GetOverlayFor(mapItem.MapItem);
        }

        /// <summary>
        /// Setup mode plus a single selected item; StartStopInPlaceEdit relies on this before
        /// calling Single().
        /// </summary>
        private bool CanInPlaceEdit(IGisMapModelController modelController)
        {
            return modelController.IsApplicationInSetupMode && modelController.SelectedItems.IsSingleItem();
        }

        private static void IncludeIntoClustering(List<ISelectableMarker> markers)
        {
            // Groups the map items of all given markers by the indexer of their layer, skipping
            // layers that host none. Each indexer then gets one IncludeExcludedItems call. For
            // example, items on layers A, A and B give two calls.
            var clusterBuildings = markers.SelectMany(i => i.MapItems)
                .Where(i => i.Layer is IIndexerHost)
                .GroupBy(i => ((IIndexerHost)i.Layer).Indexer);
            clusterBuildings.ForEach(i => i.Key.IncludeExcludedItems(i.Select(j => j)));
        }

        /// <summary>
        /// Items whose layer is not an indexer host, or whose indexer is null, are silently
        /// skipped.
        /// </summary>
        private static void ExcludeFromClustering(IPointMapItem mapItem)
        {
            (mapItem.Layer as IIndexerHost)?.Indexer?.ExcludeFromClustering(new[] { mapItem });
        }

        /// <summary>
        /// Plain toggle. A selected marker is deselected, and a non-cluster marker's items rejoin
        /// clustering; an unselected marker is selected.
        /// </summary>
        private bool Invert(IMarker marker, SelectionOptions options)
        {
            if (marker is ISelectableMarker clusterItem)
            {
                if (clusterItem.IsSelected)
                {
                    var result = clusterItem.Deselect(options);

                    if (!(marker is IClusterMarker))
                    {
                        IncludeIntoClustering(new List<ISelectableMarker> { clusterItem });
                    }

                    return result;
                }

                return clusterItem.Select(options);
            }

            return false;
        }

        /// <summary>
        /// Unlike Invert, this deselects only during an additive selection; otherwise an already
        /// selected marker is selected again.
        /// </summary>
        private bool SelectOrInvert(IMarker marker, SelectionOptions options)
        {
            if (marker is ISelectableMarker clusterItem)
            {
                if (options.AddToExistingSelection && clusterItem.IsSelected)
                {
                    var result = clusterItem.Deselect(options);

                    if (!(marker is IClusterMarker))
                    {
                        IncludeIntoClustering(new List<ISelectableMarker> { clusterItem });
                    }

                    return result;
                }

                return clusterItem.Select(options);
            }

            return false;
        }

        public void ResetSelection([CanBeNull] IMarker marker = null)
        {
            if (marker != null)
            {
                // Expects every map item of the marker to be an ISelectableMapItem, because the
                // cast inside Where applies to each item.
                var currentSelection = marker.MapItems.Where(i => ((ISelectableMapItem)i).IsSelected).Cast<ISelectableMapItem>();
                _modelController.DeselectAllMapItemsExcept(currentSelection);
            }
            else
            {
                _modelController.DeselectAllMapItems();
            }
        }

        /// <summary>
        /// Returns false only when the single selected item has no marker on the target overlay;
        /// the other branch always returns true.
        /// </summary>
        private bool StartStopInPlaceEdit(IItemsMapLayerOverlay target)
        {
            if (CanInPlaceEdit(_modelController))
            {
                var mapItem = _modelController.SelectedItems.Single().MapItem;
                var markerId = mapItem.Id.ToString();
                // Exclusion happens even when the marker is not on the target overlay.
                ExcludeFromClustering(mapItem);

                if (target.Markers.Contains(markerId))
                {
                    var marker = target.Markers[markerId];

                    if (marker is IInPlaceEditable inPlaceEditable)
                    {
                        inPlaceEditable.BeginInPlaceEdit();
                    }

                    return true;
                }
            }
            else
            {
                var actualTarget = target;
                var markersForClustering = new List<ISelectableMarker>();

                foreach (var marker in actualTarget.Markers.OfType<ISelectableMarker>().ToList())
                {
                    // Only selected editable markers end editing, but every non-cluster marker,
                    // selected or not, is collected for re-clustering.
                    if (marker.IsSelected)
                    {
                        if (marker is IInPlaceEditable inPlaceEditable)
                        {
                            inPlaceEditable.EndInPlaceEdit();
                        }
                    }

                    if (!(marker is IClusterMarker))
                    {
                        markersForClustering.Add(marker);
                    }
                }

                IncludeIntoClustering(markersForClustering);

                return true;
            }

            return false;
        }
    }
}
