/*
 * Wraps a Google map layer as a business object that converts to and from GoogleMapLayerData. Both
 * constructors register the GoogleMapLayer to GoogleMapLayerData property map. The data
 * constructor then copies matching values after the base constructors have copied theirs.
 * WcfObject creates a new GoogleMapLayerData and fills it through the WcfObjectCopyData chain,
 * with the base levels first and this class's MapType last.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{

    /// <summary>
    /// This class stores information related to the Google map layer
    /// </summary>
    [DatabaseTypeName("GoogleMapLayer")]
    [Datagram(typeof(GoogleMapLayerData))]
    public class GoogleMapLayer : Layer
    {
        public GoogleMapLayer() : base()
        {
            CopyPropertyHelper.AddPropertyMap<GoogleMapLayer, GoogleMapLayerData>();
        }

        public GoogleMapLayer(GoogleMapLayerData googleMapLayer)
            : base(googleMapLayer)
        {
            // BrowseLayer's constructor, reached through Layer's, already rejects null under the
            // name "layer".
            if (googleMapLayer == null)
                throw new ArgumentNullException("googleMapLayer");

            CopyPropertyHelper.AddPropertyMap<GoogleMapLayer, GoogleMapLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(googleMapLayer, this);
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // Expects a GoogleMapLayerData, which WcfObject always passes, and the copy runs from
            // this object onto the contract.
            var googlemap = layer as GoogleMapLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, googlemap);
        }

        /// <summary>
        /// Plain int with no range check here, carried between object and contract by the property
        /// copy.
        /// </summary>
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
                var data = new GoogleMapLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion
    }

}
