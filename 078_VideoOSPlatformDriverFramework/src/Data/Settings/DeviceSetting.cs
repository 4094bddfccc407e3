/*
 * A setting scoped to one device: besides the key, which the base Matches compares, two device
 * settings match only when their DeviceId strings are ordinally equal, two nulls included.
 */
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    public sealed class DeviceSetting : Setting<DeviceSetting>
    {
        public string DeviceId { get; internal set; }

        public DeviceSetting(string key, string deviceId, string value) : base(key, value)
        {
            DeviceId = deviceId;
        }

        protected override bool CheckMatches(DeviceSetting setting)
        {
            return setting != null && string.Equals(setting.DeviceId, DeviceId);
        }
    }
}
