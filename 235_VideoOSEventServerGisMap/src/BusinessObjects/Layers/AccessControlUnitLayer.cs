using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// This class stores information related to the AccessControlUnit layer
    /// </summary>
    [DatabaseTypeName("AccessControlUnitLayer")]
    [Datagram(typeof(AccessControlUnitLayerData))]
    public class AccessControlUnitLayer : Layer
    {
        public AccessControlUnitLayer() : base()
        {
            // Registers the property map between this layer and its transfer type before any copy
            // uses it; every constructor repeats this because either one may be the first to run.
            CopyPropertyHelper.AddPropertyMap<AccessControlUnitLayer, AccessControlUnitLayerData>();
        }

        /// <summary>
        /// The base constructor runs first and dereferences the argument, so a null layer fails
        /// there before the check below is reached.
        /// </summary>
        public AccessControlUnitLayer(AccessControlUnitLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");

            CopyPropertyHelper.AddPropertyMap<AccessControlUnitLayer, AccessControlUnitLayerData>();
            // Runs after the base copy, so values for matching names on the derived transfer type
            // overwrite what the base constructors set.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            // Base fields are filled first; the cast below yields null if the target is not an
            // AccessControlUnitLayerData.
            base.WcfObjectCopyData(layer);
            var accessControlUnitLayer = layer as AccessControlUnitLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, accessControlUnitLayer);
        }

        /// <summary>
        /// RepositoryId and Properties used by Map Repository
        /// </summary>
        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Get or set whether access control unit entity should be visible
        /// </summary>
        [Property]
        public bool IsACUnitBackgroundDiskVisible { get; set; }
        /// <summary>
        /// Get or set whether access control unit title should be visible
        /// </summary>
        [Property]
        public bool IsACUnitTitleVisible { get; set; }

        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // A new transfer object is built on every read, so callers may change it without
                // touching this layer.
                var data = new AccessControlUnitLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion
    }

}
