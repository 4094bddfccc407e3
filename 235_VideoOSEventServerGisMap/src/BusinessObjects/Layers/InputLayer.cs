using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// This class stores information related to the Input layer
    /// </summary>
    [DatabaseTypeName("InputLayer")]
    [Datagram(typeof(InputItemsLayerData))]
    public class InputLayer : Layer
    {
        public InputLayer() : base()
        {
            // Registers the mapping between InputLayer and InputItemsLayerData.
            CopyPropertyHelper.AddPropertyMap<InputLayer, InputItemsLayerData>();
        }

        public InputLayer(InputItemsLayerData layer) : base(layer)
        {
            // NullCheck runs only after the base constructors, which have already dereferenced the
            // argument.
            layer.NullCheck();

            CopyPropertyHelper.AddPropertyMap<InputLayer, InputItemsLayerData>();
            // Copies the visibility flags and RepositoryId from the input transfer object.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // A target of any other type becomes null here and is then passed to the copy.
            var inputLayer = layer as InputItemsLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, inputLayer);
        }

        /// <summary>
        /// RepositoryId and Properties used by Map Repository
        /// </summary>
        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Gets or sets whether input entity should be visible
        /// </summary>
        [Property]
        public bool IsInputBackgroundDiskVisible { get; set; }

        /// <summary>
        /// Gets or sets whether input title should be visible
        /// </summary>
        [Property]
        public bool IsInputTitleVisible { get; set; }

        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // A new transfer object is built on every read.
                var data = new InputItemsLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion
    }


}
