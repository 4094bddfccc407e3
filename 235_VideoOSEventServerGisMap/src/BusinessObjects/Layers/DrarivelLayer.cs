using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// A layer containing DRARIVEL items
    /// </summary>
    [Datagram(typeof(DrarivelLayerData))]
    public class DrarivelLayer : Layer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrarivelLayer"/> class.
        /// </summary>
        public DrarivelLayer()
        {
            // Registers the mapping so matching properties copy both ways. This class has no
            // database type name attribute, unlike the other layers.
            CopyPropertyHelper.AddPropertyMap<DrarivelLayer, DrarivelLayerData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrarivelLayer"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        public DrarivelLayer(DrarivelLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException(nameof(layer));

            CopyPropertyHelper.AddPropertyMap<DrarivelLayer, DrarivelLayerData>();
            // Fills in the values that match by name, such as AnyItemsOnMap, from the incoming
            // contract.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <inheritdoc />
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            // Base values are copied first. The matching copy then adds AnyItemsOnMap and any
            // other shared-name properties.
            base.WcfObjectCopyData(layer);
            var drarivelLayer = layer as DrarivelLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, drarivelLayer);
        }

        /// <summary>
        /// Gets or sets a value indicating whether any items on the map
        /// </summary>
        [Property]
        public bool AnyItemsOnMap { get; set; }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // Each read builds a new contract, so changes to a returned object do not reach
                // this layer.
                var drarivelLayer = new DrarivelLayerData();
                WcfObjectCopyData(drarivelLayer);
                return drarivelLayer;
            }
        }
    }
}
