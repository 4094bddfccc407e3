/*
 * Keeps map layers in a requested z-order. EnsureLayersOrderIsValidBy moves items inside the
 * shared LayersCollection to the indexes given by LP entries (index, layer id, name).
 * UpdateLayersOrderFromMapping writes the same indexes into the Order fields of layer data
 * records. SortLayersByOrderAndTypes ranks LayerPlacement values with LayerPlacementComparer and
 * renumbers them consecutively.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.Controllers.MapMode.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;
using SDC = VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class MapLayerZOrderHelper
    {
        private readonly LayersCollection _layers;

        /// <summary>
        /// Matches the 20000 offset that LayerPlacementComparer adds for building placements.
        /// </summary>
        public const int BaseBuildingLayerWeight = 20000; //to be consistent with the one on the server side

        [DebuggerStepThrough]
        public MapLayerZOrderHelper([NotNull] LayersCollection mapLayers)
        {
            mapLayers.NullCheck(nameof(mapLayers));

            _layers = mapLayers;
        }

        public bool EnsureLayersOrderIsValidBy(IEnumerable<LP> layerIdToOrderMapping)
        {
            List<LP> orderedPairs = layerIdToOrderMapping.ToList();
            // All indexes are checked before anything moves, so a bad entry throws and leaves the
            // collection untouched.
            if( orderedPairs.Any( i => i.Index < 0 || i.Index > _layers.Count ) )
                throw new ArgumentOutOfRangeException( nameof( layerIdToOrderMapping ), "Order-value is out of range for one or more elements" );

            // Entries are applied from the lowest target index upward. For example, with [A,B,C]
            // and the mapping C→0, A→1, C moves from 2 to 0 giving [C,A,B]; A is then already at
            // 1, and the method returns true.
            orderedPairs.Sort((l, r) => l.Index.CompareTo(r.Index));

            //Handles moving items around within the collection (following MSDN guidelines for changinge order on ObservableCollections)
            //Basically an insertion sort on the observable collection
            bool changed = false;
            for( int i = 0; i < orderedPairs.Count; i++ )
            {
                // The current position is looked up again on each pass because earlier Move calls
                // shift the items.
                int oldIdx = IndexOf(_layers, orderedPairs[i].LayerId);
                int newIdx = orderedPairs[i].Index;
                if( oldIdx != newIdx )
                {
                    _layers.Move(oldIdx, newIdx);
                    changed = true;
                }
            }
            return changed;
        }

        private int IndexOf(LayersCollection layers, Guid idToLocate)
        {
            for( int i = 0; i < layers.Count; i++ ) if( layers[i].Id == idToLocate ) return i;
            // A layer id that is not in the collection throws instead of returning a sentinel
            // index.
            throw new ArgumentOutOfRangeException( nameof( idToLocate ) );
        }


        public struct LP
        {
            public int Index { get; }
            public Guid LayerId { get; }
            public string LayerName { get; }

            public LP( int index, Guid layerId, string layerName )
            {
                Index = index;
                LayerId = layerId;
                LayerName = layerName;
            }
        }

        /// <summary>
        /// Update the order in the target array based on the corresponding order in the mapping provided.
        /// Returns true if changes where made
        /// </summary>
        public static bool UpdateLayersOrderFromMapping(SDC.Layer.MapLayerData[] targetLayersData, IEnumerable<LP> layerIdToOrderMapping )
        {
            bool changed = false;
            foreach( var lp in layerIdToOrderMapping )
            {
                // First throws if no record has the mapped id. The Order field is only written
                // when it differs, so the return value reports real changes.
                var targetMapLayerData = targetLayersData.First( mld => mld.Id == lp.LayerId );
                if( targetMapLayerData.Order != lp.Index )
                {
                    targetMapLayerData.Order = lp.Index;
                    changed = true;
                }
            }
            return changed;
        }

        internal static IEnumerable<LayerPlacement> SortLayersByOrderAndTypes( List<LayerPlacement> unorderedLayers )
        {
            LayerPlacement[] layers = unorderedLayers.ToArray();
            // Sorted by computed weight; equal weights fall back to layer name, compared ordinally
            // in reverse.
            Array.Sort( layers, new LayerPlacementComparer() );
            // Positions are reassigned as 0, 1, 2, … in sorted order. Select is lazy, so new
            // LayerPlacement values are built each time the result is enumerated.
            return layers.Select( ( l, i ) => new LayerPlacement { Layer = l.Layer, Position = i, PlacementType = l.PlacementType } );
        }
    }
}
