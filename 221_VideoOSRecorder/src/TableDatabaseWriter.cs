/*
 * Writes frame groups for one device and track into a newly created table. Initialize records the
 * device, track, table tag and storage settings and checks storage. The first WriteGop then
 * creates a uniquely named table, stores the track id in its metadata and opens a committing write
 * cursor, attempting this only once per writer. Each group becomes one media record of per-frame
 * sub records plus motion-sequence records for its first and last frame, and these record objects
 * are reused across calls. BreakSequence closes the running sequence, the table can then be
 * archived or deleted, and Close disposes the pooled records and the cursor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    internal sealed class TableDatabaseWriter
    {
        /// <summary>
        /// Metadata key under which the track id is stored on each table this writer creates.
        /// </summary>
        public const string MetaDataNameTrackId = "TableDatabaseWriter_TrackId";
        Guid _deviceId;
        Guid _trackId;
        WriteTableCursorCommitting _writeCursor;
        /// <summary>
        /// Set after the first table-creation attempt, successful or not, so later WriteGop calls
        /// do not retry a failed creation.
        /// </summary>
        bool _cursorInitializationAttempted;
        /// <summary>
        /// Together with _writeEndTime, spans what was written since the last BreakSequence;
        /// MinValue means nothing has been written in the current sequence.
        /// </summary>
        DateTime _writeStartTime;
        DateTime _writeEndTime;
        DeviceStorageConfigurationInfo _deviceStorageInfo;
        /// <summary>
        /// Media record reused for every group; only its content is replaced on each call.
        /// </summary>
        ITableWriteCursor.RecordInfo _mediaRecord;
        /// <summary>
        /// Pool of motion-sequence records ready for reuse. _usedMotionSeqRecords holds the ones
        /// taken for the current group until AddData returns.
        /// </summary>
        Queue<ITableWriteCursor.RecordInfo> _motionSeqRecords = new Queue<ITableWriteCursor.RecordInfo>();
        Queue<ITableWriteCursor.RecordInfo> _usedMotionSeqRecords = new Queue<ITableWriteCursor.RecordInfo>();
        /// <summary>
        /// Parallel lists: the column at each index receives the record at the same index in one
        /// AddData call.
        /// </summary>
        List<Guid> _columnList = new List<Guid>(4);
        List<ITableWriteCursor.RecordInfo> _recordList = new List<ITableWriteCursor.RecordInfo>(4);
        List<SubRecord> _subRecords = new List<SubRecord>(32);

        IMediaDbFactory _mediaDbFactory;
        IRecorderEnvironment _recorderEnvironment;

        IDeviceLog _deviceLogger;

        /// <summary>
        /// Tag used in the table name and in the table configuration; Initialize overwrites it.
        /// </summary>
        private string _tableTag = "EDGE";

        public string TableName { get; private set; }

        /// <summary>
        /// Starts true and reflects only the latest WriteGop. It is also false when no table could
        /// be created.
        /// </summary>
        public bool LastDataWrittenOk { get; private set; } = true;

        /// <summary>
        /// Stays true once any AddData call has succeeded.
        /// </summary>
        public bool AnyDataWritten { get; private set; }

        #region Construction
        public TableDatabaseWriter(
            IRecorderEnvironment recorderEnvironment,
            IDeviceLog deviceLogger)
        {
            _mediaDbFactory = MediaDbFactory.Instance;

            _recorderEnvironment = recorderEnvironment;

            _deviceLogger = deviceLogger;
        }

        #region IMediaDatabaseInstance specifics
        public IMediaDb MediaDb
        {
            get
            {
                return _recorderEnvironment.MediaDb;
            }
        }

        public IStorageAvailability StorageAvailability
        {
            get
            {
                return _recorderEnvironment.MediaDbManager;
            }
        }

        public IConfigurationLookupProvider ConfigProvider
        {
            get
            {
                return _recorderEnvironment.ConfigurationLookupProvider;
            }
        }

        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Uses the EDGE tag.
        /// </summary>
        public bool Initialize(Guid deviceId, Guid trackId, DeviceStorageConfigurationInfo deviceStorageInfo)
        {
            return Initialize(deviceId, trackId, "EDGE", deviceStorageInfo);
        }

        /// <summary>
        /// As Initialize, with the tag that names the tables written and their data group (EDGE for
        /// edge storage retrieval, SMTP for the images of camera mails).
        /// </summary>
        public bool Initialize(Guid deviceId, Guid trackId, string tableTag, DeviceStorageConfigurationInfo deviceStorageInfo)
        {
            _tableTag = tableTag;
            _deviceId = deviceId;
            _trackId = trackId;
            // Resetting the times starts a fresh sequence. The created table, the write cursor and
            // the one-time creation flag are not reset here.
            _writeStartTime = DateTime.MinValue;
            _writeEndTime = DateTime.MinValue;
            _deviceStorageInfo = deviceStorageInfo;

            // Only reports whether storage for the device is online; nothing is created here.
            if (StorageAvailability.IsStorageOnlineForDevice(deviceId))
                return true;
            _deviceLogger.LogError("TableDatabaseWriter.Initialize: Storage is offline");

            return false;
        }

        /// <summary>
        /// Create table with a unique name, configure it for storage of the current track id and open a write cursor on it.
        /// </summary>
        /// <returns>True if a write cursor is available</returns>
        private bool InitializeTableAndCursor()
        {
            if (_writeCursor != null)
                return true;

            // A previous attempt failed or found storage offline; returning false stops WriteGop
            // from trying again.
            if (_cursorInitializationAttempted)
                return false;

            try
            {
                if (StorageAvailability.IsStorageOnlineForDevice(_deviceId))
                {
                    using (RawDbChannel rdbc = MediaDb.CreateChannel())
                    {
                        var edgeTableValidatorFormat = "{0}_{1}_{2:yyyy-MM-dd_HH-mm-ss}";
                        // The base name joins the track id, the tag and the local time to the
                        // second, formatted in invariant culture. GetUniqueTableNameForTrack
                        // derives from it the final name that all later calls use.
                        string newTableName = string.Format(CultureInfo.InvariantCulture, edgeTableValidatorFormat, _trackId, _tableTag, DateTime.Now);
                        TableName = MediaDb.GetUniqueTableNameForTrack(newTableName, rdbc);
                        // TableName is assigned before this call, so it is non-null after any
                        // attempt that got this far.
                        MediaDb.CreateAndConfigureTableFull(TableName, _tableTag, true, _deviceStorageInfo, rdbc);
                        MediaDb.WriteTableMetadataValue(TableName, MetaDataNameTrackId, _trackId.ToString(), rdbc);
                    }

                    // The cursor is opened after the channel has been disposed.
                    _writeCursor = MediaDb.GetWriteTableCursorCommitting(_deviceId, TableName, StorageAvailability, _deviceLogger);

                    return true;
                }
                else
                    _deviceLogger.LogError("InitializeTableAndCursor: Storage is offline");

            }
            catch (DatabaseException dbex)
            {
                _deviceLogger.LogException(dbex, "InitializeTableAndCursor");
                return false;
            }
            finally
            {
                // Runs on every exit path, including success and non-database exceptions; after
                // success, later calls return early through the _writeCursor check.
                _cursorInitializationAttempted = true;
            }

            // Reached when storage was offline.
            return false;            
        }

        /// <summary>
        /// Writes the frames of the given group as sub records of a single media record,
        /// with motion sequence records for the first and last frame.
        /// </summary>
        /// <param name="gop"></param>
        public void WriteGop(IFrameGroup gop)
        {
            if (!InitializeTableAndCursor())
            {
                LastDataWrittenOk = false;
                return; //Cannot write - no table and cursor was created succesfully
            }

            try
            {

                //Write the GOP in a single data write, with main frames as as sub records
                //and motion seq records representing the first and last frame
                for (int i = 0; i < gop.FrameCount; i++)
                {
                    var frame = gop.GetFrame(i);
                    _subRecords.Add(_mediaDbFactory.CreateSubRecord(frame.Timestamp, frame.Timestamp, frame.FrameBuffer));

                    if (i == 0 || i == gop.FrameCount - 1)
                    {
                        ITableWriteCursor.RecordInfo rec;
                        // Takes a pooled record if one is available and otherwise creates one;
                        // either way the record gets the frame time as both its start and end.
                        if (_motionSeqRecords.Count == 0)
                        {
                            rec = new ITableWriteCursor.RecordInfo(_mediaDbFactory.CreateRecord(frame.Timestamp, frame.Timestamp), false);
                        }
                        else
                        {
                            rec = _motionSeqRecords.Dequeue();
                            rec.record.SetContent(frame.Timestamp, frame.Timestamp);
                            rec.inSequence = false; //Start a new sequence
                        }
                        // Kept out of the pool so the same record is not dequeued twice within one
                        // group.
                        _usedMotionSeqRecords.Enqueue(rec);
                        _columnList.Add(VideoOS.Common.Integration.Drivers.GlobalIDs.MotionSequenceGuid);
                        _recordList.Add(rec);
                    }

                }
                // The media record is created on the first group; later groups only replace its
                // sub-record content.
                if (_mediaRecord == null)
                {
                    _mediaRecord = new ITableWriteCursor.RecordInfo(_mediaDbFactory.CreateRecord(_subRecords), false);
                }
                else
                {
                    _mediaRecord.record.SetContent(_subRecords);
                }
                _columnList.Add(VideoOS.Common.Integration.Drivers.GlobalIDs.MediaColumnGuid);
                _recordList.Add(_mediaRecord);

                // Only the first group after Initialize or BreakSequence sets the start; every
                // group moves the end.
                if (_writeStartTime == DateTime.MinValue)
                {
                    _writeStartTime = gop.BeginTimestamp;
                }
                _writeEndTime = gop.EndTimestamp;

                LastDataWrittenOk = _writeCursor.AddData(_columnList, _recordList);
                AnyDataWritten |= LastDataWrittenOk;
                // Used motion records return to the pool only after AddData has returned.
                while (_usedMotionSeqRecords.Count > 0)
                {
                    _motionSeqRecords.Enqueue(_usedMotionSeqRecords.Dequeue());
                }
            }
            finally
            {
                // Cleared on every exit so the next group starts with empty lists.
                _columnList.Clear();
                _recordList.Clear();
                _subRecords.Clear();
            }
        }

        /// <summary>
        /// Does nothing when nothing was written since the last break. If start equals end, as for
        /// a single group whose begin and end timestamps are both T, the break is placed at T plus
        /// 1 ms so that it lies after the start.
        /// </summary>
        public void BreakSequence()
        {
            try
            {
                if (_writeEndTime != DateTime.MinValue)
                {
                    if (_writeStartTime == _writeEndTime)
                        _writeEndTime = _writeEndTime.AddMilliseconds(1.0);

                    _writeCursor.BreakSequence(_writeEndTime);

                    // Reset only after a successful break. After a DatabaseException the span is
                    // kept, so a later call breaks it again.
                    _writeStartTime = DateTime.MinValue;
                    _writeEndTime = DateTime.MinValue;
                }
            }
            catch (DatabaseException dbex)
            {
                // The exception is logged and not rethrown.
                _deviceLogger.LogException(dbex, "TableDatabaseWriter.BreakSequence");
            }
        }

        /// <summary>
        /// Replace the current table with a new table which is an archived copy of the old table.
        /// The track id is passed along for the new table.
        /// </summary>
        /// <returns>True if the archive was made</returns>
        public bool MakeTableArchiveOfOtherTable()
        {
            // Stays false when storage is offline or a DatabaseException occurs; other exceptions
            // propagate.
            bool success = false;
            try
            {
                if (StorageAvailability.IsStorageOnlineForDevice(_deviceId))
                {
                    _recorderEnvironment.MediaDb.MakeTableArchiveOfOtherTable(TableName, _trackId.ToString());
                    success = true;
                }
                else
                    _deviceLogger.LogError("TableDatabaseWriter.MakeTableArchiveOfOtherTable): Storage is offline");
            }
            catch (DatabaseException dbex)
            {
                _deviceLogger.LogException(dbex, "TableDatabaseWriter.MakeTableArchiveOfOtherTable");
            }
            return success;
        }

        /// <summary>
        /// Deletes the table this writer created (as when nothing was written to it).
        /// </summary>
        public void DeleteTable()
        {
            // TableName stays null when no table creation got as far as naming the table.
            if (TableName != null)
                MediaDb.DeleteTableIncludingLockedData(TableName);
        }

        public void Close()
        {
            // Disposes the reusable media record and the pooled motion records, then closes the
            // write cursor. Each field is emptied, so a repeated Close does nothing more. The
            // table itself is left in place.
            _mediaRecord?.record.Dispose();
            _mediaRecord = null;

            while (_motionSeqRecords.Count > 0)
            {
                var rec = _motionSeqRecords.Dequeue();
                rec.record.Dispose();
            }

            _writeCursor?.Close();
            _writeCursor = null;
        }
        #endregion
    }
}
