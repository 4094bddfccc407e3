/*
 * Represents an image layer with a TransformInfo, converting to and from ImageLayerData and
 * auditing its own creation and removal. The default constructor starts with an empty
 * TransformInfo. The data constructor copies matching values and wraps the contract's
 * TransformInfo only when one is present. WcfObjectCopyData runs the Layer and BrowseLayer copies
 * first and then fills the image contract. It also writes Extent and TransformInfo, so both are
 * set even when they are unset on this object.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Interface.Data.Logger;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// This class stores information related to an Image layer
    /// </summary>
    [DatabaseTypeName("ImageLayer")]
    [Datagram(typeof(ImageLayerData))]
    public class ImageLayer : Layer
    {
        public ImageLayer() : base()
        {
            // Only the parameterless constructor creates a default TransformInfo; the data
            // constructor leaves whatever the copy produced when the contract has none.
            TransformInfo = new TransformInfo();
            CopyPropertyHelper.AddPropertyMap<ImageLayer, ImageLayerData>();
        }

        public ImageLayer(ImageLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");

            CopyPropertyHelper.AddPropertyMap<ImageLayer, ImageLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);

            // Holds a business TransformInfo built from the contract value instead of the contract
            // object itself.
            if (layer.TransformInfo != null)
            {
                TransformInfo = new TransformInfo(layer.TransformInfo);
            }
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // The cast expects ImageLayerData, which WcfObject supplies, and il is dereferenced
            // below.
            var il = layer as ImageLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, il);

            // A missing Extent or TransformInfo is sent as a default one: an ImageLayer built from
            // data without TransformInfo still sends new TransformInfo().WcfObject.
            il.Extent = Extent != null ? Extent.WcfObject : new Rectangle().WcfObject;
            il.TransformInfo = TransformInfo != null ? TransformInfo.WcfObject : new TransformInfo().WcfObject;
        }

        /// <summary>
        /// RepositoryId and Properties used by Map Repository
        /// </summary>
        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        [Property]
        public TransformInfo TransformInfo { get; set; }

        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public override MapLayerBrowseData WcfObject
        {
            get
            {
                var data = new ImageLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion

        #region IAuditableBrowseMapLayer Members

        /// <summary>
        /// Creation and removal are logged here, and every other action goes to
        /// Layer.AuditLogAsync, which also requires non-null parameters.
        /// </summary>
        public override async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LayerAuditParameters parameters)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException(nameof(serviceContainer));
            }

            switch (auditAction)
            {
                case AuditAction.Added:
                    await serviceContainer.AuditLogger.LogLayerCreatedAsync(userIds, this.Id, this.Name);
                    break;
                case AuditAction.Removed:
                    await serviceContainer.AuditLogger.LogLayerRemovedAsync(userIds, this.Id, this.Name);
                    break;
                default:
                    await base.AuditLogAsync(serviceContainer, userIds, auditAction, parameters);
                    break;
            }
        }

        #endregion

    }

}
