using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline.TestData;

namespace VideoOS.UI.Common.WPF.Timeline.Cache
{
    /// <summary>
    /// A implementation of ITimelineSequenceCache that stores static SequenceSources and uses raw ITimelineData sequences.
    /// This cache does not generate events for changes, has no dependencies to Client, and hence useful for unit tests.
    /// </summary>
    internal class DummySimpleTimelineSequenceCache : ITimelineSequenceCache
    {
        #region Private fields

        private readonly Dictionary<ISequenceSource, List<Sequence>> _unusedSequenceSourceSequenceDictionary =
            new Dictionary<ISequenceSource, List<Sequence>>();

        private readonly Dictionary<ISequenceSource, List<Sequence>> _sequenceSourceSequenceDictionary =
            new Dictionary<ISequenceSource, List<Sequence>>();

        private TimeInterval _interval;

        #endregion

        #region ITimelineSequenceCache interface

        /// <summary>
        /// Whether the cache supports thread safety by itself, i.e. it can be used from a background thread
        /// </summary>
        public bool SupportsMultithreading => false;

        /// <summary>
        /// Notification that new sequences are available
        /// </summary>
        public event EventHandler<SequenceSourcesEventArgs> NewSequencesAvailable
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The name of the cache
        /// </summary>
        public string Name => "DummySimpleTimelineSequenceCache";

        /// <summary>
        /// Notify the cache of which sequence sources should be maintained in the cache. Initial setup of the cache
        /// </summary>
        /// <param name="sequenceSources">Sequence sources</param>
        public void SetSequenceSources(IEnumerable<ISequenceSource> sequenceSources)
        {
            foreach (var sourceSequenceDictionary in _sequenceSourceSequenceDictionary)
                _unusedSequenceSourceSequenceDictionary.Add(sourceSequenceDictionary.Key,
                                                            sourceSequenceDictionary.Value);
            _sequenceSourceSequenceDictionary.Clear();

            var newSources = new List<ISequenceSource>();
            foreach (var source in sequenceSources)
                if (_unusedSequenceSourceSequenceDictionary.ContainsKey(source))
                {
                    _sequenceSourceSequenceDictionary.Add(source, _unusedSequenceSourceSequenceDictionary[source]);
                    _unusedSequenceSourceSequenceDictionary.Remove(source);
                }
                else
                    newSources.Add(source);

            foreach (var source in newSources)
                _sequenceSourceSequenceDictionary.Add(source, SourceData.GetSourceData(source).GetAllGenerated().ToList());
        }

        /// <summary>
        /// Mark the specified sequences as invalid and the cache should update those sequences
        /// </summary>
        /// <param name="sequenceSources">the source to invalidate</param>
        /// <param name="fromTime">beginning of interval</param>
        /// <param name="toTime">end of interval</param>
        public void InvalidateSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime)
        {
        }


        /// <summary>
        /// Tell the cache the time interval currently used - mainly for knowing what sequences to prefetch
        /// </summary>
        /// <param name="interval">The interval</param>
        public void SetCurrentTimeInterval(TimeInterval interval)
        {
            // Only a changed interval triggers a rebuild, so repeated calls with the same value
            // keep the cached lists.
            if (_interval != interval)
            {
                _interval = interval;
                // The current scheme is that the cache only stores the resolution currently is use in the Timeline, hence re-initialization is required
                var sources = new List<ISequenceSource>(_sequenceSourceSequenceDictionary.Keys);
                // Clearing the active dictionary first means SetSequenceSources parks nothing, so
                // every source is looked up again in the parked dictionary, and regenerated only
                // if it is not parked.
                _sequenceSourceSequenceDictionary.Clear();
                SetSequenceSources(sources);
            }
        }

        /// <summary>
        /// For each source/query, return a representation of if there are any sequences in the wanted resolution
        /// </summary>
        /// <param name="sequenceSources">the sources to get timeline data for</param>
        /// <param name="beginTime">beginning of interval</param>
        /// <param name="interval">interval size used to query (not necessarily sequence resolution)</param>
        /// <param name="count">number of queries (number of ticks on timeline)</param>
        public ISequenceSource[] GetTimelineData(IEnumerable<ISequenceSource> sequenceSources, DateTime beginTime,
                                                 TimeSpan interval, int count)
        {
            var timelineData = new ISequenceSource[count];
            var tickBegin = beginTime;
            for (var i = 0; i < count; ++i)
            {
                var tickEnd = tickBegin.Add(interval);
                // Each tick runs a full scan of every source's sequences, so cost grows with count
                // times sequences.
                if(GetSequences(sequenceSources, tickBegin, tickEnd).Count() > 0)
                    timelineData[i] = sequenceSources.First();
                tickBegin = tickEnd;
            }

            return timelineData;
        }

        /// <summary>
        /// Get sequences for a time range
        /// </summary>
        /// <param name="sequenceSources">source to get sequences for</param>
        /// <param name="beginTime">beginning of time range</param>
        /// <param name="endTime">end of time range</param>
        public IEnumerable<Sequence> GetSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime beginTime,
                                                  DateTime endTime)
        {
            var sequences = new List<Sequence>();
            // The cast throws InvalidCastException for any ISequenceSource that is not a
            // SequenceSource.
            foreach (SequenceSource source in sequenceSources)
                if (_sequenceSourceSequenceDictionary.ContainsKey(source))
                {
                    var timeSequences = _sequenceSourceSequenceDictionary[source];
                    foreach (var sequence in timeSequences)
                        if (sequence.IntersectsWith(beginTime, endTime))
                            sequences.Add(sequence);
                }

            // Results from several sources are merged, then ordered by the Sequence comparison.
            sequences.Sort();
            return sequences;
        }

        /// <summary>
        /// Initialize the cache with the provided configuration
        /// </summary>
        /// <param name="timelineCacheSettings">Configuration object for the cache</param>
        public void InitConfig(TimelineCacheSettings timelineCacheSettings) { }

        public void InvalidateSequences(IEnumerable<Guid> sourceIds, DateTime fromTime, DateTime toTime)
        {
            throw new NotImplementedException();
        }

        public void InvalidateSequences(DateTime fromTime, DateTime toTime)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
