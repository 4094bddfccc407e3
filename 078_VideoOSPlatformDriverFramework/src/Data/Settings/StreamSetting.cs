/*
 * A setting scoped to one stream of one device, matching when the keys, DeviceId (ordinal) and
 * StreamId all agree.
 */
using System;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    public sealed class StreamSetting : Setting<StreamSetting>
    {
        public string DeviceId { get; internal set; }

        public Guid StreamId { get; internal set; }

        public StreamSetting(string key, string deviceId, Guid streamId, string value) : base(key, value)
        {
            DeviceId = deviceId;
            StreamId = streamId;
        }

        protected override bool CheckMatches(StreamSetting setting)
        {
            // A MetadataSetting with the same fields never reaches this check, because the base
            // Matches first casts to StreamSetting and fails.
            return setting != null && string.Equals(setting.DeviceId, DeviceId) && setting.StreamId == StreamId;
        }
    }
}
