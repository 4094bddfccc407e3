using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.Primitives;
using VideoOS.Database;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Class MediaDbMotionUtil.
    /// </summary>
    internal sealed class MediaDbMotionUtil : IMediaDbMotionUtil, IDisposable
    {
        /// <summary>
        /// Gets the current time.
        /// </summary>
        /// <value>The current time.</value>
        public DateTime CurrentTime { get; private set; }

        /// <summary>
        /// Gets the current data.
        /// </summary>
        /// <value>The current data.</value>
        public ReadOnlySharedBuffer CurrentData { get; private set; }
        /// <summary>
        /// Holds the sub-records of _currentRecord, which is the one record loaded at a time. This
        /// list is cleared together with that record in DisposeCurrentRecordAndSubRecords.
        /// </summary>
        private List<ISubRecord> _subRecords = new List<ISubRecord>();
        private IMediaDb _mediaDb; 
        private IStorageAvailability _storageAvailability;
        private Guid _deviceId;
        private Track _track;

        private ILogger _log;

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaDbMotionUtil"/> class.
        /// </summary>
        /// <param name="mediaDb">The media database.</param>
        /// <param name="storageAvailability">The storage availability.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="track">The track.</param>
        /// <param name="log">The log.</param>
        /// <exception cref="System.ArgumentNullException">
        /// mediaDb
        /// or
        /// storageAvailability
        /// or
        /// track
        /// or
        /// log
        /// </exception>
        public MediaDbMotionUtil(IMediaDb mediaDb, IStorageAvailability storageAvailability, Guid deviceId, Track track, ILogger log)
        {
            if (mediaDb == null)
            {
                throw new ArgumentNullException("mediaDb");
            }

            if (storageAvailability == null)
            {
                throw new ArgumentNullException("storageAvailability");
            }

            if (track == null)
            {
                throw new ArgumentNullException("track");
            }

            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            _mediaDb = mediaDb;
            _storageAvailability = storageAvailability;
            _deviceId = deviceId;
            _track = track;
            _log = log;
        }

        /// <summary>
        /// Converts to db search criteria.
        /// </summary>
        /// <param name="mediaSearchCriteria">The media search criteria.</param>
        /// <returns>VideoOS.Database.SearchCriteria.</returns>
        private static SearchCriteria ConvertToDbSearchCriteria(RequestMediaSearchCriteria mediaSearchCriteria)
        {
            // A criterion not listed below falls back to NearestMatch.
            var searchCriteria = SearchCriteria.NearestMatch;

            switch (mediaSearchCriteria)
            {
                case RequestMediaSearchCriteria.ExactMatch:
                    searchCriteria = SearchCriteria.ExactMatch;
                    break;

                case RequestMediaSearchCriteria.NearestEarlier:
                    searchCriteria = SearchCriteria.NearestEarlier;
                    break;

                case RequestMediaSearchCriteria.NearestMatch:
                    searchCriteria = SearchCriteria.NearestMatch;
                    break;

                case RequestMediaSearchCriteria.NearestLater:
                    searchCriteria = SearchCriteria.NearestLater;
                    break;

                case RequestMediaSearchCriteria.ExactOrNearestMatch:
                    searchCriteria = SearchCriteria.ExactOrNearestMatch;
                    break;
            }

            return searchCriteria;
        }

        /// <summary>
        /// Move the virtual cursor to the specified DateTime.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="mediaSearchCriteria"></param>
        /// <returns></returns>
        public bool DataMoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria)
        {
            var searchCriteria = ConvertToDbSearchCriteria(mediaSearchCriteria);

            // The sub-records already loaded are searched first. The database is only moved to
            // another record when the answer is not in them.
            if (SubRecordMoveTo(dt, searchCriteria))
            {
                // Found data
                return true;
            }

            // Hit the edge of the current read record
            // move it and try again
            if (RecordMoveTo(dt, searchCriteria))
            {
                // The search is repeated inside the newly loaded record. It can still fail if none
                // of that record's sub-records meets the criterion.
                return SubRecordMoveTo(dt, searchCriteria);
            }

            // No data found
            return false;
        }

        /// <summary>
        /// Gets the table read cursor.
        /// </summary>
        /// <returns>IReadTableCursor.</returns>
        private IReadTableCursor GetTableReadCursor()
        {
            // The cursor is created lazily on first use and reused after that. Dispose releases
            // it.
            if (_readCursorTable == null)
            {
                Guid[] trackIds = new[] { _track.Id };
                _readCursorTable = _mediaDb.GetReadTableCursor(trackIds);
            }
            return _readCursorTable;
        }

        /// <summary>
        /// Oks to use cursor.
        /// </summary>
        /// <returns><c>true</c> if [is ok to use cursor] [the specified storage availability]; otherwise, <c>false</c>.</returns>
        private bool OkToUseCursor()
        {
            // Once a cursor exists, it is used even if storage has since been reported offline.
            return _readCursorTable != null ||  _storageAvailability.IsStorageOnlineForDevice(_deviceId);
        }

        /// <summary>
        /// Records the move to.
        /// </summary>
        /// <param name="dt">The date time.</param>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <returns><c>true</c> if [record move to] [the specified dt]; otherwise, <c>false</c>.</returns>
        private bool RecordMoveTo(DateTime dt, SearchCriteria searchCriteria)
        {
            try
            {
                if (!OkToUseCursor())
                {
                    return false;
                }

                var rtc = GetTableReadCursor();
                if (rtc.MoveTo(GlobalIDs.MotionLevelGuid, dt, searchCriteria))
                {
                    var readOk = true;
                    var lastReadIsOk = false;

                    // Records with no motion sub-records are skipped. The loop keeps moving in one
                    // direction until a record with data is read or the cursor cannot move
                    // further.
                    while (readOk && !lastReadIsOk)
                    {
                        lastReadIsOk = ReadDb(rtc);

                        // RecordMoveTo only used when a move to a different record is needed to find the requested time.
                        // Move the cursor one more time in the proper direction to find the record we already have.
                        if (!lastReadIsOk)
                        {
                            // Only ExactOrNearestMatch and NearestLater walk forward. Every other
                            // criterion walks backwards.
                            if (searchCriteria == SearchCriteria.ExactOrNearestMatch || searchCriteria == SearchCriteria.NearestLater)
                            {
                                readOk = rtc.MoveNext(VideoOS.Common.Integration.Drivers.GlobalIDs.MotionLevelGuid);
                            }
                            else
                            {
                                readOk = rtc.MovePrevious(VideoOS.Common.Integration.Drivers.GlobalIDs.MotionLevelGuid);
                            }
                        }
                    }

                    // on successfull read found data
                    return lastReadIsOk;
                }
            }
            catch (MediaStorageReaderException ex)
            {
                _log.LogError("RecordMoveTo, ex: {Exception}", ex);
            }
            catch (DatabaseException ex)
            {
                _log.LogError("RecordMoveTo, ex: {Exception}", ex);
            }

            return false;
        }

        /// <summary>
        /// Reads the database.
        /// </summary>
        /// <param name="rtc">The read table cursor.</param>
        /// <returns><c>true</c> if [read database] [the specified RTC]; otherwise, <c>false</c>.</returns>
        private bool ReadDb(IReadTableCursor rtc)
        {
            try
            {
                var record = rtc.GetRecord(VideoOS.Common.Integration.Drivers.GlobalIDs.MotionLevelGuid);
                var subRecords = record?.GetSubRecords();
                if (subRecords != null && subRecords.Length > 0)
                {
                    // The earlier record and its data are released only once a replacement with
                    // data has been found. A failed read therefore keeps the old record.
                    DisposeCurrentRecordAndSubRecords();

                    _currentRecord = record;
                    _subRecords.AddRange(subRecords);

                    return true;
                }
            }
            catch (DatabaseException ex)
            {
                _log.LogError("ReadDb, ex: {Exception}", ex);
            }

            return false;
        }

        private IReadTableCursor _readCursorTable = null;
        private IRecord _currentRecord = null;

        /// <summary>
        /// Times within current recording sequence.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns><c>true</c> if [is time within current recording sequence] [the specified time]; otherwise, <c>false</c>.</returns>
        public bool TimeWithinCurrentRecordingSequence(DateTime time)
        {
            // This throws until DataMoveTo has reached RecordMoveTo, which creates the cursor.
            if (_readCursorTable == null)
            {
                throw new InvalidOperationException("Cursor must be moved first (thus created)");
            }
            try
            {
                var sequenceSlice = _readCursorTable.GetTimeSlice(GlobalIDs.RecordingSequenceGuid);
                if (sequenceSlice.IsValid)
                {
                    // Both ends are inclusive.
                    return sequenceSlice.m_BeginTimeStamp <= time && time <= sequenceSlice.m_EndTimeStamp;
                }
            }
            catch (DatabaseException ex)
            {
                _log.LogError("TimeWithinCurrentRecordingSequence, ex: {Exception}", ex);
            }

            return false;
        }

        /// <summary>
        /// Sub records an record move to.
        /// </summary>
        /// <param name="dt">The date time.</param>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <returns><c>true</c> if [sub record move to] [the specified dt]; otherwise, <c>false</c>.</returns>
        private bool SubRecordMoveTo(DateTime dt, SearchCriteria searchCriteria)
        {
            ISubRecord subRecordExact = null;
            switch (searchCriteria)
            {
                case SearchCriteria.NearestLater:
                    // These searches take _subRecords in ascending BeginTimestamp order. First*
                    // looks for the earliest match after dt, and Last* looks for the latest match
                    // before dt.
                    subRecordExact = _subRecords.FirstOrDefault(r => dt < r.BeginTimestamp);
                    break;
                case SearchCriteria.ExactOrNearestMatch:
                    subRecordExact = _subRecords.FirstOrDefault(r => dt <= r.BeginTimestamp);
                    break;
                case SearchCriteria.NearestEarlier:
                    subRecordExact = _subRecords.LastOrDefault(r => r.BeginTimestamp < dt);
                    break;
                case SearchCriteria.NearestMatch:
                    subRecordExact = _subRecords.LastOrDefault(r => r.BeginTimestamp <= dt);
                    break;
                case SearchCriteria.ExactMatch:
                    // Exact matching chooses the closer of the neighbours before and after dt. A
                    // tie goes to the earlier one. Example: with dt=10, earlier=7 and later=13,
                    // both distances are 3, so 7 is kept.
                    subRecordExact = _subRecords.LastOrDefault(r => r.BeginTimestamp < dt);
                    // Nearest earlier and later for equal distance
                    var subRecordExact2 = _subRecords.FirstOrDefault(r => dt <= r.BeginTimestamp);
                    if (subRecordExact != null)
                    {
                        if (subRecordExact2 != null && (subRecordExact2.BeginTimestamp - dt) < (dt - subRecordExact.BeginTimestamp))
                        {
                            subRecordExact = subRecordExact2;
                        }
                    }
                    else
                    {
                        subRecordExact = subRecordExact2;
                    }
                    break;
            }

            if (subRecordExact != null)
            {
                SetCurrentValues(subRecordExact);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the current values.
        /// </summary>
        /// <param name="subRecord">The sub record.</param>
        private void SetCurrentValues(ISubRecord subRecord)
        {
            // The earlier data is released before it is replaced, because each sub-record fetch
            // returns its own buffer.
            CurrentData?.Dispose();
            CurrentData = subRecord.GetUnmanagedData();
            CurrentTime = subRecord.BeginTimestamp;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._readCursorTable != null)
                {
                    this._readCursorTable.Dispose();
                    this._readCursorTable = null;
                }

                this.DisposeCurrentRecordAndSubRecords();
            }
        }

        private void DisposeCurrentRecordAndSubRecords()
        {
            CurrentData?.Dispose();
            CurrentData = null;

            _subRecords.Clear();

            // CurrentData and the sub-records belong to this record, so they are released first.
            _currentRecord?.Dispose();
            _currentRecord = null;
        }
    }
}
