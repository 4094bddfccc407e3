/*
 * Represents a CAD layer that converts to and from CADLayerData and records its own creation and
 * removal in the audit log. Its constructors register the CADLayer to CADLayerData property map.
 * The data overload then copies matching values after the base constructor has run. WcfObject
 * fills a new CADLayerData through the base copy and then this class's copy. AuditLogAsync logs
 * creation and removal itself and hands every other action to the base class.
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
    /// This class stores information related to the CAD layer
    /// </summary>
    [DatabaseTypeName("CADLayer")]
    [Datagram(typeof(CADLayerData))]
    public class CADLayer : ProjectionSupportedLayer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CADLayer() : base()
        {
            CopyPropertyHelper.AddPropertyMap<CADLayer, CADLayerData>();
        }

        /// <summary>
        /// public CADLayer(CADLayerData cadLayer) constructor
        /// </summary>
        public CADLayer(CADLayerData cadLayer) : base(cadLayer)
        {
            // This check runs only after the base constructor has already received cadLayer.
            if (cadLayer == null)
                throw new ArgumentNullException("cadLayer");

            CopyPropertyHelper.AddPropertyMap<CADLayer, CADLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(cadLayer, this);
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // Expects a CADLayerData, which WcfObject always supplies, and the copy runs from this
            // object onto the contract.
            var cadLayer = layer as CADLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, cadLayer);
        }

        /// <summary>
        /// RepositoryId and Properties used by Map Repository
        /// </summary>
        [RepositoryProperty]
        public Guid RepositoryId { get; set; }


        #region IWcfObjectConvertible<MapLayerBrowseData> Members
        public override MapLayerBrowseData WcfObject
        {
            get
            {
                var data = new CADLayerData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion

        #region IAuditableBrowseMapLayer Members

        public override async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LayerAuditParameters parameters)
        {
            // Thrown before any logging, whatever the action.
            if (serviceContainer == null)
            {
                throw new ArgumentNullException(nameof(serviceContainer));
            }

            switch (auditAction)
            {
                // Added and Removed log only this layer's Id and Name and never read parameters,
                // so a null parameters is accepted for these two actions.
                case AuditAction.Added:
                    await serviceContainer.AuditLogger.LogLayerCreatedAsync(userIds, this.Id, this.Name);
                    break;
                case AuditAction.Removed:
                    await serviceContainer.AuditLogger.LogLayerRemovedAsync(userIds, this.Id, this.Name);
                    break;
                // Any other action, such as Changed, goes to the base implementation.
                default:
                    await base.AuditLogAsync(serviceContainer, userIds, auditAction, parameters);
                    break;
            }
        }

        #endregion
    }
}
