using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// A set of view zones on a map
    /// </summary>
    [DatabaseTypeName(@"ViewZoneLayer")]
    [Datagram(typeof(ViewZoneItemsLayerData))]
    public class ViewZoneLayer : Layer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewZoneLayer"/> class.
        /// </summary>
        public ViewZoneLayer()
        {
            // Registers the mapping that the copies to and from the view-zone contract rely on.
            CopyPropertyHelper.AddPropertyMap<ViewZoneLayer, ViewZoneItemsLayerData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewZoneLayer"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        public ViewZoneLayer(ViewZoneItemsLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException(nameof(layer));

            CopyPropertyHelper.AddPropertyMap<ViewZoneLayer, ViewZoneItemsLayerData>();
            // Copies the repository id and other matching values, after the base constructor has
            // copied the shared layer values.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <inheritdoc />
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            // The shared layer fields are written first, then the view-zone fields.
            base.WcfObjectCopyData(layer);
            var viewZoneLayer = layer as ViewZoneItemsLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, viewZoneLayer);
        }

        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // A new contract is built on each read.
                var viewZoneLayer = new ViewZoneItemsLayerData();
                WcfObjectCopyData(viewZoneLayer);
                return viewZoneLayer;
            }
        }
    }
}
