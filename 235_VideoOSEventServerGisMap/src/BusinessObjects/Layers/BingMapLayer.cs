/*
 * Wraps a Bing map layer as a business object that converts to and from BingMapLayerData. Each
 * constructor registers the BingMapLayer to BingMapLayerData property map. The data constructor
 * then copies matching values from the contract, after the base constructors have done the same
 * for their own levels. WcfObject builds a new BingMapLayerData and fills it through the
 * WcfObjectCopyData chain, base levels first.
 */
using System;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// This class stores information related to the bingMap layer
    /// </summary>
    [DatabaseTypeName("BingMapLayer")]
    [Datagram(typeof (BingMapLayerData))]
    public class BingMapLayer : Layer
    {
        public BingMapLayer() : base()
        {
            CopyPropertyHelper.AddPropertyMap<BingMapLayer, BingMapLayerData>();
        }

        public BingMapLayer(BingMapLayerData bingMapLayer) : base(bingMapLayer)
        {
            // BrowseLayer's constructor, reached through Layer's, already rejects a null argument
            // under the parameter name "layer" rather than this one.
            if (bingMapLayer == null)
                throw new ArgumentNullException("bingMapLayer");

            CopyPropertyHelper.AddPropertyMap<BingMapLayer, BingMapLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(bingMapLayer, this);
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // The cast expects a BingMapLayerData, which WcfObject always passes, and the copy
            // runs from this object onto the contract, the reverse of the constructor.
            var bingmap = layer as BingMapLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, bingmap);
        }
               
        [Property]
        public int MapType
        {
            get; 
            set; 
        }

        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                var data = new BingMapLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion
    }

}
