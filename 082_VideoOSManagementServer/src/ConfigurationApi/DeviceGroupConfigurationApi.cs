/*
 * Maps a device group's item type to its device type and back by searching
 * DeviceTypeRelation.Relations. In either direction the first matching relation wins.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The device groups' item types ("CameraGroup", ...) and their device types, after <see cref="DeviceTypeRelation"/>.
    /// </summary>
    internal static class DeviceGroupConfigurationApi
    {
        internal static DeviceType ConvertItemTypeToDeviceType(string groupItemType)
        {
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.GroupType == groupItemType);
            // An item type with no relation is rejected as an argument error instead of being
            // given a default.
            if (relation == null)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid ItemType: {0}", groupItemType), nameof(groupItemType));
            return relation.DeviceType;
        }

        internal static string ConvertDeviceTypeToItemType(DeviceType deviceType)
        {
            // Unlike the reverse lookup, an unrelated device type yields null instead of throwing.
            return DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == deviceType)?.GroupType;
        }
    }
}
