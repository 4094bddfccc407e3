/*
 * Represents a legacy link layer that converts to and from LegacyLinkItemsLayerData without adding
 * properties of its own. Both constructors register the LegacyLinkLayer to
 * LegacyLinkItemsLayerData property map. The data constructor then copies matching values after
 * the base constructors. WcfObject creates the contract and fills it through the WcfObjectCopyData
 * chain, base levels first.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// This class stores information related to the LegacyLink layer
    /// </summary>
    [DatabaseTypeName("LegacyLinkLayer")]
    [Datagram(typeof(LegacyLinkItemsLayerData))]
    public class LegacyLinkLayer : Layer
    {
        public LegacyLinkLayer() : base()
        {
            CopyPropertyHelper.AddPropertyMap<LegacyLinkLayer, LegacyLinkItemsLayerData>();
        }

        public LegacyLinkLayer(LegacyLinkItemsLayerData layer) : base(layer)
        {
            // BrowseLayer's constructor, reached through Layer's, already rejects null under the
            // same name "layer".
            if (layer == null)
                throw new ArgumentNullException("layer");

            CopyPropertyHelper.AddPropertyMap<LegacyLinkLayer, LegacyLinkItemsLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);            
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // Expects a LegacyLinkItemsLayerData, which WcfObject always passes, and values flow
            // from this object onto the contract.
            var legacyLinkLayer = layer as LegacyLinkItemsLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, legacyLinkLayer);            
        }

        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                var data = new LegacyLinkItemsLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion
    }


}
