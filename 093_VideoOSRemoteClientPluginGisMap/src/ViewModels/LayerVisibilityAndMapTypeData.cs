/*
 * Flyout row for a geographic layer that offers several map types, with a list of those types
 * bound for selection. The constructor copies the layer's type pairs into MapTypes and sets
 * SelectedMapType from the layer. The setter writes a new choice back to the layer, but only when
 * the layer's value differs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// LayerVisibilityItemData with additional <see cref="MapTypes"/>
    /// </summary>
    public class LayerVisibilityAndMapTypeData : LayerVisibilityItemData
    {
        public ObservableCollection<KeyValuePair<int, string>> MapTypes { get; } = new ObservableCollection<KeyValuePair<int, string>>();

        /// <summary>
        /// Creates an instance of <see cref="LayerVisibilityAndMapTypeData"/>
        /// </summary>
        /// <param name="layer">MapLayer, can be null</param>
        internal LayerVisibilityAndMapTypeData(IMapTypeSupportedMapLayer layer) : base(layer as MapLayer, null) 
        {
            _mapTypeSupportedMapLayer = layer;
            if (_mapTypeSupportedMapLayer != null)
            {
                foreach (var kv in _mapTypeSupportedMapLayer.MapTypes)
                {
                    MapTypes.Add(kv);
                }
                // Going through the setter raises the change notification for the binding. The
                // layer already holds this value, so the check in the setter skips writing it
                // back.
                SelectedMapType = _mapTypeSupportedMapLayer.MapType;
            }
        }

        private IMapTypeSupportedMapLayer _mapTypeSupportedMapLayer;

        private int _mapType;

        
        public int SelectedMapType
        {
            get { return _mapType; }
            set
            {
                if (base.SetProperty(ref _mapType, value, nameof(SelectedMapType)))
                {
                    // Example: the layer is on type 2 and the user picks 3, so the field becomes 3
                    // and the layer's MapType is set to 3. Re-selecting 3 changes nothing.
                    if (_mapTypeSupportedMapLayer.MapType != value)
                    {
                        _mapTypeSupportedMapLayer.MapType = value;
                    }
                }
            }
        }
    }
}
