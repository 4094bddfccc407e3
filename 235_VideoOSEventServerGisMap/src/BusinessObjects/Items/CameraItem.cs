/*
 * Camera map item that can be written out as a CameraMapItemData but refuses to be built from one,
 * reporting the datagram as obsolete. Audit logging treats a camera as a location keyed by the
 * item Id and Name, and skips cameras whose device id is empty. A change that swaps the device is
 * logged as the old camera's removal followed by the new one's addition. Authorization checks the
 * user ids against the camera device, except that an empty device id always passes.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;

    using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
    using VideoOS.EventServer.GisMap.Interface.Data;

    using VideoOS.GisMapSharedData;
    using VideoOS.GisMapSharedData.CommandExceptions;
    using VideoOS.GisMapSharedData.DataContracts.Attributes;
    using VideoOS.GisMapSharedData.DataContracts.Item;
    using VideoOS.GisMapSharedData.Utilities;

    using VideoOS.Platform;

    [DatabaseTypeName("CameraItem")]
    [Datagram(typeof(CameraMapItemData))]
    public class CameraItem : DeviceItem
    {
        #region Constructors and Destructors

        /// <summary>
        /// Registers the CameraItem/CameraMapItemData property map that WcfObjectCopyData later
        /// uses to copy camera properties out.
        /// </summary>
        public CameraItem()
        {
            CopyPropertyHelper.AddPropertyMap<CameraItem, CameraMapItemData>();
        }

        /// <summary>
        /// DeviceItem's constructor runs first with the same argument and copies the device
        /// properties. This body then always throws, so the constructor never returns an instance,
        /// and the message carries the item Id.
        /// </summary>
        public CameraItem(CameraMapItemData item)
            : base(item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            throw new MapCommandObsoleteItemTypeException(
                string.Format(CultureInfo.InvariantCulture, 
                "Unable to complete operation. Obsolete camera map item passed: {0}, please upgrade your client.",
                item.Id));
        }

        #endregion

        #region Properties

        public override MapItemData WcfObject
        {
            get
            {
                // Each read builds a fresh datagram, filled by the WcfObjectCopyData chain from
                // the base classes down to the camera properties.
                var wcfObject = new CameraMapItemData();
                WcfObjectCopyData(wcfObject);
                return wcfObject;
            }
        }

        #endregion

        #region Methods

        private static async Task AuditLogCameraAdded(
            CameraItem cameraItem,
            Services.Logger.IGisMapAuditLogger auditLogger,
            UserId[] userIds,
            string mapName)
        {
            // Cameras with an empty device id produce no audit entry.
            if (!cameraItem.HasEmptyDeviceId)
            {
                await auditLogger.LogLocationAddedAsync(userIds, cameraItem.Id, cameraItem.Name, mapName);
            }
        }

        private static async Task AuditLogCameraRemoved(
            CameraItem cameraItem,
            Services.Logger.IGisMapAuditLogger auditLogger,
            UserId[] userIds,
            string mapName)
        {
            if (!cameraItem.HasEmptyDeviceId)
            {
                await auditLogger.LogLocationRemovedAsync(userIds, cameraItem.Id, cameraItem.Name, mapName);
            }
        }

        protected override void WcfObjectCopyData(MapItemData item)
        {
            base.WcfObjectCopyData(item);

            var cameraData = item as CameraMapItemData;
            CopyPropertyHelper.CopyMatchingProperties<CameraItem, CameraMapItemData>(this, cameraData, true);
        }

        public override async Task AuditLogAsync(
            IServiceContainer serviceContainer,
            UserId[] userIds,
            AuditAction auditAction,
            ItemAuditParameters parameters)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException(nameof(serviceContainer));
            }

            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // Actions other than Added, Removed and Changed produce no entry.
            if (auditAction == AuditAction.Added)
            {
                await AuditLogCameraAdded(this, serviceContainer.AuditLogger, userIds, parameters.Map.Name);
            }
            else if (auditAction == AuditAction.Removed)
            {
                await AuditLogCameraRemoved(this, serviceContainer.AuditLogger, userIds, parameters.Map.Name);
            }
            else if (auditAction == AuditAction.Changed)
            {
                // A Changed action needs the previous state as a CameraItem; anything else,
                // including null, throws.
                var oldCamera = parameters.OldItem as CameraItem;
                if (oldCamera == null)
                {
                    throw new System.InvalidOperationException("parameters.OldItem is not castable to CameraItem.");
                }

                // Both the old and new item are CameraItems
                // compare the DeviceIds to determine what kind of change has occured.
                if (this.DeviceId != oldCamera.DeviceId)
                {
                    // Removal is logged before addition, using the old item's Id and Name, so a
                    // device swap reads as one camera leaving and another arriving. Either half is
                    // skipped if that side's device id is empty.
                    await AuditLogCameraRemoved(oldCamera, serviceContainer.AuditLogger, userIds, parameters.Map.Name);
                    await AuditLogCameraAdded(this, serviceContainer.AuditLogger, userIds, parameters.Map.Name);
                }
				else
				{
					// For the same device, the base class's generic change logging handles the
					// entry.
					await base.AuditLogAsync(serviceContainer, userIds, auditAction, parameters);
				}
            }
        }

        public override async Task<VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType> IsAuthorized(
            IServiceContainer serviceContainer,
            UserId[] userIds,
            ItemAuthorizationParameters parameters)
        {
            // With no device to check against, authorization succeeds without consulting the
            // authorization service.
            if (this.HasEmptyDeviceId)
            {
                return VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType.Ok;
            }

            VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType authorized = await serviceContainer.Authorization.CheckAuthorization(userIds, Kind.Camera, this.DeviceId);
            return authorized;
        }

        #endregion
    }
}
