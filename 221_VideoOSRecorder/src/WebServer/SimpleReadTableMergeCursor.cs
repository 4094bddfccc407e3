/*
 * Presents two time-ordered read cursors as one. Records at or before a switch time come from the
 * fallback cursor, and later records come from the preferred cursor. Each successful move calls
 * SaveCursor to make the chosen cursor current and remember its time. A failed move calls
 * RestoreCursor, which moves the current cursor back to that time, because the failed attempt may
 * have shifted it. Reads go through the current cursor: slices or records that cross the switch
 * time are trimmed, and previous/next neighbours across the boundary are taken from the other
 * cursor. Only the media and recording-sequence columns are accepted.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Database;

namespace VideoOS.Recorder.WebServer
{
    internal sealed class SimpleReadTableMergeCursor : IReadTableCursor
    {
        /// <summary>
        /// Guards Dispose so the wrapped cursors are disposed at most once.
        /// </summary>
        private bool _disposedValue;
        private IReadTableCursor _preferredCursor;
        private IReadTableCursor _fallbackCursor;
        /// <summary>
        /// Holds one millisecond before the constructor's at-or-after time, so "&gt; this" means
        /// the preferred side and "&lt;= this" means the fallback side. For example, 10:00:00.000
        /// is stored as 09:59:59.999: a record at 10:00:00.000 is read from preferred, and one at
        /// 09:59:59.999 from fallback.
        /// </summary>
        private DateTime _usePreferredAfterTime;
        /// <summary>
        /// Starts as the preferred cursor, so reads before any successful move go there; after
        /// that, only SaveCursor reassigns it.
        /// </summary>
        private IReadTableCursor _currentCursor;
        /// <summary>
        /// DateTime.MinValue means no move has succeeded yet, and in that state RestoreCursor does
        /// nothing.
        /// </summary>
        private DateTime _savedCursorTime;
        /// <summary>
        /// Used only by GetRecords, to build a trimmed copy of a fallback media record.
        /// </summary>
        private IMediaDbFactory _mediaDbFactory;

        public SimpleReadTableMergeCursor(IReadTableCursor preferredCursor, IReadTableCursor fallbackCursor, DateTime usePreferredAtOrAfterTime, IMediaDbFactory mediaDbFactory)
        {
            _preferredCursor = preferredCursor;
            _fallbackCursor = fallbackCursor;
            _usePreferredAfterTime = usePreferredAtOrAfterTime - TimeSpan.FromMilliseconds(1);
            _mediaDbFactory = mediaDbFactory;
            _currentCursor = _preferredCursor;
            _savedCursorTime = DateTime.MinValue;
        }

        public DateTime GetCursorTime()
        {
            return _currentCursor.GetCursorTime();
        }

        public Platform.Primitives.DateTimeSlice GetTimeSlice(Guid columnId)
        {
            if (columnId != GlobalIDs.MediaColumnGuid && columnId != GlobalIDs.RecordingSequenceGuid)
                throw new ArgumentException("Invalid column used with GetTimeSlice: " + columnId.ToString(), "columnId");
            var timeSlice = _currentCursor.GetTimeSlice(columnId);
            // Only a fallback slice can run past the switch time, so preferred slices are returned
            // unchanged.
            if (timeSlice.IsValid && _currentCursor == _fallbackCursor && timeSlice.m_EndTimeStamp > _usePreferredAfterTime)
            {
                if (columnId == GlobalIDs.MediaColumnGuid)
                {
                    // The current fallback record is read in place, and the slice is cut to end at
                    // the begin time of its last sub-record at or before the switch time; Last
                    // throws InvalidOperationException if no sub-record qualifies.
                    var record = _fallbackCursor.GetRecord(GlobalIDs.MediaColumnGuid);
                    timeSlice = new Platform.Primitives.DateTimeSlice(timeSlice.m_BeginTimeStamp,
                        record.GetSubRecords().Last(sr => sr.BeginTimestamp <= _usePreferredAfterTime).BeginTimestamp);
                    record.Dispose();
                }
                else
                {
                    var currentCursorTime = _fallbackCursor.GetCursorTime();
                    var found = _fallbackCursor.MoveTo(GlobalIDs.MediaColumnGuid, _usePreferredAfterTime, SearchCriteria.AnteceedingAndSkippingDeleted);
                    if (found)
                    {
                        var record = _fallbackCursor.GetRecord(GlobalIDs.MediaColumnGuid);
                        timeSlice = new Platform.Primitives.DateTimeSlice(timeSlice.m_BeginTimeStamp,
                            record.GetSubRecords().Last(sr => sr.BeginTimestamp <= _usePreferredAfterTime).BeginTimestamp);
                        record.Dispose();
                        _fallbackCursor.MoveTo(GlobalIDs.MediaColumnGuid, currentCursorTime, SearchCriteria.RecedingEqualAndSkippingDeleted);
                    }
                    else
                    {
                        // Reached when no fallback media record exists before the switch time; the
                        // cursor has then not been moved back.
                        throw new DatabaseException("Unable to move cursor as expected");
                    }
                }
            }
            return timeSlice;
        }

        private static void ValidateMoveColumnId(Guid columnId)
        {
            // Throws InvalidOperationException, whereas GetTimeSlice rejects the same columns with
            // ArgumentException.
            if (columnId != GlobalIDs.MediaColumnGuid && columnId != GlobalIDs.RecordingSequenceGuid)
                throw new InvalidOperationException("Move on invalid column: " + columnId.ToString());
        }

        /// <summary>
        /// Must be called after the cursor has been positioned, because it stores that cursor's
        /// current time as the restore point.
        /// </summary>
        private void SaveCursor(IReadTableCursor currentCursor)
        {
            _currentCursor = currentCursor;
            _savedCursorTime = currentCursor.GetCursorTime();
        }

        /// <summary>
        /// Always repositions through the media column, searching from the saved time onward,
        /// whatever column the failed move used.
        /// </summary>
        private void RestoreCursor()
        {
            if (_savedCursorTime != DateTime.MinValue)
                _currentCursor.MoveTo(GlobalIDs.MediaColumnGuid, _savedCursorTime, SearchCriteria.RecedingEqualAndSkippingDeleted);
        }

        public bool MoveFirst(Guid columnId)
        {
            ValidateMoveColumnId(columnId);
            bool moveSucceeded = false;
            // The fallback's first record starts the merged sequence only if it lies at or before
            // the switch time. Otherwise the merged sequence starts at the preferred cursor's
            // first record found searching forward from the switch time.
            if (_fallbackCursor.MoveFirst(columnId) && _fallbackCursor.GetCursorTime() <= _usePreferredAfterTime)
            {
                SaveCursor(_fallbackCursor);
                moveSucceeded = true;
            }
            else if (_preferredCursor.MoveTo(columnId, _usePreferredAfterTime, SearchCriteria.RecedingAndSkippingDeleted))
            {
                SaveCursor(_preferredCursor);
                moveSucceeded = true;
            }
            // Both attempts may have moved their cursors; restoring returns the still-current
            // cursor to its last saved position.
            if (!moveSucceeded)
                RestoreCursor();
            return moveSucceeded;
        }

        public bool MoveLast(Guid columnId)
        {
            ValidateMoveColumnId(columnId);
            bool moveSucceeded = false;
            // Mirrors MoveFirst: the preferred cursor's last record wins only if it lies after the
            // switch time; otherwise the fallback's last record before the switch time is used.
            if (_preferredCursor.MoveLast(columnId) && _preferredCursor.GetCursorTime() > _usePreferredAfterTime)
            {
                SaveCursor(_preferredCursor);
                moveSucceeded = true;
            }
            else if (_fallbackCursor.MoveTo(columnId, _usePreferredAfterTime, SearchCriteria.AnteceedingAndSkippingDeleted))
            {
                SaveCursor(_fallbackCursor);
                moveSucceeded = true;
            }
            if (!moveSucceeded)
                RestoreCursor();
            return moveSucceeded;
        }

        public bool MoveNext(Guid columnId)
        {
            ValidateMoveColumnId(columnId);
            bool moveSucceeded = _currentCursor.MoveNext(columnId);

            // On the fallback side, stepping past the switch time or off the end hands over to the
            // preferred cursor's first record after the switch. On the preferred side, a failed
            // step simply fails, as no later data exists.
            if (_currentCursor == _fallbackCursor)
            {
                if (!moveSucceeded || _fallbackCursor.GetCursorTime() > _usePreferredAfterTime)
                {
                    // If this search fails, _currentCursor is still the fallback cursor and may
                    // sit past the switch time; RestoreCursor below moves it back.
                    moveSucceeded = _preferredCursor.MoveTo(columnId, _usePreferredAfterTime, SearchCriteria.RecedingAndSkippingDeleted);
                    if (moveSucceeded)
                    {
                        SaveCursor( _preferredCursor);
                        moveSucceeded = true;
                    }
                }
                else
                {
                    SaveCursor(_fallbackCursor);
                    moveSucceeded = true;
                }
            }
            else if (moveSucceeded)
            {
                SaveCursor(_preferredCursor);
                moveSucceeded = true;
            }
            if (!moveSucceeded)
                RestoreCursor();
            return moveSucceeded;
        }

        public bool MovePrevious(Guid columnId)
        {
            ValidateMoveColumnId(columnId);
            bool moveSucceeded = _currentCursor.MovePrevious(columnId);

            // Mirrors MoveNext: on the preferred side, stepping back to or before the switch time,
            // or off the start, hands over to the fallback's last record before the switch.
            if (_currentCursor == _preferredCursor)
            {
                if (!moveSucceeded || _preferredCursor.GetCursorTime() <= _usePreferredAfterTime)
                {
                    moveSucceeded = _fallbackCursor.MoveTo(columnId, _usePreferredAfterTime, SearchCriteria.AnteceedingAndSkippingDeleted);
                    if (moveSucceeded)
                    {
                        SaveCursor(_fallbackCursor);
                        moveSucceeded = true;
                    }
                }
                else
                {
                    SaveCursor(_preferredCursor);
                    moveSucceeded = true;
                }
            }
            else if (moveSucceeded)
            {
                SaveCursor(_fallbackCursor);
                moveSucceeded = true;
            }
            if (!moveSucceeded)
                RestoreCursor();
            return moveSucceeded;
        }

        public bool MoveTo(Guid columnId, DateTime timeStamp, SearchCriteria searchCriteria)
        {
            ValidateMoveColumnId(columnId);
            // Anteceeding criteria search backward and Receding criteria search forward; Nearest
            // and any other value throw ArgumentException.
            switch (searchCriteria)
            {
                case SearchCriteria.AnteceedingEqualAndSkippingDeleted:
                case SearchCriteria.AnteceedingAndSkippingDeleted:
                    return MoveToBackward(columnId, timeStamp, searchCriteria);
                case SearchCriteria.RecedingAndSkippingDeleted:
                case SearchCriteria.RecedingEqualAndSkippingDeleted:
                    return MoveToForward(columnId, timeStamp, searchCriteria);
                case SearchCriteria.Nearest:
                default:
                    throw new ArgumentException("SearchCriteria.Nearest not supported", "searchCriteria");
            }
        }

        private bool MoveToBackward(Guid columnId, DateTime timeStamp, SearchCriteria searchCriteria)
        {
            bool moveSucceeded = false;
            // With the switch at 09:59:59.999, a backward search from 10:00:05 tries preferred
            // first. If preferred's earliest record is 10:00:10, nothing is found, and the
            // fallback's last record before the switch is used instead.
            if (timeStamp > _usePreferredAfterTime)
            {
                bool found = _preferredCursor.MoveTo(columnId, timeStamp, searchCriteria);
                // A preferred hit at or before the switch time is rejected so that time range is
                // always served by the fallback.
                if (!found || _preferredCursor.GetCursorTime() <= _usePreferredAfterTime)
                {
                    found = _fallbackCursor.MoveTo(columnId, _usePreferredAfterTime, SearchCriteria.AnteceedingAndSkippingDeleted);
                    if (found)
                    {
                        SaveCursor(_fallbackCursor);
                        moveSucceeded = true;
                    }
                }
                else
                {
                    SaveCursor(_preferredCursor);
                    moveSucceeded = true;
                }
            }
            else
            {
                // A target at or before the switch time can only be served by the fallback when
                // searching backward.
                bool found = _fallbackCursor.MoveTo(columnId, timeStamp, searchCriteria);
                if (found)
                {
                    SaveCursor(_fallbackCursor);
                    moveSucceeded = true;
                }
            }
            if (!moveSucceeded)
                RestoreCursor();
            return moveSucceeded;
        }

        private bool MoveToForward(Guid columnId, DateTime timeStamp, SearchCriteria searchCriteria)
        {
            bool moveSucceeded = false;
            // Mirrors MoveToBackward: a target at or before the switch time tries the fallback
            // first, and moves to the preferred cursor if the fallback has nothing there or lands
            // past the switch.
            if (timeStamp <= _usePreferredAfterTime)
            {
                bool found = _fallbackCursor.MoveTo(columnId, timeStamp, searchCriteria);
                if (!found || _fallbackCursor.GetCursorTime() > _usePreferredAfterTime)
                {
                    found = _preferredCursor.MoveTo(columnId, _usePreferredAfterTime, SearchCriteria.RecedingAndSkippingDeleted);
                    if (found)
                    {
                        SaveCursor(_preferredCursor);
                        moveSucceeded = true;
                    }
                }
                else
                {
                    SaveCursor(_fallbackCursor);
                    moveSucceeded = true;
                }
            }
            else
            {
                // A target after the switch time, searched forward, can only be answered by the
                // preferred cursor.
                bool found = _preferredCursor.MoveTo(columnId, timeStamp, searchCriteria);
                if (found)
                {
                    SaveCursor(_preferredCursor);
                    moveSucceeded = true;
                }
            }
            if (!moveSucceeded)
                RestoreCursor();
            return moveSucceeded;
        }

        public IRecord GetRecord(Guid columnId)
        {
            // Takes only the media record; the single-column array passes GetRecords' column
            // checks only when columnId is the media column.
            return GetRecords(new Guid[] { columnId })[0];
        }

        public IRecord GetRecord(Guid columnId, out Platform.Primitives.DateTimeSlice previous, out Platform.Primitives.DateTimeSlice next)
        {
            return GetRecords(new Guid[] { columnId }, out previous, out next)[0];
        }

        public IRecord[] GetRecords(Guid[] columnIds)
        {
            Platform.Primitives.DateTimeSlice previous, next;
            return GetRecords(columnIds, out previous, out next);
        }

        public IRecord[] GetRecords(Guid[] columnIds, out Platform.Primitives.DateTimeSlice previous, out Platform.Primitives.DateTimeSlice next)
        {
            // Enforces the fixed order media first, then optionally recording sequence, at most
            // two columns; an empty array fails on columnIds[0] with IndexOutOfRangeException.
            if (columnIds[0] != GlobalIDs.MediaColumnGuid)
                throw new InvalidOperationException("Media column must be the first one");
            if (columnIds.Length > 1 && columnIds[1] != GlobalIDs.RecordingSequenceGuid)
                throw new InvalidOperationException("Recording sequence column must be the second one if present");
            if (columnIds.Length > 2)
                throw new InvalidOperationException("Unsupported column in request: " + columnIds[2].ToString());

            IRecord[] records = _currentCursor.GetRecords(columnIds, out previous, out next);

            // Each side reports its own neighbours, so the neighbour across the switch time is
            // replaced by one taken from the other cursor.
            if (_currentCursor == _preferredCursor)
            {
                // A missing previous slice, or one starting before the switch time, is replaced by
                // the fallback's last record before the switch, cut at its last sub-record at or
                // before it. The fallback cursor is not current here, so it is not moved back
                // afterwards.
                if (!previous.IsValid || previous.m_BeginTimeStamp < _usePreferredAfterTime)
                {
                    bool found = _fallbackCursor.MoveTo(GlobalIDs.MediaColumnGuid, _usePreferredAfterTime, SearchCriteria.AnteceedingAndSkippingDeleted);
                    if (found)
                    {
                        IRecord fallbackRecord = _fallbackCursor.GetRecord(GlobalIDs.MediaColumnGuid);
                        previous = new Platform.Primitives.DateTimeSlice(fallbackRecord.BeginTimestamp,
                            fallbackRecord.GetSubRecords().Last(sr => sr.BeginTimestamp <= _usePreferredAfterTime).BeginTimestamp);
                        fallbackRecord.Dispose();
                    }
                    else
                    {
                        previous = Platform.Primitives.DateTimeSlice.Invalid;
                    }
                }
            }
            else
            {
                // On the fallback side, a missing next slice or one starting after the switch time
                // is replaced by the preferred cursor's first slice after the switch.
                if (!next.IsValid || next.m_BeginTimeStamp > _usePreferredAfterTime)
                {
                    bool found = _preferredCursor.MoveTo(GlobalIDs.MediaColumnGuid, _usePreferredAfterTime, SearchCriteria.RecedingAndSkippingDeleted);
                    if (found)
                        next = _preferredCursor.GetTimeSlice(GlobalIDs.MediaColumnGuid);
                    else
                        next = Platform.Primitives.DateTimeSlice.Invalid;

                    // Remove data after _usePreferredAfterTime entries (Ideally access should wait until correct time reached)
                    if (records[0].EndTimestamp >= _usePreferredAfterTime)
                    {
                        // No streaming support at this time: Cut off everything after _usePreferredAfterTime
                        IRecord prevRecord = records[0];
                        IRecord resultRecord = _mediaDbFactory.CreateRecord(records[0].GetSubRecords()
                            .Where(sr => sr.BeginTimestamp <= _usePreferredAfterTime)
                            .Select(sr => _mediaDbFactory.CreateSubRecord(sr.BeginTimestamp, sr.EndTimestamp, sr.GetUnmanagedData())).ToList());
                        records[0] = resultRecord;
                        prevRecord.Dispose();
                    }
                    // Shrinks the recording-sequence record to one millisecond from its begin
                    // time, so it no longer reaches past the switch time.
                    if (records.Length == 2 && records[1].EndTimestamp >= _usePreferredAfterTime)
                    {
                        // No streaming support at this time: Cut off everything after _usePreferredAfterTime
                        records[1].SetContent(records[1].BeginTimestamp, records[1].BeginTimestamp + TimeSpan.FromMilliseconds(1));
                    }
                }
                else
                {
                    // The next fallback slice starts before the switch time but ends after it, so
                    // its end is cut back the same way GetTimeSlice cuts slices.
                    if (next.m_EndTimeStamp > _usePreferredAfterTime)
                    {
                        // next timeslice starts before the switch time but ends after it
                        DateTime currentCursorTime = _fallbackCursor.GetCursorTime();
                        bool found = _fallbackCursor.MoveTo(GlobalIDs.MediaColumnGuid, next.m_BeginTimeStamp, SearchCriteria.RecedingEqualAndSkippingDeleted);
                        if (found)
                        {
                            IRecord record = _fallbackCursor.GetRecord(GlobalIDs.MediaColumnGuid);
                            next = new Platform.Primitives.DateTimeSlice(record.BeginTimestamp,
                                        record.GetSubRecords().Last(sr => sr.BeginTimestamp <= _usePreferredAfterTime).BeginTimestamp);
                            record.Dispose();
                            _fallbackCursor.MoveTo(GlobalIDs.MediaColumnGuid, currentCursorTime, SearchCriteria.RecedingEqualAndSkippingDeleted);
                        }
                        else
                        {
                            throw new DatabaseException("Unable to move to given next-time");
                        }
                    }
                }
            }
            return records;
        }

        private void Dispose(bool disposing)
        {
            // Disposes both wrapped cursors only on the first call; later calls do nothing.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _preferredCursor.Dispose();
                    _fallbackCursor.Dispose();
                }

                _preferredCursor = null;
                _fallbackCursor = null;
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
