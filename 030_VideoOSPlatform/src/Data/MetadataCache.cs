/*
 * Holds one block of metadata entries sorted by time, plus a cursor to the last entry handed out,
 * so callers can step through the block. SetCacheContents replaces the block and clears the
 * cursor. FirstEntry, LastEntry and the two Find methods set the cursor; GetNext and GetPrevious
 * move it one step and clear it when they step past either end. Every lookup returns null for a
 * timestamp outside the block's first-to-last range. GetNearest and GetAtOrBefore clear the cursor
 * on a miss but leave it unchanged on a hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Data
{
    internal class MetadataCache
    {
        /// <summary>
        /// Clear points back at this shared empty list instead of allocating a new one.
        /// SetCacheContents always builds a new list, so the shared instance is never sorted or
        /// filled.
        /// </summary>
        private static readonly List<MetadataPlaybackData> TheEmptyCache = new List<MetadataPlaybackData>();
        private List<MetadataPlaybackData> _data = TheEmptyCache;
        /// <summary>
        /// Null means there is no position, and GetNext and GetPrevious then return null without
        /// moving.
        /// </summary>
        private int? _indexOflastReturnedEntry;

        public MetadataPlaybackData FirstEntry
        {
            get
            {
                _indexOflastReturnedEntry = 0;
                return _data.FirstOrDefault();
            }
        }
        public MetadataPlaybackData LastEntry
        {
            get
            {
                // On an empty cache this sets -1 and returns null. A later GetNext moves the
                // cursor to 0, finds 0 >= Count, clears the cursor and returns null.
                _indexOflastReturnedEntry = _data.Count - 1;
                return _data.LastOrDefault();
            }
        }

        public void SetCacheContents(IEnumerable<MetadataPlaybackData> data)
        {
            _indexOflastReturnedEntry = null;
            _data = new List<MetadataPlaybackData>(data);
            // Sorting by time is required: TimestampIsOutsideOfCache reads First and Last as the
            // range bounds, and every scan relies on ascending order.
            _data.Sort((elem1, elem2) => elem1.DateTime.CompareTo(elem2.DateTime));
        }

        public MetadataPlaybackData FindCacheEntryAfter(DateTime timeStamp)
        {
            // When the timestamp equals the last entry's time, nothing can be strictly later, so
            // this returns null before scanning.
            if (TimestampIsOutsideOfCache(timeStamp) || _data[_data.Count - 1].DateTime == timeStamp)
            {
                _indexOflastReturnedEntry = null;
                return null;
            }
            for (var i = 0; i < _data.Count; i++)
            {
                if (_data[i].DateTime > timeStamp)
                {
                    _indexOflastReturnedEntry = i;
                    return _data[i];
                }
            }
            return null;
        }

        public MetadataPlaybackData FindCacheEntryBefore(DateTime timeStamp)
        {
            if (TimestampIsOutsideOfCache(timeStamp) || _data[0].DateTime == timeStamp)
            {
                _indexOflastReturnedEntry = null;
                return null;
            }
            for (var i = _data.Count - 1; i >= 0; i--)
            {
                var entry = _data[i];
                if (entry.DateTime < timeStamp)
                {
                    _indexOflastReturnedEntry = i;
                    return entry;
                }
            }
            return null;
        }

        public MetadataPlaybackData GetNext()
        {
            if (!_indexOflastReturnedEntry.HasValue)
                return null;
            _indexOflastReturnedEntry = _indexOflastReturnedEntry + 1;
            if (_indexOflastReturnedEntry >= _data.Count)
            {
                _indexOflastReturnedEntry = null;
                return null;
            }
            return _data[_indexOflastReturnedEntry.Value];
        }

        public MetadataPlaybackData GetPrevious()
        {
            if (!_indexOflastReturnedEntry.HasValue)
                return null;
            _indexOflastReturnedEntry = _indexOflastReturnedEntry - 1;
            if (_indexOflastReturnedEntry < 0)
            {
                _indexOflastReturnedEntry = null;
                return null;
            }
            return _data[_indexOflastReturnedEntry.Value];
        }

        public MetadataPlaybackData GetNearest(DateTime timestamp)
        {
            if (TimestampIsOutsideOfCache(timestamp))
            {
                _indexOflastReturnedEntry = null;
                return null;
            }
            // The loop looks for the adjacent pair that surrounds the timestamp and returns the
            // closer entry; a tie goes to the later one. For entries at 10:00 and 10:02, a query
            // at 10:01 gives equal differences and returns 10:02.
            for (var i = 0; i < _data.Count - 1; i++)
            {
                var before = _data[i].DateTime;
                var after = _data[i + 1].DateTime;
                if (timestamp >= before && timestamp <= after)
                {
                    TimeSpan diff1 = timestamp - before;
                    TimeSpan diff2 = after - timestamp;

                    if (diff1 < diff2)
                        return _data[i];
                    return _data[i + 1];
                }
            }
            // This line is reached only when the block holds a single entry, which must then equal
            // the timestamp.
            return _data[_data.Count - 1];
        }

        public MetadataPlaybackData GetAtOrBefore(DateTime timestamp)
        {
            if (TimestampIsOutsideOfCache(timestamp))
            {
                _indexOflastReturnedEntry = null;
                return null;
            }
            // The scan runs backwards so the first match is the latest entry at or before the
            // timestamp; the range check guarantees that index 0 matches.
            for (var i = _data.Count - 1; i >= 0; i--)
            {
                if (timestamp >= _data[i].DateTime)
                    return _data[i];
            }
            return null;
        }

        public void Clear()
        {
            _data = TheEmptyCache;
            _indexOflastReturnedEntry = null;
        }

        private bool TimestampIsOutsideOfCache(DateTime timeStamp)
        {
            // Treating an empty cache as out of range keeps callers from indexing into an empty
            // list.
            if (_data.Count == 0)
                return true;

            if (timeStamp < _data.First().DateTime)
                return true;

            if (timeStamp > _data.Last().DateTime)
                return true;
            return false;
        }
    }
}
