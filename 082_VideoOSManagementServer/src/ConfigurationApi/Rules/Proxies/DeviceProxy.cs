/*
 * Implements IDeviceProxy by passing each call, with its request context, straight to static
 * Device, DeviceGroup and DevicePtzPresets methods. No method adds logic of its own; the only
 * value it supplies is the group type argument in QueryDeviceGroupById. Existence checks return a
 * bool, while the query methods return the loaded objects or arrays matching the given ids.
 */
using VideoOS.Common.Integration;
using VideoOS.Management.Server.SystemAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Types;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    class DeviceProxy : IDeviceProxy
    {
        public Device QueryDeviceById(IGeminiRequestContext requestContext, string id)
        {
            return Device.QueryDeviceById(requestContext, id);
        }

        /// <summary>
        /// Answers whether a device with this id exists, without the caller loading it.
        /// </summary>
        public bool DeviceExists(IGeminiRequestContext requestContext, string id)
        {
            return Device.DeviceExists(requestContext, id);
        }

        public Device[] QueryDevicesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            return Device.QueryDevicesByIds(requestContext, ids);
        }

        public DeviceGroup QueryDeviceGroupById(IGeminiRequestContext requestContext, string id)
        {
            // Passes DeviceType.None (no type filter) as the group type.
            return DeviceGroup.QueryDeviceGroupById(requestContext, id, DeviceType.None);
        }

        public bool DeviceGroupExists(IGeminiRequestContext requestContext, string id)
        {
            return DeviceGroup.DeviceGroupExists(requestContext, id);
        }

        public DeviceGroup[] QueryDeviceGroups(IGeminiRequestContext requestContext, string[] ids)
        {
           return DeviceGroup.QueryDeviceGroups(requestContext, ids);
        }

        public PtzPresetCollection QueryDevicePtzPresets(IGeminiRequestContext requestContext, string id)
        {
            return DevicePtzPresets.QueryPtzPresets(requestContext, id);
        }

        /// <summary>
        /// Returns only ids, with the group and type search passed through unchanged.
        /// </summary>
        public string[] QueryDeviceIdsByDeviceGroup(IGeminiRequestContext requestContext, string deviceGroupId, DeviceTypeSearch deviceTypeSearch)
        {
            return Device.QueryDeviceIdsByDeviceGroup(requestContext, deviceGroupId, deviceTypeSearch);
        }
    }
}
