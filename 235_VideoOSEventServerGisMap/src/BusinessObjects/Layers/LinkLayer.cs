using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// A set of links on a map
    /// </summary>
    [DatabaseTypeName(@"LinkLayer")]
    [Datagram(typeof(LinkItemsLayerData))]
    public class LinkLayer : Layer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinkLayer"/> class.
        /// </summary>
        public LinkLayer()
        {
            // The mapping between this class and its transfer contract is registered in every
            // constructor, so that later copies in either direction can find it however the object
            // was created.
            CopyPropertyHelper.AddPropertyMap<LinkLayer, LinkItemsLayerData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkLayer"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        public LinkLayer(LinkItemsLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException(nameof(layer));

            CopyPropertyHelper.AddPropertyMap<LinkLayer, LinkItemsLayerData>();
            // Copies the link-specific values from the contract. The base constructor has already
            // copied the shared layer values.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <inheritdoc />
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            // Shared layer values are written first. The link-specific copy then fills in the
            // properties this class adds.
            base.WcfObjectCopyData(layer);
            var linkLayer = layer as LinkItemsLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, linkLayer);
        }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // A fresh contract is built on every read, so callers never share one instance
                // with this layer or with each other.
                var linkLayer = new LinkItemsLayerData();
                WcfObjectCopyData(linkLayer);
                return linkLayer;
            }
        }
    }
}
