/*
 * Converts a microphone layer to and from its MicrophoneItemsLayerData contract. The constructors
 * register the property map and then copy matching properties from the contract. WcfObject builds
 * a fresh contract on each read and fills it through WcfObjectCopyData, which runs the base layer
 * copy first and then the microphone-specific properties.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    [DatabaseTypeName(@"MicrophoneLayer")]
    [Datagram(typeof(MicrophoneItemsLayerData))]
    public class MicrophoneLayer : Layer
    {
        public MicrophoneLayer()
        {
            CopyPropertyHelper.AddPropertyMap<MicrophoneLayer, MicrophoneItemsLayerData>();
        }

        public MicrophoneLayer(MicrophoneItemsLayerData layer) : base(layer)
        {
            layer.NullCheck();

            CopyPropertyHelper.AddPropertyMap<MicrophoneLayer, MicrophoneItemsLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // The as cast gives null if another contract type is passed in; WcfObject always
            // passes a MicrophoneItemsLayerData.
            var microphoneLayer = layer as MicrophoneItemsLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, microphoneLayer);
        }

        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        [Property]
        public bool IsMicrophoneBackgroundDiskVisible { get; set; }

        [Property]
        public bool IsMicrophoneTitleVisible { get; set; }

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                var microphoneLayer = new MicrophoneItemsLayerData();
                // Each read of WcfObject returns a new contract instance, so changing it later
                // does not change this layer.
                WcfObjectCopyData(microphoneLayer);
                return microphoneLayer;
            }
        }
    }
}
