using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// This class stores information related to the Camera layer
    /// </summary>
    [DatabaseTypeName("CameraLayer")]
    [Datagram(typeof(CameraItemsLayerData))]
    public class CameraLayer : Layer
    {
        public CameraLayer() : base()
        {
            // The transfer type is CameraItemsLayerData, not a type named after this class.
            CopyPropertyHelper.AddPropertyMap<CameraLayer, CameraItemsLayerData>();
        }

        public CameraLayer(CameraItemsLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");

            CopyPropertyHelper.AddPropertyMap<CameraLayer, CameraItemsLayerData>();
            // Runs after the base copy; the visibility flags and RepositoryId come from the camera
            // transfer type.
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // The as cast gives null for any other transfer type, and that null is then passed to
            // the copy.
            var cameraLayer = layer as CameraItemsLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, cameraLayer);
        }

        /// <summary>
        /// RepositoryId and Properties used by Map Repository
        /// </summary>
        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Get or set whether camera entity should be visible
        /// </summary>
        [Property]
        public bool IsCameraBackgroundDiskVisible { get; set; }
        /// <summary>
        /// Get or set whether camera title should be visible
        /// </summary>
        [Property]
        public bool IsCameraTitleVisible { get; set; }
            
        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // Any fields CameraItemsLayerData has beyond the mapped ones are left at their
                // defaults.
                var data = new CameraItemsLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion
    }

}
