/*
 * Declares a cache of timeline sequence data. Callers pass settings through InitConfig, name the
 * current sources and time interval, then read sequences or timeline data back for given sources
 * and times. Invalidating a time range marks stored data for it as stale, and
 * NewSequencesAvailable reports data that has newly arrived.
 */
namespace VideoOS.UI.Common.WPF.Timeline.Cache
{
    using System;
    using System.Collections.Generic;

    using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
    using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

    // Definitions ------------------------------------------------------------

    /// <summary>
    /// Timeline sequence cache
    /// </summary>
    public interface ITimelineSequenceCache
    {
        /// <summary>
        /// Triggered when new sequence data has arrived
        /// </summary>
        event EventHandler<SequenceSourcesEventArgs> NewSequencesAvailable;

        // ------------- Properties ------------

        string Name { get; }

        /// <summary>
        /// Indicates whether the cache support multi-threading or not
        /// </summary>
        bool SupportsMultithreading { get; }

        // -------------- Methods ------------------
        
        void InitConfig(TimelineCacheSettings timelineCacheSettings);

        void SetCurrentTimeInterval(TimeInterval interval);

        /// <summary>
        /// Returns an array of sources for a span given as a start time, a step length and a step
        /// count.
        /// </summary>
        ISequenceSource[] GetTimelineData(IEnumerable<ISequenceSource> sequenceSources, DateTime beginTime, TimeSpan interval, int count);

        IEnumerable<Sequence> GetSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime);

        void SetSequenceSources(IEnumerable<ISequenceSource> sequenceSources);

        /// <summary>
        /// The three overloads take no source filter, source objects, or source ids, each with a
        /// from and a to time.
        /// </summary>
        void InvalidateSequences(DateTime fromTime, DateTime toTime);

        void InvalidateSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime);

        void InvalidateSequences(IEnumerable<Guid> sourceIds, DateTime fromTime, DateTime toTime);
    }
}
