using System;
using VideoOS.Platform.Metadata;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Wrapper for the metadata provided from a MetadataSupplier
    /// </summary>
    public class MetadataSupplierEventArgs : EventArgs
    {
        private readonly MetadataContent _data;
        private readonly DateTime _time;

        /// <summary>
        /// The content with the meta data.
        /// </summary>
        public MetadataContent Data
        {
            get { return _data; }
        }

        /// <summary>
        /// The timestamp for this content.
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
        }

        /// <summary>
        /// Before Time if metadata continues into the past, otherwise null
        /// </summary>
        public DateTime? PreviousTime { get; private set; }

        /// <summary>
        /// After Time if metadata continues into the future, otherwise null.
        /// </summary>
        public DateTime? NextTime { get; private set; }

        /// <summary>
        /// Previous and next times are nullable; null marks the edge of available metadata in that
        /// direction, so a caller stepping through content stops there.
        /// </summary>
        internal MetadataSupplierEventArgs(MetadataContent data, DateTime time, DateTime? previousTime, DateTime? nextTime)
        {
            // Data and Time are read-only, while the neighbouring times have private setters; none
            // can change from outside after construction.
            _data = data;
            _time = time;
            PreviousTime = previousTime;
            NextTime = nextTime;
        }
    }
}
