using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// A set of locations on a map
    /// </summary>
    [DatabaseTypeName(@"LocationLayer")]
    [Datagram(typeof(LocationItemsLayerData))]
    public class LocationLayer : Layer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationLayer"/> class.
        /// </summary>
        public LocationLayer()
        {
            // The mapping is registered here as well as in the other constructor, because either
            // one may be the only one that runs before a copy.
            CopyPropertyHelper.AddPropertyMap<LocationLayer, LocationItemsLayerData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationLayer"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        public LocationLayer(LocationItemsLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException(nameof(layer));

            CopyPropertyHelper.AddPropertyMap<LocationLayer, LocationItemsLayerData>();
            // Copies the location-specific values, on top of what the base constructor copied from
            // the same contract.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <inheritdoc />
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            // The base class copies the shared layer fields first. The matching copy below then
            // adds the location-specific ones.
            base.WcfObjectCopyData(layer);
            var locationLayer = layer as LocationItemsLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, locationLayer);
        }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // Each read of the property returns a new contract filled from the current state.
                var locationLayer = new LocationItemsLayerData();
                WcfObjectCopyData(locationLayer);
                return locationLayer;
            }
        }
    }
}
