/*
 * Represents a building layer whose data contract is BuildingLayerData, adding no properties of
 * its own to Layer. It has no WcfObjectCopyData override, so its WcfObject runs the inherited
 * BrowseLayer and Layer copy chain onto a new BuildingLayerData.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    [DatabaseTypeName("BuildingLayer")]
    [Datagram(typeof(BuildingLayerData))]
    public class BuildingLayer : Layer
    {
        public BuildingLayer() : base()
        {
            CopyPropertyHelper.AddPropertyMap<BuildingLayer, BuildingLayerData>();
        }

        public BuildingLayer(BuildingLayerData layer) : base(layer)
        {
            // BrowseLayer's constructor, reached through Layer's, already rejects null under the
            // name "layer".
            if (layer == null)
                throw new ArgumentNullException("layer");

            CopyPropertyHelper.AddPropertyMap<BuildingLayer, BuildingLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                var data = new BuildingLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion
    }
}
