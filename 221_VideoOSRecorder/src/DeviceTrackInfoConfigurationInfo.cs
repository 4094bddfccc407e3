/*
 * Read-only description of one device track: its device, track id, name, device type and track
 * definition. It is built directly or from a DeviceTrackInfo row.
 */
using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class DeviceTrackInfoConfigurationInfo
    {
        public Guid DeviceId { get; private set; }
        public Guid TrackId { get; private set; }
        public string Name { get; private set; }
        public string DeviceType { get; private set; }
        public Guid TrackDefinitionId { get; private set; }

        public DeviceTrackInfoConfigurationInfo(Guid deviceId, Guid trackId, string name, string deviceType, Guid trackDefinitionId)
        {
            this.DeviceId = deviceId;
            this.TrackId = trackId;
            this.Name = name;
            this.DeviceType = deviceType;
            this.TrackDefinitionId = trackDefinitionId;
        }
        public static DeviceTrackInfoConfigurationInfo FromDataRow(ConfigurationDataSet.DeviceTrackInfoRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            // The row's id columns are handed straight to Guid parameters with no conversion step,
            // unlike the other row converters, which call the Guid constructor.
            return new DeviceTrackInfoConfigurationInfo(row.IDDevice, row.IDTrack, row.Name, row.DeviceType, row.IDTrackDefinition);
        }
    }
}
