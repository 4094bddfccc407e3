using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The devices' item types ("Camera", "InputEvent", ...) as device searches, after <see cref="DeviceTypeRelation"/>.
    /// </summary>
    internal static class DeviceConfigurationApi
    {
        internal static DeviceTypeSearch ConvertItemTypeToDeviceTypeSearch(string itemType)
        {
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.ItemType == itemType);
            if (relation == null)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid ItemType: {0}", itemType), nameof(itemType));
            return (DeviceTypeSearch)Enum.Parse(typeof(DeviceTypeSearch), relation.DeviceType.ToString());
        }
    }
}
