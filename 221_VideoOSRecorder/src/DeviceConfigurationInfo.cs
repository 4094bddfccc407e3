/*
 * Carries a device's id, name, type and enabled flag as read-only values. An instance is built
 * either through the constructor or from a Devices row via FromDataRow.
 */
using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class DeviceConfigurationInfo
    {
        public Guid DeviceId { get; private set; }
        public string Name { get; private set; }
        public string DeviceType { get; private set; }
        public bool Enabled { get; private set; }

        public DeviceConfigurationInfo(Guid id, string name, string deviceType, bool enabled)
        {
            this.DeviceId = id;
            this.Name = name;
            this.DeviceType = deviceType;
            this.Enabled = enabled;
        }

        public static DeviceConfigurationInfo FromDataRow(ConfigurationDataSet.DevicesRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            // IDDevice goes through the Guid constructor, which throws on a malformed value.
            Guid deviceId;
            deviceId = new Guid(row.IDDevice);

            return new DeviceConfigurationInfo(deviceId, row.Name, row.DeviceType, row.Enabled);
        }
    }
}
