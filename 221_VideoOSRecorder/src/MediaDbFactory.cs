/*
 * Feeds the frame groups of one device track into a media database table through a buffering write
 * cursor, and decides for each group whether and what to write. PutFrameGroup moves a recording
 * state machine (start pending, in progress, stop pending, stopped) that manual and rule-driven
 * start and stop calls set up, then hands accepted groups to WriteGop. WriteGop builds media,
 * motion sequence and motion level records and updates statistics and counters. All of this shares
 * _tableInfo under _tableInfoSync: Configure creates it and must run before Start or any frame,
 * and Stop discards it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using VideoOS.Vms.Utilities.Diagnostics;
using VideoOS.Database;
using VideoOS.Platform.Database.Types;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Diagnostics;
using VideoOS.Recorder.ObjectModel;
using VideoOS.IO.Drivers;


namespace VideoOS.Recorder
{
    /// <summary>
    /// Media Db Consumer for frame group settings
    /// </summary>
    internal class MediaDbGopConsumer : IMediaDbGopConsumer, IMediaDbConsumer
    {
        /// <summary>
        /// Totals shared by every consumer instance, created in the constructor and advanced once
        /// per successfully written group in UpdatePerformanceCounters.
        /// </summary>
        private VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper couterFpsTotal = null;
        private VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper counterKbpsTotal = null;
        private VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper counterAvgWriteTimeTotal = null;
        /// <summary>
        /// Gets one increment per successful write, while counterAvgWriteTimeTotal receives the
        /// elapsed value, so the pair divides total elapsed by write count.
        /// </summary>
        private VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper counterAvgWriteTimeTotalBase = null;
        private VideoOS.Database.IMediaDbFactory _mediaDbFactory = null;
        private IMediaDb _mediaDb = null;
        private IStorageAvailability _storageAvailability = null;
        /// <summary>
        /// Newest frame timestamp seen so far, across all groups. It only moves forward, and it is
        /// the reference for logging frames that arrive out of order.
        /// </summary>
        private DateTime _lastFrameTime = DateTime.MinValue;
        /// <summary>
        /// Read once from recorder configuration. It scales the table Fps into the gap multiplier
        /// that PutFrameGroup uses to detect a jump in time.
        /// </summary>
        private double _framerateConstant = 0;
        /// <summary>
        /// Null until the first Configure call and set back to null by Stop. Every read and write
        /// happens while holding _tableInfoSync.
        /// </summary>
        private TableInfo _tableInfo = null;
        private object _tableInfoSync = null;
        private IRecorderEnvironment _recorderEnvironment = null;
        private VideoOS.Common.Media.ISimpleJpegAnalysis _simpleJpegAnalysis = null;
        private VideoOS.Recorder.ObjectModel.Device _device = null;
        private Track _track = null;
        /// <summary>
        /// Taken from the device at construction. When false, the recorded frame counts are not fed
        /// into RecordingStatistics.
        /// </summary>
        private bool _stableMediaFeedExpected = false;
        /// <summary>
        /// Set by Start and cleared by Stop. The recording, framerate and record-all setters return
        /// early while it is false.
        /// </summary>
        private bool _isStarted;
        /// <summary>
        /// The failure state last reported through WriteGopStateChanged, so the event fires on
        /// transitions rather than on every group.
        /// </summary>
        private bool _lastWriteGopFailure;

        // Added volatile modifier - backgrund thread with high concurrency
        private volatile DeviceStorageConfigurationInfo _deviceStorageInfo = null;

        /// <summary>
        /// Pool of motion sequence records kept for reuse between groups, so one is not allocated
        /// for every sequence change.
        /// </summary>
        private Queue<ITableWriteCursor.RecordInfo> _motionSeqRecords = new Queue<ITableWriteCursor.RecordInfo>();
        /// <summary>
        /// Records taken from the pool during the current WriteGop. They go back to
        /// _motionSeqRecords only after AddData has returned.
        /// </summary>
        private Queue<ITableWriteCursor.RecordInfo> _usedMotionSeqRecords = new Queue<ITableWriteCursor.RecordInfo>();

        /// <summary>
        /// Parallel scratch lists: the column at each index names the column of the record at the
        /// same index. They are refilled by each WriteGop and emptied in its finally block.
        /// </summary>
        private List<Guid> _columnList = new List<Guid>(4);
        private List<ITableWriteCursor.RecordInfo> _recordList = new List<ITableWriteCursor.RecordInfo>(4);
        /// <summary>
        /// One media sub-record per recorded frame; the motion level list gets one sub-record per
        /// motion level metadata item.
        /// </summary>
        private List<SubRecord> _subRecords = new List<SubRecord>(32);
        private List<SubRecord> _motionLevelSubRecords = new List<SubRecord>(1);
        /// <summary>
        /// Cached records that are refilled through SetContent on each write instead of being
        /// recreated; Stop disposes them.
        /// </summary>
        private ITableWriteCursor.RecordInfo _mediaRecord;
        private ITableWriteCursor.RecordInfo _motionLevelRecord;

        /// <summary>
        /// "Primary" for the master track, otherwise "Secondary". It is passed into the performance
        /// counter instance names.
        /// </summary>
        private string _trackName = null;

        /// <summary>
        /// Updated for each group, including groups that are dropped or that fail to write, which
        /// record zero values.
        /// </summary>
        public PipelineRecordingStatistics RecordingStatistics { get; } = new PipelineRecordingStatistics();

        /// <summary>
        /// Event indicating whether recordings is started or stopped recordings any cause
        /// </summary>
        public event EventHandler<RecordingStateChangedEventArgs> RecordingStateChanged;

        /// <summary>
        /// Event indicating whether manual recordings is started or stopped by the user
        /// </summary>
        public event EventHandler<RecordingStateChangedEventArgs> ManualRecordingStateChanged;

        /// <summary>
        /// Raised when the write failure state flips, when Configure turns writing off after a
        /// failure, and from Stop if a failure was last reported.
        /// </summary>
        public event EventHandler<WriteGopStateChangedEventArgs> WriteGopStateChanged;

        /// <summary>
        /// Container Ctor
        /// </summary>
        /// <param name="device"></param>
        /// <param name="track"></param>
        /// <param name="recorderEnvironment"></param>
        public MediaDbGopConsumer(VideoOS.Recorder.ObjectModel.Device device, Track track, IRecorderEnvironment recorderEnvironment)
        {
            // Each dependency is checked before use so a missing one fails at construction rather
            // than on the first frame.
            _recorderEnvironment = recorderEnvironment ?? throw new ArgumentNullException("recorderEnvironment");
            _device = device ?? throw new ArgumentNullException("device");
            _track = track ?? throw new ArgumentNullException("track");
            string trackName = track.Kind == TrackType.Master ? "Primary" : "Secondary";
            _trackName = trackName;
            // The cast throws if the device's InternalDevice does not implement
            // IMediaStreamDevice.
            _stableMediaFeedExpected = ((IMediaStreamDevice)device.InternalDevice).StableMediaFeedExpected;
            _framerateConstant = recorderEnvironment.RecorderConfig.FrameMediaDbConsumer.FramerateConstant;

            // The database, storage availability and factories are captured once here; the write
            // cursor itself is opened later by Configure.
            _mediaDb = _recorderEnvironment.MediaDb;
            _storageAvailability = _recorderEnvironment.MediaDbManager;
            _mediaDbFactory = VideoOS.Database.MediaDbFactory.Instance;
            _simpleJpegAnalysis = VideoOS.Common.Media.MediaProcessingFactory.Instance.CreateSimpleJpegAnalysis();
            // The single lock guarding _tableInfo and the recording flags; every public entry
            // point that touches table state takes it.
            _tableInfoSync = new object();
            _isStarted = false;

            // Create a Total Performance Counter
            this.couterFpsTotal = VideoOS.Vms.Utilities.Diagnostics.RecorderDatabasePerformance.CreateFpsCounterTotal();
            // Each total counter is created per consumer instance; UpdatePerformanceCounters
            // increments them alongside the per-table instance counters.
            this.counterKbpsTotal = VideoOS.Vms.Utilities.Diagnostics.RecorderDatabasePerformance.CreateBytesPerSecondCounterTotal();
            this.counterAvgWriteTimeTotal = VideoOS.Vms.Utilities.Diagnostics.RecorderDatabasePerformance.CreateAverageGopWriteTimeCounterTotal();
            this.counterAvgWriteTimeTotalBase = VideoOS.Vms.Utilities.Diagnostics.RecorderDatabasePerformance.CreateAverageGopWriteTimeBaseTotal();
        }

        /// <summary>
        /// Exposes the track given to the constructor; the consumer never replaces it.
        /// </summary>
        public Track Track
        {
            get
            {
                return _track;
            }
        }

        /// <summary>
        /// Add FrameGroup to MediaDb.
        /// </summary>
        /// <param name="frameGroup"></param>
        void IMediaDbGopConsumer.PutFrameGroup(IFrameGroup frameGroup, double expectedRecordingFps, double keyframeInterval)
        {
            // Null is rejected before the lock is taken. Inside the lock, _tableInfo must exist,
            // so Configure has run and Stop has not.
            if (frameGroup == null)
            {
                throw new ArgumentNullException("frameGroup");
            }

            lock (_tableInfoSync)
            {
                // With writing disabled the group is dropped and the statistics get a zero sample,
                // so they do not keep showing the last rates.
                if (!_tableInfo.IsWriteEnabledResolved)
                {
                    RecordingStatistics.Update(0, 0);
                    return;
                }

                // First group after a start request: the cursor commits buffered records from
                // RecordingSequenceStart, which brings in the prebuffer, and recording becomes in
                // progress with that point as LastCommit.
                if (_tableInfo.RecordingState == RecordingState.RecordingStartPending)
                {
                    _tableInfo.WriteCursor.CommitRecords(_tableInfo.RecordingSequenceStart);
                    _tableInfo.ChangeState(RecordingState.RecordingInProgress, _tableInfo.RecordingSequenceStart);
                    _tableInfo.LastCommit = _tableInfo.RecordingSequenceStart;
                }
                else if (_tableInfo.RecordingState == RecordingState.RecordingInProgress)
                {
                    // Commits again only when the start point has moved earlier than the last
                    // commit. A repeated start therefore pulls in more buffered records, and an
                    // unchanged start commits nothing.
                    if (_tableInfo.RecordingSequenceStart < _tableInfo.LastCommit)
                    {
                        _tableInfo.WriteCursor.CommitRecords(_tableInfo.RecordingSequenceStart);
                        _tableInfo.LastCommit = _tableInfo.RecordingSequenceStart;
                    }
                }
                else if (_tableInfo.RecordingState == RecordingState.RecordingStopPending)
                {
                    // The stop time already lies before this group, so recording stops here and
                    // the cursor goes back to buffering. Otherwise, a group beginning at or before
                    // the start point still commits from that start.
                    if (_tableInfo.RecordingSequenceStop < frameGroup.BeginTimestamp)
                    {
                        _tableInfo.ChangeState(RecordingState.RecordingStopped, new DateTime());
                        _tableInfo.WriteCursor.BeginBufferingRecords();
                    }
                    else if (frameGroup.BeginTimestamp <= _tableInfo.RecordingSequenceStart)
                    {
                        _tableInfo.WriteCursor.CommitRecords(_tableInfo.RecordingSequenceStart);
                        _tableInfo.LastCommit = _tableInfo.RecordingSequenceStart;
                    }
                }

                // Groups with several frames are written every time, subject to IsRecording. The
                // last frame's sequence number and timestamp become the reference for later
                // single-frame groups.
                if (frameGroup.FrameCount > 1)
                {
                    var lastFrame = frameGroup.GetFrame(frameGroup.FrameCount - 1);
                    _tableInfo.CurrentSequenceNumber = lastFrame.SequenceNumber;
                    _tableInfo.PreviousTimestamp = lastFrame.Timestamp;
                    WriteGop(_tableInfo, frameGroup, expectedRecordingFps, keyframeInterval);
                    
                }
                else
                {
                    //check if it is a sequence error
                    bool lastSequenceError = false;
                    // A stored sequence number of zero counts as no previous frame, so no sequence
                    // check is made.
                    if (_tableInfo.CurrentSequenceNumber != 0)
                    {
                        lastSequenceError = CheckForSequenceError(_tableInfo.CurrentSequenceNumber, frameGroup.GetFrame(0).SequenceNumber);
                    }

                    _tableInfo.CurrentSequenceNumber = frameGroup.GetFrame(frameGroup.FrameCount - 1).SequenceNumber;

                    // Single-frame groups are written only once at least DeltaTime has passed
                    // since PreviousTimestamp. For example, with DeltaTime 200 ms and frames every
                    // 40 ms, the frames at 40 to 160 ms are skipped and the one at 200 ms is
                    // written.
                    TimeSpan timeBetweenIframes = frameGroup.BeginTimestamp - _tableInfo.PreviousTimestamp;
                    if (timeBetweenIframes >= _tableInfo.DeltaTime)
                    {
                        //This length of the clip depends on the fps of the clip if the fps of the clip compare to the fps of the metadata is close then
                        //ignore the timestamp, if not we are in a situation where delta of the previous i frame and the current is greater than clip length
                        //tells us there was a jump in time of the clip anyway we need to calculate the new previous timestamps.
                        //The condition for jump in time is (RealFPs cross limit of(atleast half of the expected  value) compare to the defined fps)

                        // added a check on a sequence error also, if there is a sequence error then we have to take care with the timestamps
                        long fpsLimit = (long)(_tableInfo.Fps * _framerateConstant);

                        // A sequence error or a gap of at least DeltaTime times fpsLimit resets
                        // the timing to this frame. For example, Fps 5 and constant 2 give
                        // fpsLimit 10, so with DeltaTime 200 ms a 2 s gap counts as a jump. The
                        // cast truncates, and a zero product makes every qualifying gap a jump.
                        if (lastSequenceError || (timeBetweenIframes.Ticks >= _tableInfo.DeltaTime.Ticks * fpsLimit))
                        {
                            _tableInfo.PreviousTimestamp = frameGroup.BeginTimestamp;
                        }
                        //Adding previous timestamp with the new delta time , so that the motion which comes after a jump in time
                        //gets suspended for some time 
                        else
                        {
                            // Advancing by exactly DeltaTime keeps writes on a steady grid. For
                            // example, with previous 0 ms and a frame at 230 ms, previous becomes
                            // 200 ms, so a frame at 410 ms qualifies again.
                            _tableInfo.PreviousTimestamp = _tableInfo.PreviousTimestamp.Add(_tableInfo.DeltaTime);
                        }
                        WriteGop(_tableInfo, frameGroup, expectedRecordingFps, keyframeInterval);
                    }
                    
                }

                // Checked after the write so the group that contains the stop point is still
                // recorded. Later groups then go only to the buffer.
                if (_tableInfo.RecordingState == RecordingState.RecordingStopPending && _tableInfo.RecordingSequenceStop <= frameGroup.EndTimestamp)
                {
                    _tableInfo.ChangeState(RecordingState.RecordingStopped, new DateTime());
                    _tableInfo.WriteCursor.BeginBufferingRecords();
                }
            }
        }

        /// <summary>
        /// Tell the consumer we have a break in the frame sequence, not due to an error.
        /// </summary>
        /// <param name="newCommitTime"></param>
        void IMediaDbGopConsumer.BreakSequence(DateTime newCommitTime)
        {
            // Does nothing when writing is off, when there is no cursor, or when the cursor is not
            // committing. Otherwise the cursor and the table state both take the new commit time.
            lock (_tableInfoSync)
            {
                if (!_tableInfo.IsWriteEnabledResolved)
                {
                    return;
                }

                if (_tableInfo.WriteCursor == null)
                {
                    return;
                }

                if (!_tableInfo.WriteCursor.IsCommitting)
                {
                    return;
                }

                _tableInfo.WriteCursor.BreakSequence(newCommitTime);
                _tableInfo.BreakSequence(newCommitTime);
            }
        }

        /// <summary>
        ///  clears the buffer(s) to prevent a wrong prebuffer time
        /// </summary>
        void IMediaDbGopConsumer.ClearPrebuffer()
        {
            // Tolerates a missing cursor, but _tableInfo itself must still exist.
            lock (_tableInfoSync)
            {
                WriteTableCursorWithBuffering wc = _tableInfo.WriteCursor;
                if (wc == null)
                {
                    return;
                }

                wc.ClearPrebuffer();
            }
        }

        /// <summary>
        /// Write frame group data and frame meta data to MediaDb as a Packet Media and a
        /// Packet Motion Level.
        /// If motion exists the measured level is packet to the Packet Motion Level,
        /// else if prebuffer is on a zero motion (but with timestamps) of measured level is written,
        /// else just leave it out the Packet Motion Level container.
        /// </summary>
        /// <param name="tableInfo"></param>
        /// <param name="gop"></param>
        private void WriteGop(TableInfo tableInfo, IFrameGroup gop, double expectedRecordingFps, double keyFramesInterval)
        {
            // Any exception other than OutOfMemoryException is logged and reported as a write
            // failure instead of being thrown, so the caller keeps delivering groups.
            try
            {
                // Groups outside the recording window are counted as zero in the statistics and
                // nothing else is touched.
                if (!IsRecording(tableInfo, gop))
                {
                    RecordingStatistics.Update(0, 0);
                    return;
                }

                // Start of the timing that UpdatePerformanceCounters turns into the write-time
                // counters.
                long startTimeTicks = VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterCategoryBase.QueryPerformanceCounter();

                bool isJpeg = false;
                // JPEG detection runs only for single-frame groups from cameras. It changes how
                // the expected rates are computed in UpdatePerformanceCounters.
                if(_device.IsCamera && gop.FrameCount == 1)
                {
                    var csa = _simpleJpegAnalysis.IsJpeg(gop.GetFrame(0));
                    isJpeg = csa;
                }

                // Motion sequence state of the last record added in this group. It starts false,
                // and the first frame always forces a record anyway.
                bool inSequence = false;
                int recordedFrames = 0;
                // Go through all frames in the GOP.
                for (int i = 0; i < gop.FrameCount; i++)
                {
                    IFrame frame = gop.GetFrame(i);

                    // Can this happen, that two frames have the same time ?
                    if (_lastFrameTime >= frame.Timestamp)
                    {
                        // Out-of-order or repeated timestamps are only logged; the frame is still
                        // written and _lastFrameTime keeps the newer value.
                        _device.LogError(String.Format(CultureInfo.InvariantCulture, "FrameGrpConsumer.WriteGop() - Frames received back or equal in time, lastest: {0:dd/MM/yyyy HH:mm:ss.fff} current: {1:dd/MM/yyyy HH:mm:ss.fff} (table: {2})",
                                                        _lastFrameTime, frame.Timestamp, _track.TableName));
                    }
                    else
                    {
                        _lastFrameTime = frame.Timestamp;
                    }

                    // Every frame is taken unless keyframes-only is set; a rules request for all
                    // frames overrides that setting, and keyframes always pass.
                    if (!tableInfo.RecordKeyframesOnly || tableInfo.RulesRequestRecordAllFrames || frame.IsKeyframe)
                    {
                        ++recordedFrames;

                        // Each frame becomes one sub-record whose begin and end are both the frame
                        // timestamp.
                        _subRecords.Add(_mediaDbFactory.CreateSubRecord(frame.Timestamp, frame.Timestamp, frame.FrameBuffer));

                        foreach (IFrameMetadata frameMetadata in frame.GetMetadataCollection())
                        {
                            if (frameMetadata.Id == GlobalIDs.MotionSequenceGuid)
                            {
                                bool recordInSeqChange = false;
                                // A record is added on the first and last frame and whenever the
                                // flag changes. For example, flags F,T,T,F,F over five frames give
                                // records at indices 0, 1, 3 and 4. The index counts all frames,
                                // so a filtered-out last frame adds nothing.
                                if (i == 0 || i == gop.FrameCount - 1 || !(frameMetadata.IsInSequence == inSequence))
                                {
                                    // Is it time to record a motion array?
                                    recordInSeqChange = true;
                                }

                                if (recordInSeqChange)
                                {
                                    ITableWriteCursor.RecordInfo motionSeqRecord;
                                    // A pooled record is reused and refilled when one is
                                    // available; otherwise a new one is created with the same
                                    // content.
                                    if(_motionSeqRecords.Count == 0)
                                    {
                                        motionSeqRecord = new ITableWriteCursor.RecordInfo(this._mediaDbFactory.CreateRecord(frame.Timestamp, frame.Timestamp), frameMetadata.IsInSequence);
                                    }
                                    else
                                    {
                                        motionSeqRecord = _motionSeqRecords.Dequeue();
                                        motionSeqRecord.record.SetContent(frame.Timestamp, frame.Timestamp);
                                        motionSeqRecord.inSequence = frameMetadata.IsInSequence;
                                        
                                    }
                                    _usedMotionSeqRecords.Enqueue(motionSeqRecord);

                                    // Several motion sequence pairs can be added under the same
                                    // column in one AddData call, one for each recorded change.
                                    _columnList.Add(GlobalIDs.MotionSequenceGuid);
                                    _recordList.Add(motionSeqRecord);
                                    inSequence = frameMetadata.IsInSequence;
                                }
                            }
                            else if (frameMetadata.Id == GlobalIDs.MotionLevelGuid)
                            {
                                // All motion level items of the group are gathered here and
                                // written later as a single record.
                                _motionLevelSubRecords.Add(_mediaDbFactory.CreateSubRecord(frame.Timestamp, frame.Timestamp, frameMetadata.UnmanagedData));
                                
                            }
                        }
                    }
                }

                // The motion level column is sent only when at least one item was gathered;
                // otherwise it is left out of the write.
                if (_motionLevelSubRecords.Count > 0)
                {
                    if (_motionLevelRecord == null)
                    {
                        _motionLevelRecord = new ITableWriteCursor.RecordInfo(_mediaDbFactory.CreateRecord(_motionLevelSubRecords), false);
                    }
                    else
                    {
                        _motionLevelRecord.record.SetContent(_motionLevelSubRecords);
                    }
                    _columnList.Add(GlobalIDs.MotionLevelGuid);
                    _recordList.Add(_motionLevelRecord);
                }

                // The media column is always written last. If every frame was filtered out, it
                // carries an empty sub-record list.
                if (_mediaRecord == null)
                {
                    _mediaRecord = new ITableWriteCursor.RecordInfo(_mediaDbFactory.CreateRecord(_subRecords), false);
                }
                else
                {
                    _mediaRecord.record.SetContent(_subRecords);
                }
                _columnList.Add(GlobalIDs.MediaColumnGuid);
                _recordList.Add(_mediaRecord);

                // AddData reports failure through its return value. A false result is reported as
                // a state change only if it differs from the previous write.
                bool writeGopFailure = !tableInfo.WriteCursor.AddData(_columnList, _recordList);
                CheckAndReportOnGopWriteFailure(writeGopFailure);
                // The media record's size feeds the byte-rate counters; motion records are not
                // counted.
                UpdatePerformanceCounters(tableInfo, expectedRecordingFps, keyFramesInterval, startTimeTicks, recordedFrames, _mediaRecord.record.Size, isJpeg, writeGopFailure);
                // Records used in this group return to the pool so the next group can reuse them.
                while(_usedMotionSeqRecords.Count > 0)
                {
                    _motionSeqRecords.Enqueue(_usedMotionSeqRecords.Dequeue());
                    
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on to the caller rather than being treated as an
                // ordinary write failure.
                throw;
            }
            catch (Exception exception)
            {
                _device.LogException(exception, "MediaDbGopConsumer: Error during WriteGop (table: {0})", _track.TableName);
                CheckAndReportOnGopWriteFailure(true);
            }
            finally
            {
                // Clearing in the finally block means the next group starts with empty scratch
                // lists even after a failure.
                _columnList.Clear();
                _recordList.Clear();
                _subRecords.Clear();
                _motionLevelSubRecords.Clear();
            }
        }

        /// <summary>
        /// Returns true when the next number does not directly follow. Examples: 100 then 101 gives
        /// false, 100 then 103 gives true, 65535 then 0 gives false (wrap-around), and 100 then 0
        /// gives true.
        /// </summary>
        private static bool CheckForSequenceError(int currentSequenceNumber, int nextSequenceNumber)
        {
            if (nextSequenceNumber == 0)
                //Restarting sequence numbers
                return !(currentSequenceNumber == UInt16.MaxValue);
            else
                return (nextSequenceNumber != currentSequenceNumber + 1);
        }
        
        /// <summary>
        /// Raises the event only when the failure flag differs from the last reported one, so
        /// repeated failures give one event.
        /// </summary>
        private void CheckAndReportOnGopWriteFailure(bool writeGopFailure)
        {
            if (_lastWriteGopFailure != writeGopFailure)
            {
                _lastWriteGopFailure = writeGopFailure;

                OnWriteGopStateChanged(_device.Id, writeGopFailure);
            }
        }

        /// <summary>
        /// Update performance counters.
        /// </summary>
        /// <param name="tableInfo"></param>
        /// <param name="expectedRecordingFps"></param>
        /// <param name="expectedKeyFramesInterval"></param>
        /// <param name="startTimeTicks"></param>
        /// <param name="recordedFrames"></param>
        /// <param name="mediaSize"></param>
        /// <param name="isJpeg"></param>
        /// <param name="writeGopFailure"></param>
        private void UpdatePerformanceCounters(TableInfo tableInfo, double expectedRecordingFps, double expectedKeyFramesInterval, long startTimeTicks, int recordedFrames, 
                                               long mediaSize, bool isJpeg, bool writeGopFailure)
        {
            // Is this a (Motion - JPEG picture or not ? basically a camera or just a video card

            if(isJpeg)
            {
                // JPEG feed: the expected rate is capped at the table Fps, and the interval
                // becomes its inverse. For example, expected 10 with Fps 5 gives 5 and 0.2.
                expectedRecordingFps = Math.Min(expectedRecordingFps, _tableInfo.Fps);
                expectedKeyFramesInterval = 1.0 / expectedRecordingFps;
            }
            else
            {
                // Keyframes-only gives one frame per interval, so an interval of 2 gives 0.5.
                // Otherwise the expected rate is divided by the interval, so 25 over 2 gives 12.5.
                expectedRecordingFps = _tableInfo.RecordKeyframesOnly ? 1.0 / expectedKeyFramesInterval : expectedRecordingFps / expectedKeyFramesInterval;
            }

            RecordingStatistics.Update(expectedRecordingFps, expectedKeyFramesInterval);

            // A failed write records a zero sample and skips every counter, so failures show as
            // lost frames.
            if (writeGopFailure)
            {
                RecordingStatistics.Add(0);
                return;
            }

            // Frame counts enter the statistics only for devices expected to deliver a stable
            // feed.
            if (_stableMediaFeedExpected)
            {
                RecordingStatistics.Add(recordedFrames);
            }

            // Total FPS
            couterFpsTotal.IncrementBy(recordedFrames);

            // instance FPS ( "_0" )
            tableInfo.PerformanceCounters.Fps.IncrementBy(recordedFrames);

            // Total KPS
            counterKbpsTotal.IncrementBy(mediaSize);

            // calculate duration
            long milliSecTime = 1000 * (VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterCategoryBase.QueryPerformanceCounter() - startTimeTicks);

            // Total AverageWriteTime
            counterAvgWriteTimeTotal.IncrementBy(milliSecTime);
            // The base gets one increment per write while the total counter receives the elapsed
            // value, giving an average per write.
            counterAvgWriteTimeTotalBase.Increment();

            // instance KPS ( "_0" )
            tableInfo.PerformanceCounters.Bps.IncrementBy(mediaSize);

            // instance AverageWriteTime ( "_0" )
            tableInfo.PerformanceCounters.AvgWriteTime.IncrementBy(milliSecTime);
            // Same average pairing, applied to this table's own counter instance.
            tableInfo.PerformanceCounters.AvgWriteTimeBase.Increment();
        }

        /// <summary>
        /// BufferWrite enabled: RecordingState not RecordingStopped, and GOP ends after start
        /// BufferWrite disabled: RecordingState not RecordingStopped, and GOP starts after start and ends before stop
        /// Buffer Write enabled: RecordingState not RecordingStopped, and GOP ends before grace period ends
        /// 
        /// </summary>
        /// <param name="tableInfo"></param>
        /// <param name="gop"></param>
        /// <returns></returns>
        private static bool IsRecording(TableInfo tableInfo, IFrameGroup gop)
        {
            // With prebuffering, a stopped table still passes groups so the cursor can buffer
            // them. In other states, groups that end before the start are dropped.
            if (tableInfo.IsBufferWriteEnabled)
            {
                // Pass prebuffer and normal recording
                if (tableInfo.RecordingState != RecordingState.RecordingStopped)
                {
                    if (gop.EndTimestamp < tableInfo.RecordingSequenceStart)
                        return false;
                }
            }
            else
            {
                // Pass normal recording
                if (tableInfo.RecordingState == RecordingState.RecordingStopped)
                {
                    // Without prebuffering, only groups overlapping the start-to-stop window while
                    // not stopped are written. For example, start 10:00:05 drops a group from
                    // 10:00:00 to 10:00:04.
                    return false;
                }

                if (gop.BeginTimestamp > tableInfo.RecordingSequenceStop || gop.EndTimestamp < tableInfo.RecordingSequenceStart)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Configure MediaDb parameters as write enable or disable, motion merge times etc.
        /// </summary>
        /// <param name="deviceInfo"></param>
        public void Configure(DeviceUpdateInfo deviceInfo)
        {
            // Can be called repeatedly. Each call updates the table settings and may open or close
            // the write cursor.
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            // Stored for the thread that calls CheckForAndApplyConfigUpdates; table creation and
            // configuration do not run here.
            Interlocked.Exchange(ref _deviceStorageInfo, deviceInfo.DeviceStorageConfigInfo);

            // Row values are read before the lock so the locked section only copies them into the
            // table state.
            bool enableWrite = deviceInfo.RecordingStorageDeviceRow.recording_enabled;
            bool failoverRecordingOnlyEnabled = deviceInfo.DeviceRow.FailoverLiveOnly;
            bool enableBufferWrite = deviceInfo.RecordingStorageDeviceRow.prebuffer_enabled;
            double recordingFps = deviceInfo.RecordingStorageDeviceRow.recording_framerate;
            bool recordKeyframesOnly = deviceInfo.RecordingStorageDeviceRow.record_keyframes;

            bool writeEnabled = false;
            bool isRecordingRecords = false;
            bool newIsRecordingRecords = false;

            lock (_tableInfoSync)
            {
                try
                {
                    // The first call creates the table state. After Stop it is null again, so the
                    // next Configure creates a fresh one.
                    if (_tableInfo == null)
                    {
                        _tableInfo = new TableInfo(_device.Id, RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer);
                    }

                    // The old resolved write flag and recording flag are captured so transitions
                    // can be detected once the new values are set.
                    writeEnabled = _tableInfo.IsWriteEnabledResolved;
                    isRecordingRecords = _tableInfo.IsRecordingRecords;

                    _tableInfo.Fps = recordingFps;
                    _tableInfo.FpsConfigured = recordingFps;
                    _tableInfo.IsWriteEnabled = enableWrite;
                    _tableInfo.FailoverLiveOnly = failoverRecordingOnlyEnabled;
                    _tableInfo.IsBufferWriteEnabled = enableBufferWrite;
                    _tableInfo.RecordKeyframesOnly = recordKeyframesOnly;

                    _tableInfo.PerformanceCounters.UpdatePerformanceCounterInstanceNames(deviceInfo.DeviceRow.Name, deviceInfo.DeviceId, _trackName);

                    newIsRecordingRecords = _tableInfo.IsRecordingRecords;
                    // The cursor is opened only when the resolved write flag turns on, passing
                    // whether the state is other than stopped. It is closed only when the flag
                    // turns off, which also ends manual recording; otherwise the cursor is kept.
                    if (_tableInfo.IsWriteEnabledResolved)
                    {
                        if (!writeEnabled)
                        {
                            _tableInfo.WriteCursor = _mediaDb.GetWriteTableCursorWithBuffer(_device.Id, _track.TableName,
                                                                                            _tableInfo.RecordingState != RecordingState.RecordingStopped, _storageAvailability, _device);
                        }
                    }
                    else if (writeEnabled)
                    {
                        _tableInfo.WriteCursor.Close();
                        _tableInfo.WriteCursor = null;
                        _tableInfo.IsManualRecording = false;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    _device.LogException(exception, "Configure() (table: {0})", _track.TableName);
                    // Closing after an error is best effort; any failure other than out-of-memory
                    // is swallowed so the original exception is the one logged.
                    if (_tableInfo.WriteCursor != null)
                    {
                        try
                        {
                            _tableInfo.WriteCursor.Close();
                            _tableInfo.WriteCursor = null;
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Events are raised after the lock is released, based on the flags compared inside it.
            if (isRecordingRecords != newIsRecordingRecords)
            {
                OnRecordingStateChanged(_device.Id, newIsRecordingRecords, DateTime.UtcNow);
            }

            // When writing was on with a failure reported and the new settings turn it off, a
            // cleared failure is announced, because no further write will clear it.
            if (_lastWriteGopFailure && writeEnabled != enableWrite && !enableWrite)
            {
                OnWriteGopStateChanged(_device.Id, false);
            }
        }

        /// <summary>
        ///  Configure recording storage, storage duration etc for the device
        /// </summary>
        void IMediaDbGopConsumer.CheckForAndApplyConfigUpdates()
        {
            // Taking and clearing the slot in one step applies each pending configuration once;
            // nothing happens when no new settings are waiting.
            DeviceStorageConfigurationInfo localRef = Interlocked.Exchange(ref _deviceStorageInfo, null);
            if (localRef != null)
            {
                DoTableConfigure(localRef);
            }
        }

        /// <summary>
        /// Configure recording storage, storage duration etc for the device
        /// </summary>
        /// <param name="deviceStorageInfo"></param>
        private void DoTableConfigure(DeviceStorageConfigurationInfo deviceStorageInfo)
        {
            // Offline storage is only logged. The pending settings were already taken, so they are
            // not retried until Configure stores new ones.
            if (_storageAvailability.IsStorageOnlineForDevice(deviceStorageInfo.DeviceId))
            {
                try
                {
                    // Only CreateTableException is handled here; any other exception goes back to
                    // the caller of CheckForAndApplyConfigUpdates.
                    _mediaDb.CreateAndConfigureTableFull(_track.TableName, _track.TableGroupName, false, deviceStorageInfo);
                }
                catch (CreateTableException)
                {
                    _device.LogError("Failed to create and configure table: " + _track.TableName);
                }
            }
            else
            {
                _device.LogError("Bank is offline, thus not able to configure table: " + _track.TableName);
            }
        }

        /// <summary>
        /// Set framerate, the framerate is overruled by the fps setting received in the frame group meta data.
        /// 
        /// </summary>
        /// <param name="fps"></param>
        public void SetFramerate(double fps)
        {
            // Ignored before Start. The new Fps drives the jump detection and the JPEG cap, while
            // FpsConfigured is kept for ResetFramerate.
            lock (_tableInfoSync)
            {
                if (!_isStarted)
                {
                    return;
                }
                _tableInfo.Fps = fps;
            }
        }

        /// <summary>
        /// Reset framerate, the configured framerate is re-established which possibly is overruled by meta data frame group frame rate.
        /// </summary>
        public void ResetFramerate()
        {
            lock (_tableInfoSync)
            {
                if (!_isStarted)
                {
                    return;
                }
                _tableInfo.Fps = _tableInfo.FpsConfigured;
            }
        }

        /// <summary>
        /// Start manual recording, note this is also generating the BufferWriteToStorage
        /// </summary>
        public bool StartManualRecording(DateTime prebufferTimeStamp)
        {
            // Returns false without side effects when not started or when storage for the device
            // is offline. Otherwise it returns whether records are now being recorded.
            lock(_tableInfoSync)
            {
                if (!_isStarted)
                {
                    return false;
                }
                if (!_storageAvailability.IsStorageOnlineForDevice(_device.Id))
                {
                    return false;
                }
                _tableInfo.IsManualRecording = true;
                // InternalStartRecording takes the same lock again, which Monitor allows on one
                // thread, so its event is raised while this lock is still held.
                InternalStartRecording(prebufferTimeStamp);
                if (_tableInfo.IsRecordingRecords)
                    OnManualRecordingStateChanged(_device.Id, true, prebufferTimeStamp);

                return _tableInfo.IsRecordingRecords;
            }
        }

        /// <summary>
        /// Stop manual recording, note also stops the BufferWrite if no RulesRecording
        /// </summary>
        public void StopManualRecording(DateTime stopTimeStamp)
        {
            lock (_tableInfoSync)
            {
                if (!_isStarted)
                {
                    return;
                }
                // With the manual flag just cleared, recording stops only when no rules recording
                // is active. The manual event is raised in either case.
                _tableInfo.IsManualRecording = false;
                if (!_tableInfo.IsManualRecording && !_tableInfo.IsRulesRecording)
                {
                    InternalStopRecording(stopTimeStamp);
                }
                OnManualRecordingStateChanged(_device.Id, false, stopTimeStamp);
            }
        }

        /// <summary>
        /// Start Rules recording
        /// </summary>
        public void StartRecording(DateTime prebufferTimeStamp)
        {
            lock (_tableInfoSync)
            {
                if (!_isStarted)
                {
                    return;
                }
                // Rules and manual flags are independent; recording continues until both have been
                // cleared.
                _tableInfo.IsRulesRecording = true;
                InternalStartRecording(prebufferTimeStamp);
                
            }
        }

        /// <summary>
        /// Stop Rules Recording
        /// </summary>
        public void StopRecording(DateTime prebufferTimeStamp)
        {
            lock (_tableInfoSync)
            {
                if (!_isStarted)
                {
                    return;
                }
                _tableInfo.IsRulesRecording = false;
                if (!_tableInfo.IsManualRecording && !_tableInfo.IsRulesRecording)
                {
                    InternalStopRecording(prebufferTimeStamp);
                }
            }
        }

        /// <summary>
        /// Start frame group table recording, set the timestamp from when the frames will be recorded (prerecording)
        /// </summary>
        /// <param name="prebufferTimeStamp"></param>
        void InternalStartRecording(DateTime prebufferTimeStamp)
        {
            // Converting to UTC keeps all state timestamps in one form; a value of Unspecified
            // kind is treated as local time.
            prebufferTimeStamp = prebufferTimeStamp.ToUniversalTime();
            bool recordingStateChanged = false;

            lock (_tableInfoSync)
            {
                bool oldIsRecordingRecords = _tableInfo.IsRecordingRecords;
                // A start while in progress keeps the state and passes the new time. Any other
                // state, including stop pending, becomes start pending, which the next group
                // commits.
                if (_tableInfo.RecordingState == RecordingState.RecordingInProgress)
                {
                    // Special update during recording: extend maximum time, and ignore prebuffer timestamp.
                    _tableInfo.ChangeState(RecordingState.RecordingInProgress, prebufferTimeStamp);
                }
                else
                {
                    _tableInfo.ChangeState(RecordingState.RecordingStartPending, prebufferTimeStamp);
                }
                // The event is raised only when IsRecordingRecords actually changed, and only
                // after the lock is released.
                if (oldIsRecordingRecords != _tableInfo.IsRecordingRecords)
                {
                    recordingStateChanged = true;
                }
            }

            if (recordingStateChanged)
            {
                OnRecordingStateChanged(_device.Id, true, prebufferTimeStamp);
            }
        }

        /// <summary>
        /// Stop Recording on the frame group table
        /// </summary>
        /// <param name="stopTimeStamp"></param>
        void InternalStopRecording(DateTime stopTimeStamp)
        {
            stopTimeStamp = stopTimeStamp.ToUniversalTime();
            bool recordingStateChanged;

            lock (_tableInfoSync)
            {
                // The stop event fires if recording was active before this call. A stop on an
                // already stopped table changes nothing.
                recordingStateChanged = _tableInfo.IsRecordingRecords;
                if (_tableInfo.RecordingState != RecordingState.RecordingStopped)
                {
                    _tableInfo.ChangeState(RecordingState.RecordingStopPending, stopTimeStamp);
                }
            }

            if (recordingStateChanged)
            {
                OnRecordingStateChanged(_device.Id, false, stopTimeStamp);
            }
        }

        /// <summary>
        /// Raise RecordingStateChangedHandler eventhandling
        /// </summary>
        internal virtual void OnRecordingStateChanged(Guid deviceId, bool isRecordingRecords, DateTime timeStamp)
        {
            _device.LogInfo(String.Format(CultureInfo.InvariantCulture, "OnRecordingStateChanged, isRecordingRecords={0} (table: {1})", isRecordingRecords, _track.TableName));
            // A null check guards against having no subscribers before the handlers are invoked.
            if (RecordingStateChanged != null)
            {
                RecordingStateChanged(this, new RecordingStateChangedEventArgs(deviceId, isRecordingRecords, timeStamp));
            }
        }

        /// <summary>
        /// Raise ManualRecordingStateChangedHandler eventhandling
        /// </summary>
        internal virtual void OnManualRecordingStateChanged(Guid deviceId, bool isManualRecording, DateTime timeStamp)
        {
            _device.LogInfo(String.Format(CultureInfo.CurrentCulture, "OnManualRecordingStateChanged, isManualRecording={0} (table: {1})", isManualRecording, _track.TableName));
            if (ManualRecordingStateChanged != null)
            {
                ManualRecordingStateChanged(this, new RecordingStateChangedEventArgs(deviceId, isManualRecording, timeStamp));
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "failureWritingGop")]
        internal virtual void OnWriteGopStateChanged(Guid deviceId, bool failureWritingGop)
        {
            _device.LogInfo("OnWriteGopStateChanged, failureWritingGop={0} (table: {1})", failureWritingGop, _track.TableName);
            if (WriteGopStateChanged != null)
            {
                WriteGopStateChanged(this, new WriteGopStateChangedEventArgs(deviceId, failureWritingGop));
            }
        }

        /// <summary>
        /// Set whether all frames are to be recorded
        /// </summary>
        public void SetRecordAllFrames(bool value)
        {
            // Ignored before Start. A true value makes WriteGop keep every frame even when
            // keyframes-only is configured.
            lock (_tableInfoSync)
            {
                if (!_isStarted)
                {
                    return;
                }
                _tableInfo.RulesRequestRecordAllFrames = value;
            }
        }

        /// <summary>
        /// Requires a prior Configure: the performance counters hang off _tableInfo. Any exception
        /// other than out-of-memory is logged, and _isStarted stays set.
        /// </summary>
        public void Start()
        {
            _device.LogInfo("Starting frame group media db consumer (table: {0})", _track.TableName);
            try
            {
                lock (_tableInfoSync)
                {
                    _isStarted = true;

                    // Counters are created only once per table state; a restart after Configure
                    // rebuilds them because Stop discarded the old state.
                    if (_tableInfo.PerformanceCounters.Fps == null)
                    {
                        _device.LogInfo("Creating performance counter for device frame group media db consumer (table: {0})", _track.TableName);
                        _tableInfo.PerformanceCounters.Create(_device.Name, _device.Id, _trackName);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                _device.LogException(exception, "Create PerfMon instance counters (table: {0})", _track.TableName);
            }
        }

        /// <summary>
        /// Order matters: manual recording is stopped while _isStarted is still true, because
        /// StopManualRecording returns early otherwise. The cursor and counters close only after
        /// the stop is recorded.
        /// </summary>
        public void Stop()
        {
            _device.LogInfo("Stopping frame group media db consumer (table: {0})", _track.TableName);

            lock (_tableInfoSync)
            {
                if (_tableInfo.IsManualRecording)
                {
                    StopManualRecording(DateTime.UtcNow);
                }
                InternalStopRecording(DateTime.UtcNow);
                // Reports recovery so listeners do not keep a failure state for a consumer that is
                // stopping.
                CheckAndReportOnGopWriteFailure(false);

                _isStarted = false;

                if (_tableInfo.WriteCursor != null)
                {
                    _device.LogInfo("Closing the write cursor in the the frame group media db consumer (table: {0})", _track.TableName);
                    _tableInfo.WriteCursor.Close();
                    _tableInfo.WriteCursor = null;
                }

                _device.LogInfo("Stopping the performance counters in the the frame group media db consumer (table: {0})", _track.TableName);
                _tableInfo.PerformanceCounters.Close();
                // After this point PutFrameGroup and the other table operations need a new
                // Configure before use.
                _tableInfo = null;
                
                //Clear cache
                if (_mediaRecord != null)
                    ((IDisposable)_mediaRecord.record).Dispose();
                // Cached records are disposed and cleared so the next write creates new ones.
                _mediaRecord = null;
                // Every pooled motion sequence record is disposed, leaving the pool empty.
                while(_motionSeqRecords.Count > 0)
                {
                    ITableWriteCursor.RecordInfo rec = _motionSeqRecords.Dequeue();
                    ((IDisposable)rec.record).Dispose();
                    
                }
                if (_motionLevelRecord != null)
                    ((IDisposable)_motionLevelRecord.record).Dispose();
                _motionLevelRecord = null;

            }
        }
    }

    /// <summary>
    /// EventArgs for handling RecordingStateChanged Event
    /// </summary>
    internal sealed class RecordingStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor, so the arguments cannot change after the event is raised.
        /// </summary>
        internal Guid DeviceId { get; private set; }
        internal bool IsRecording { get; private set; }
        internal DateTime TimeStamp { get; private set; }

        internal RecordingStateChangedEventArgs(Guid deviceId, bool isRecording, DateTime timeStamp)
        {
            DeviceId = deviceId;
            IsRecording = isRecording;
            TimeStamp = timeStamp;
        }
    }

    /// <summary>
    /// Carries the device and the new failure state for WriteGopStateChanged; true means the last
    /// write failed.
    /// </summary>
    internal sealed class WriteGopStateChangedEventArgs : EventArgs
    {
        internal Guid DeviceId { get; private set; }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        internal bool FailureWritingGop { get; private set; }

        internal WriteGopStateChangedEventArgs(Guid deviceId, bool failureWritingGop)
        {
            DeviceId = deviceId;
            FailureWritingGop = failureWritingGop;
        }
    }
}
