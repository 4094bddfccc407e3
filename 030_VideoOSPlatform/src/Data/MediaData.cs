using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// MediaData
    /// </summary>
    public class MediaData
    {
        /// <summary>
        /// DateTime
        /// </summary>
        public DateTime DateTime = DateTime.UtcNow;
        /// <summary>
        /// TimeSpan
        /// </summary>
        public TimeSpan TimeSpan = new TimeSpan(0);
        /// <summary>
        /// Jpeg bytes
        /// </summary>
        public Byte[] Bytes;
        /// <summary>
        /// Media content type
        /// </summary>
        public MediaContent MediaContent;
    }
}
