/*
 * A setting scoped to one metadata stream of one device; a match needs equal keys plus an
 * ordinally equal DeviceId and identical StreamId and MetadataType Guids.
 */
using System;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    public sealed class MetadataSetting : Setting<MetadataSetting>
    {
        public string DeviceId { get; internal set; }

        public Guid StreamId { get; internal set; }

        public Guid MetadataType { get; internal set; }

        public MetadataSetting(string key, string deviceId, Guid streamId, Guid metadataType, string value) : base(key, value)
        {
            DeviceId = deviceId;
            StreamId = streamId;
            MetadataType = metadataType;
        }

        protected override bool CheckMatches(MetadataSetting setting)
        {
            // Dropping any of these comparisons would let an update meant for one stream or
            // metadata type match another.
            return setting != null && string.Equals(setting.DeviceId, DeviceId) && setting.StreamId == StreamId && setting.MetadataType == MetadataType;
        }
    }
}
