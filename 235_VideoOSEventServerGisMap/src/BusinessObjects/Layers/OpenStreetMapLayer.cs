using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// Map layer containing image from OpenStreetMap (OSM)
    /// </summary>
    [DatabaseTypeName(@"OpenStreetMapLayer")]
    [Datagram(typeof(OpenStreetMapLayerData))]
    public class OpenStreetMapLayer : Layer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenStreetMapLayer"/> class.
        /// </summary>
        public OpenStreetMapLayer()
        {
            // Registered in both constructors, so an instance built by the parameterless
            // constructor can still be copied to a contract.
            CopyPropertyHelper.AddPropertyMap<OpenStreetMapLayer, OpenStreetMapLayerData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenStreetMapLayer"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        public OpenStreetMapLayer(OpenStreetMapLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException(nameof(layer));

            CopyPropertyHelper.AddPropertyMap<OpenStreetMapLayer, OpenStreetMapLayerData>();
            // Copies the matching values from the contract, after the base constructor has copied
            // the shared layer values.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <inheritdoc />
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            // The shared layer fields are written before the map-specific ones.
            base.WcfObjectCopyData(layer);
            var openStreetMapLayer = layer as OpenStreetMapLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, openStreetMapLayer);
        }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // A new contract is built on every read.
                var osmLayer = new OpenStreetMapLayerData();
                WcfObjectCopyData(osmLayer);
                return osmLayer;
            }
        }
    }
}
