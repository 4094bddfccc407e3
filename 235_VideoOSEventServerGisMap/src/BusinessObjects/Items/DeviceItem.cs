/*
 * Abstract point map item that adds a device Guid, copied between the business object and
 * DeviceMapItemData in both directions through CopyPropertyHelper.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    using System;
    using VideoOS.GisMapSharedData.DataContracts.Item;
    using VideoOS.GisMapSharedData.Utilities;

    public abstract class DeviceItem : PointMapItem
    {
        #region Constructors and Destructors

        protected DeviceItem()
        {
            CopyPropertyHelper.AddPropertyMap<DeviceItem, DeviceMapItemData>();
        }

        protected DeviceItem(DeviceMapItemData deviceItem)
            : base(deviceItem)
        {
            if (deviceItem == null)
            {
                throw new ArgumentNullException(nameof(deviceItem));
            }

            // Registers the map, then copies the matching properties, including DeviceId, from the
            // datagram onto this instance.
            CopyPropertyHelper.AddPropertyMap<DeviceItem, DeviceMapItemData>();
            CopyPropertyHelper.CopyMatchingProperties<DeviceMapItemData, DeviceItem>(deviceItem, this, true);
        }

        #endregion

        #region Public Properties

        [Property]
        public Guid DeviceId { get; set; }

        /// <summary>
        /// True when DeviceId equals DeviceMapItemData.EmptyDeviceId. CameraItem uses this to skip
        /// auditing and authorization.
        /// </summary>
        public bool HasEmptyDeviceId => this.DeviceId == DeviceMapItemData.EmptyDeviceId;

        #endregion

        #region Methods

        protected override void WcfObjectCopyData(MapItemData item)
        {
            // Base properties are copied first, then the device properties on top of them.
            base.WcfObjectCopyData(item);

            var deviceData = item as DeviceMapItemData;
            CopyPropertyHelper.CopyMatchingProperties<DeviceItem, DeviceMapItemData>(this, deviceData, true);
        }

        #endregion
    }
}
