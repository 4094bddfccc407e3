using System;
using System.Collections.Generic;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Entry that represents media at a specific point in time.
    /// </summary>
    [Serializable]
    public class MediaDataEntry
    {
        /// <summary>
        /// Time of start of the media
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Time of end of the media
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Constructor for entry
        /// </summary>
        /// <param name="startTime">Time of start of the media</param>
        /// <param name="endTime">Time of end of the media</param>
        public MediaDataEntry(DateTime startTime, DateTime endTime)
        {
            // Start and end are stored as given, with no ordering check.
            StartTime = startTime;
            EndTime = endTime;
        }
    }

    /// <summary>
    /// Entry that represents media up to a certain date, and media belonging to that entry.
    /// Typically media is all media to a specific date, but due to privileged access or other situations
    /// it may be media up to a specific date only, and then a number of MediaDataEntries.
    /// </summary>
    [Serializable]
    public class MediaStatusEntry
    {
        /// <summary>
        /// This list is owned by the entry. GetMediaData returns a copy, so callers cannot change
        /// it.
        /// </summary>
        private List<MediaDataEntry> mediaData = new List<MediaDataEntry>();

        /// <summary>
        /// Constructor for Media status entry for a specific device. No media entries for the device.
        /// </summary>
        /// <param name="deviceId">Device Id value</param>
        /// <param name="mediaRetentionTime">Last/max date that has non available media</param>
        public MediaStatusEntry(Guid deviceId, DateTime mediaRetentionTime)
        {
            DeviceId = deviceId;
            MediaRetentionTime = mediaRetentionTime;
        }

        /// <summary>
        /// Constructor for Media status entry for a specific device, with media entries for the device.
        /// </summary>
        /// <param name="deviceId">Device Id value</param>
        /// <param name="mediaRetentionTime">Last/max date that has non available media</param>
        /// <param name="mediaData">media that belongs to this device after <paramref name="mediaRetentionTime"/></param>
        public MediaStatusEntry(Guid deviceId, DateTime mediaRetentionTime, MediaDataEntry[] mediaData)
        {
            DeviceId = deviceId;
            MediaRetentionTime = mediaRetentionTime;
            // The array's entries are copied into the internal list. A null array throws
            // ArgumentNullException.
            this.mediaData.AddRange(mediaData);
        }

        /// <summary>
        /// Device Id value
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// Last/max date that has non available media
        /// </summary>
        public DateTime MediaRetentionTime { get; set; }

        /// <summary>
        /// Get media that belongs to this device after <see cref="MediaRetentionTime"/>
        /// </summary>
        /// <returns></returns>
        public MediaDataEntry[] GetMediaData()
        {
            return mediaData.ToArray();
        }
    }
}
