/*
 * Holds two plain records, each pairing a Guid with a DateTime: a device with its media retention
 * time, and a track with a media time.
 */
using System;

namespace VideoOS.Common.Integration.Command
{
    public class MediaStatusEntry2
    {
        /// <summary>
        /// Stores both arguments as given, with no check for an empty Guid or a default time.
        /// </summary>
        public MediaStatusEntry2(Guid deviceId, DateTime mediaRetentionTime)
        {
            DeviceId = deviceId;
            MediaRetentionTime = mediaRetentionTime;
        }

        public Guid DeviceId { get; set; }

        public DateTime MediaRetentionTime { get; set; }
    }

    public class TrackStatusEntry
    {
        public TrackStatusEntry(Guid trackId, DateTime mediaTime)
        {
            TrackId = trackId;
            MediaTime = mediaTime;
        }

        public Guid TrackId { get; set; }

        public DateTime MediaTime { get; set; }
    }
}
