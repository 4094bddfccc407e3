/*
 * Collects sequence entries and tracks the earliest start and latest end among them in local time,
 * with the end never later than now. When an added entry has the same start as the last one and
 * reaches at least as far, it replaces that entry, so a growing sequence is kept once. Clear
 * resets the bounds to sentinel values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Client
{
    internal class SequenceCache
    {
        /// <summary>
        /// DateTime.MaxValue and MinValue act as sentinels, so the first Add sets both bounds.
        /// </summary>
        private DateTime _startCache = DateTime.MaxValue;
        private DateTime _endCache = DateTime.MinValue;
        private readonly Collection<SequenceData> _cache = new Collection<SequenceData>();

        public DateTime StartCache
        {
            get { return _startCache; }
        }

        public DateTime EndCache
        {
            get { return _endCache; }
        }

        public void Clear()
        {
            _startCache = DateTime.MaxValue;
            _endCache = DateTime.MinValue;
            _cache.Clear();
        }

        public void Add(SequenceData data)
        {
            // Example: a last entry of 10:00–10:05 followed by 10:00–10:07 replaces it. Followed
            // by 10:00–10:03, both entries are kept.
            if (_cache.Any() &&
                _cache.Last().EventSequence.StartDateTime == data.EventSequence.StartDateTime &&
                _cache.Last().EventSequence.EndDateTime <= data.EventSequence.EndDateTime)
            {
                _cache.Remove(_cache.Last());
            }
            _cache.Add(data);
            var start = data.EventSequence.StartDateTime.ToLocalTime();
            var end = data.EventSequence.EndDateTime.ToLocalTime();
            // An end in the future is clamped to the current local time.
            if (end > DateTime.Now)
                end = DateTime.Now;

            if (start < _startCache)
                _startCache = start;
            if (end > _endCache)
                _endCache = end;
        }

        public ReadOnlyCollection<SequenceData> Items
        {
            // Wraps the live collection, so later Adds show up through this view.
            get { return new ReadOnlyCollection<SequenceData>(_cache); }
        }
    }
}
