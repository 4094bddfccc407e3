using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    /// <summary>
    /// This is a struct with public fields, so changing a copy taken from a list or array leaves
    /// the stored element unchanged.
    /// </summary>
    public struct LayerPlacement : IComparable<LayerPlacement>
    {
        private static readonly LayerPlacementComparer _comparer = new LayerPlacementComparer();

        // I WISH these weren't mutable, but it was simple to accomplish sorting
        public int Position;
        public MapLayer Layer;
        public LayerPlacementType PlacementType;

        public LayerPlacement( int position, [NotNull] MapLayer layer, LayerPlacementType placementType )
        {
            layer.NullCheck(nameof(layer));

            Position = position;
            Layer = layer;
            PlacementType = placementType;
        }

        /// <summary>
        /// Delegates to LayerPlacementComparer, so CompareTo and the comparer always agree.
        /// </summary>
        public int CompareTo( LayerPlacement other )
        {
            return _comparer.Compare( this, other );
        }

        public override string ToString()
        {
            return FormattableString.Invariant( $"pos:{Position} Layer:{Layer.Name} [{Layer.GetType().Name}] type:{PlacementType}" );
        }
    }

    /// <summary>
    /// Sorts by ascending weight; lower weights come first. Fixed base maps use 0 to 2, custom
    /// layers start at 300, buildings get 20000 more, and fixed item layers use 40000 to 40010.
    /// </summary>
    class LayerPlacementComparer : IComparer<LayerPlacement>
    {
        const int _baseCustomLayerWeight = 300;
        const int _baseMapItemLayerWeight = 40000; //hardcoded to be consistent with the number on the server side
        const int _baseBuildingLayerWeight = 20000;

        /// <summary>
        /// Negative positions map into the 100 weights just below _baseMapItemLayerWeight.
        /// </summary>
        const int _newCustomLayersDynamicRange = 100;
        //the default layers have the following weights hardcoded as fixed values
        static Dictionary<Type, int> xlatLayersWeights = new Dictionary<Type, int>
        {
            { typeof(OpenStreetMapLayer), 0 },
            { typeof(BingMapLayer), 1 },
            { typeof(GoogleMapLayer), 2 },
            { typeof(BuildingMapLayer), _baseMapItemLayerWeight },
            { typeof(MapLayers.ViewZones.ViewZoneItemsMapLayer), _baseMapItemLayerWeight + 1 },
            { typeof(DrarivelItemsMapLayer), _baseMapItemLayerWeight + 2 },
            { typeof(MapLayers.Locations.LocationItemsMapLayer), _baseMapItemLayerWeight + 3 },
            { typeof(MapLayers.Microphones.MicrophoneItemsMapLayer), _baseMapItemLayerWeight + 4 },
            { typeof(MapLayers.Inputs.InputItemsMapLayer), _baseMapItemLayerWeight + 5 },
            { typeof(MapLayers.Outputs.OutputItemsMapLayer), _baseMapItemLayerWeight + 6 },
            { typeof(MapLayers.Cameras.CameraItemsMapLayer), _baseMapItemLayerWeight + 7 },
            { typeof(MapLayers.Links.LinkItemsMapLayer), _baseMapItemLayerWeight + 8 },
            { typeof(MapLayers.LegacyLinks.LegacyLinkItemsMapLayer), _baseMapItemLayerWeight + 9 },
            { typeof(MapLayers.AccessControl.AccessUnitMapLayer), _baseMapItemLayerWeight + 10 },
        };

        public int Compare( LayerPlacement x, LayerPlacement y )
        {
            int xWeight = CalculateWeight(x);
            int yWeight = CalculateWeight(y);

            int r = xWeight.CompareTo(yWeight);
            if( r != 0 ) return r;
            // The arguments are swapped, so layers with equal weight sort by name in descending
            // ordinal order.
            r = string.Compare(y.Layer.Name, x.Layer.Name, StringComparison.Ordinal);
            return r;
        }

        private int CalculateWeight(LayerPlacement lp)
        {
            int weight = 0;
            if( lp.Layer is IFixedZOrderMapLayer ) //could be handled by the Enum as well....
            {
                // The lookup uses the exact runtime type, so a fixed-order subclass missing from
                // the table throws here.
                if( !xlatLayersWeights.ContainsKey( lp.Layer.GetType() ) ) throw new ArgumentException( $"Unknown MapLayer type ({lp.Layer.GetType().Name}).", "lp.Layer" );
                weight = xlatLayersWeights[ lp.Layer.GetType() ];
            }
            else
            {
                // >= 0 is what was specified by the user -> new layers from the server will have a positive weight
                // negative options are used for items in the map.  They are looked at like "new layers" and also updated the same range
                if(lp.Position >= 0)
                {
                    // Example: Position 5 gives weight 305.
                    weight = lp.Position + _baseCustomLayerWeight;
                }
                else
                {
                    // Example: Position -3 gives 3 + 40000 - 100 = 39903, below the item layers
                    // while |Position| stays under 100; -150 gives 40050, which falls among them.
                    // Math.Abs throws OverflowException for int.MinValue.
                    weight = Math.Abs(lp.Position) + _baseMapItemLayerWeight - _newCustomLayersDynamicRange;
                }

                if ( lp.PlacementType == LayerPlacementType.Building )
                {
                    // Example: a building at Position 5 weighs 20305; a building at Position -3
                    // weighs 59903, above every fixed item layer.
                    weight += _baseBuildingLayerWeight; // buildings are placed above the other custom layers
                }
            }

            return weight;
        }
    }
}
