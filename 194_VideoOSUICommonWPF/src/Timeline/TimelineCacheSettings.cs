using System;

namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// Cache settings for sequences
    /// </summary>
    public class TimelineCacheSettings
    {
        /// <summary>
        /// </summary>
        /// <param name="blockLength">The block length is the interval in time framework that spans the cache when current position is on a block boundary, default 1 hour</param>
        /// <param name="prefetchRatio">The ratio linking forward/backward prefetch interval width to block length, default 0.1</param>
        /// <param name="keepRatio">The ratio linking retention interval forward/backward outside prefetch interval, default 1</param>
        /// <param name="liveViewsRefreshSpan">Refresh time span for requesting sequences for live views near current time, default 30 seconds</param>
        /// <param name="databaseStartRefreshSpan">Refresh time span for requesting sequences when live view time has reached earliest available sequence start time in a sequence source, default 1 minute</param>
        /// <param name="unusedDataKeepSpan">Keep time span for unused data for sequence sources, default 1 minute</param>
        public TimelineCacheSettings(TimeSpan? blockLength = null, double prefetchRatio = 0.1, double keepRatio = 1, TimeSpan? liveViewsRefreshSpan = null, TimeSpan? databaseStartRefreshSpan = null, TimeSpan? unusedDataKeepSpan = null)
        {
            // Omitted spans use the defaults: block 1 hour, live refresh 30 seconds, database
            // start refresh and unused keep 1 minute each.
            BlockLength = blockLength == null ? TimeSpan.FromHours(1) : (TimeSpan)blockLength;
            // With the defaults the prefetch margin each side is 0.1 x 1 hour = 6 minutes, and
            // with KeepRatio 1 data is kept a further prefetch width, 6 minutes, beyond it.
            PrefetchRatio = prefetchRatio;
            KeepRatio = keepRatio;
            LiveViewsRefreshSpan = liveViewsRefreshSpan == null ? TimeSpan.FromSeconds(30) : (TimeSpan)liveViewsRefreshSpan;
            DatabaseStartRefreshSpan = databaseStartRefreshSpan == null ? TimeSpan.FromMinutes(1) : (TimeSpan)databaseStartRefreshSpan;
            UnusedDataKeepSpan = unusedDataKeepSpan == null ? TimeSpan.FromMinutes(1) : (TimeSpan)unusedDataKeepSpan;
        }

        /// <summary>
        /// Gets the block length which is the interval in time framework that spans the cache when current position is on a block boundary
        /// </summary>
        public TimeSpan BlockLength { get; }

        /// <summary>
        /// Gets the ratio linking forward/backward prefetch interval width to block length
        /// </summary>
        public double PrefetchRatio { get; }

        /// <summary>
        /// Gets the ratio linking cache interval forward/backward outside prefetch width
        /// </summary>
        public double KeepRatio { get; }

        /// <summary>
        /// Gets the refresh time span for sequences near current time
        /// </summary>
        public TimeSpan LiveViewsRefreshSpan { get; }

        /// <summary>
        /// Gets the refresh time span when requesting sequences when live view time has reached the earliest available sequence start time in a sequence source
        /// </summary>
        public TimeSpan DatabaseStartRefreshSpan { get; }

        /// <summary>
        /// Gets the time span for keeping data outside current time interval
        /// </summary>
        public TimeSpan UnusedDataKeepSpan { get; }
    }
}
