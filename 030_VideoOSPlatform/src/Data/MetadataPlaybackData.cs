using System;
using VideoOS.Platform.Metadata;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Describes the metadata playbackdata retrieved from an metadata device
    /// </summary>
    public class MetadataPlaybackData
    {
        /// <summary>
        /// Gets/Sets the time when the metadata will be displayed
        /// </summary>
        public DateTime DateTime;

        /// <summary>
        /// Gets/Sets the time the next message within the same stream will be available. Shown on timelines as next navigation bookmark
        /// </summary>
        public DateTime? NextDateTime;

        /// <summary>
        /// Gets/Sets the time the previous message within the same stream was available. Shown on timelines as previous navigation bookmark.
        /// </summary>
        public DateTime? PreviousDateTime;

        /// <summary>
        /// Gets/Sets the metadata content. A collection of messages that described each known scheme.
        /// </summary>
        public MetadataContent Content { get; set; }

        /// <summary>
        /// Gets/Sets the sequence number of the metadata playbackdata if not Squence numbers is supported / used. Should be 0
        /// </summary>
        public virtual long SequenceNumber { get; set; }
    }
}
