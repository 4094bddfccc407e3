using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// A set of outputs on a map
    /// </summary>
    [DatabaseTypeName(@"OutputLayer")]
    [Datagram(typeof(OutputItemsLayerData))]
    public class OutputLayer : Layer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputLayer"/> class.
        /// </summary>
        public OutputLayer()
        {
            // The mapping must exist before any copy to or from the output contract.
            CopyPropertyHelper.AddPropertyMap<OutputLayer, OutputItemsLayerData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputLayer"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        public OutputLayer(OutputItemsLayerData layer) : base(layer)
        {
            // Throws when the contract is null, before the copy below reads it.
            layer.NullCheck();

            CopyPropertyHelper.AddPropertyMap<OutputLayer, OutputItemsLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <inheritdoc />
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            var outputLayer = layer as OutputItemsLayerData;
            // Copies the visibility flags and the repository id to the contract, after the base
            // class has written the shared fields.
            CopyPropertyHelper.CopyMatchingProperties(this, outputLayer);
        }

        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        [Property]
        public bool IsOutputBackgroundDiskVisible { get; set; }

        [Property]
        public bool IsOutputTitleVisible { get; set; }

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // A new contract is built on each read.
                var outputLayer = new OutputItemsLayerData();
                WcfObjectCopyData(outputLayer);
                return outputLayer;
            }
        }
    }
}
