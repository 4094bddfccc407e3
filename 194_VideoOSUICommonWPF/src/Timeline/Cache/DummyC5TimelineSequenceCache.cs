using System;
using System.Collections.Generic;
using System.Linq;
using C5;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline.TestData;

namespace VideoOS.UI.Common.WPF.Timeline.Cache
{
    /// <summary>
    /// A implementation of ITimelineSequenceCache that stores static SequenceSources and uses C5 representation with ITimelineData sequences.
    /// This cache does not generate events for changes, has no dependencies to Client, and hence useful for unit tests.
    /// </summary>
    internal class DummyC5TimelineSequenceCache : ITimelineSequenceCache
    {
        #region Private fields

        private readonly Dictionary<ISequenceSource, SortedArray<Sequence>> _unusedSequenceSourceSequenceDictionary =
            new Dictionary<ISequenceSource, SortedArray<Sequence>>();

        private readonly Dictionary<ISequenceSource, SortedArray<Sequence>> _sequenceSourceSequenceDictionary =
            new Dictionary<ISequenceSource, SortedArray<Sequence>>();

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
        public string Name => "DummyC5TimelineSequenceCache";

        /// <summary>
        /// Notify the cache of which sequence sources should be maintained in the cache. Initial setup of the cache
        /// </summary>
        /// <param name="sequenceSources">Sequence sources</param>
        public void SetSequenceSources(IEnumerable<ISequenceSource> sequenceSources)
        {
            // Sources dropped from the active set are parked rather than discarded, so a source
            // that comes back reuses its generated sequences. Dictionary.Add throws if a parked
            // key is parked again.
            foreach (var sourceSequenceDictionary in _sequenceSourceSequenceDictionary)
                _unusedSequenceSourceSequenceDictionary.Add(sourceSequenceDictionary.Key,
                                                            sourceSequenceDictionary.Value);
            _sequenceSourceSequenceDictionary.Clear();

            var newSources = new List<ISequenceSource>();
            // A source listed twice throws on the second Add, because it is already in the active
            // dictionary.
            foreach (var source in sequenceSources)
                if (_unusedSequenceSourceSequenceDictionary.ContainsKey(source))
                {
                    _sequenceSourceSequenceDictionary.Add(source, _unusedSequenceSourceSequenceDictionary[source]);
                    _unusedSequenceSourceSequenceDictionary.Remove(source);
                }
                else
                    newSources.Add(source);

            foreach (var source in newSources)
            {
                var sequences = new SortedArray<Sequence>();
                // Only yesterday through tomorrow, relative to the local date, is generated, so
                // ticks outside that window never show data.
                sequences.AddSorted(SourceData.GetSourceData(source)
                                              .GetSequences(DateTime.Today.Subtract(TimeSpan.FromDays(1)),
                                                            DateTime.Today.Add(TimeSpan.FromDays(1))));
                _sequenceSourceSequenceDictionary.Add(source, sequences);
            }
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
            // Entries left null mean no sequence touches that tick; a hit stores the source
            // itself, so with several sources the later source in the enumeration wins.
            var timelineData = new ISequenceSource[count];
            // The cast throws InvalidCastException for any ISequenceSource that is not a
            // SequenceSource.
            foreach (SequenceSource source in sequenceSources)
                if (_sequenceSourceSequenceDictionary.ContainsKey(source))
                {
                    var timeSequences = _sequenceSourceSequenceDictionary[source];
                    if (timeSequences != null)
                    {
                        var tickBegin = beginTime;
                        var rangeBeginIndex = 0;
                        var rangeEndIndex = 0;
                        for (var i = 0; i < count; ++i)
                        {
                            // The names are swapped: tickEnd holds the start of tick i and
                            // tickBegin becomes its end. With begin 10:00 and a 5 minute interval,
                            // tick 0 covers 10:00 to 10:05.
                            var tickEnd = tickBegin;
                            tickBegin = tickEnd.Add(interval);

                            // After the first tick the search resumes one sequence before the
                            // previous end index, so a sequence spanning the tick boundary is
                            // checked again.
                            if (rangeEndIndex > 0)
                                rangeBeginIndex = Math.Max(0, rangeEndIndex - 1);
                            else
                            {
                                Sequence sequence;
                                // The weak predecessor by begin time is the last sequence starting
                                // at or before the tick start, which may still overlap it.
                                if (timeSequences.TryWeakPredecessor(new Sequence {BeginTime = tickEnd}, out sequence))
                                    rangeBeginIndex = timeSequences.IndexOf(sequence);
                                else
                                    rangeBeginIndex = 0;
                            }
                            Sequence query;
                            // Sequences starting at or after the tick end bound the scan. When
                            // none exists, the scan runs to the end of the array.
                            if (timeSequences.TryWeakSuccessor(new Sequence {BeginTime = tickBegin}, out query))
                                rangeEndIndex = timeSequences.IndexOf(query);
                            else
                                rangeEndIndex = timeSequences.Count;

                            for (var j = rangeBeginIndex; j < rangeEndIndex; j++)
                            {
                                var timeSequence = timeSequences[j];
                                // Every sequence in the range starts before the tick end, so
                                // ending at or after the tick start means it overlaps.
                                if (timeSequence.EndTime >= tickEnd)
                                {
                                    timelineData[i] = source;
                                    break;
                                }
                            }
                        }
                    }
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
            foreach (SequenceSource source in sequenceSources)
                if (_sequenceSourceSequenceDictionary.ContainsKey(source))
                {
                    var timeSequences = _sequenceSourceSequenceDictionary[source];
                    // C5 First() throws on an empty collection, so empty arrays are skipped.
                    if (timeSequences != null && timeSequences.Count > 0)
                    {
                        Sequence firstValue;
                        timeSequences.TryWeakPredecessor(new Sequence {BeginTime = beginTime}, out firstValue);
                        // With no sequence starting at or before beginTime, the range starts from
                        // the first element.
                        if (firstValue == null) firstValue = timeSequences.First();
                        Sequence secondValue;
                        timeSequences.TryWeakSuccessor(new Sequence {BeginTime = endTime}, out secondValue);
                        IDirectedCollectionValue<Sequence> list;
                        // RangeFromTo excludes secondValue, so a sequence starting exactly at
                        // endTime is left out.
                        if (secondValue != null)
                            list = timeSequences.RangeFromTo(firstValue, secondValue);
                        else
                            list = timeSequences.RangeFrom(firstValue);
                        // The predecessor may end before beginTime, so it is filtered out here.
                        foreach (var sequence in list)
                            if (sequence.EndTime >= beginTime)
                                sequences.Add(sequence);
                    }
                }

            return sequences;
        }

        /// <summary>
        /// Initialize the cache with the provided configuration
        /// </summary>
        /// <param name="timelineCacheSettings">Configuration object for the cache</param>
        public void InitConfig(TimelineCacheSettings timelineCacheSettings) { }

        public void InvalidateSequences(IEnumerable<Guid> sourceIds, DateTime fromTime, DateTime toTime)
        {
            // Calling either overload that takes no sources throws.
            throw new NotImplementedException();
        }

        public void InvalidateSequences(DateTime fromTime, DateTime toTime)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
