/*
 * Moves one device stream's frames from a driver stream through two worker threads. The part 1
 * thread pulls raw frames and has a frame collector turn them into decodable frames and completed
 * groups. It hands each frame to the live consumers and the MediaReceived event and, while part 2
 * runs, to a bounded queue. The part 2 thread takes frames off that queue, builds groups that each
 * start at a keyframe, and passes them to ordered plugins and to at most one database group
 * consumer. Callers run StartFeed, then StopFeed, then WaitForFeedStopped, and part 1 also watches
 * how long part 2 has been busy with one frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.Recorder.Tracing;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// One Pipeline instance per Media Stream, i.e. device and quality variant
    ///
    /// This is the pipeline mechanics and infrastructure in the Recorder
    /// </summary>
    internal sealed class Pipeline : IPrivateDeviceUpdater
    {
        private Device          _device;
        private DeviceTypeEnum  _deviceType;
        /// <summary>
        /// Creates and releases the stream for part 1. It is cast from the device's internal device
        /// and can be replaced through the IPrivateDeviceUpdater setter at the end of the class.
        /// </summary>
        private IMediaStreamDevice _mediaStreamDevice;

        /// <summary>
        /// Set by the part 1 thread when it opens the stream and set to null when that thread ends.
        /// StopFeed and FlushPipeline run on other threads and use ?., so they do nothing while no
        /// stream is open.
        /// </summary>
        private volatile IMediaStream  _mediaStream;
        private string                 _streamName;

        /// <summary>
        /// Holds at most one consumer. ConsumerSet, ConsumerClear and part 2 use it under
        /// _mediaDbGopConsumerLock, while StartFeed and GetRecordingStatisticsData read it without
        /// that lock.
        /// </summary>
        private IMediaDbGopConsumer    _mediaDbGopConsumer;
        /// <summary>
        /// Guards both the replacement of _plugins and every part 2 loop over it, so a plugin set
        /// cannot be swapped while part 2 is walking it.
        /// </summary>
        private readonly object        _pluginsLock                     = new object();
        private readonly object        _mediaDbGopConsumerLock          = new object();

        private Thread  _workerThreadPart1;
        private Thread  _workerThreadPart2;
        /// <summary>
        /// Written by StartFeed and StopFeed and read by both worker loops at the top of each pass.
        /// It is volatile so the workers see a change without taking a lock.
        /// </summary>
        private volatile   bool            _stop;

        /// <summary>
        /// Hands frames from part 1 to part 2, limited by the configured frame count and byte size;
        /// its overflow event is forwarded as this class's OverflowEvent.
        /// </summary>
        private PipelineQueue<GenericFrame> _pipelineQueue;

        /// <summary>
        /// True only while the part 2 thread is running its loop; part 1 queues frames only when it
        /// is set, so nothing piles up in the queue when there is no reader.
        /// </summary>
        private volatile   bool            _part2Active;

        /// <summary>
        /// Created in StartFeed before the threads start and removed in WaitForFeedStopped after
        /// both threads have been joined, so the workers only touch them while they exist.
        /// </summary>
        private PerformanceCounterHelper _pcFPSPart1;
        private PerformanceCounterHelper _pcKeyFPSPart1;
        private PerformanceCounterHelper _pcFPSPart2;
        private PerformanceCounterHelper _pcAvgLiveFeedConsumer;
        private PerformanceCounterHelper _pcAvgLiveFeedConsumerBase;
        private PerformanceCounterHelper _pcAvgPlugins;
        private PerformanceCounterHelper _pcAvgPluginsBase;
        private PerformanceCounterHelper _pcAvgGOPConsumer;
        private PerformanceCounterHelper _pcAvgGOPConsumerBase;
        private PerformanceCounterHelper _pcAvgFrameSize;
        private PerformanceCounterHelper _pcAvgFrameSizeBase;

        /// <summary>
        /// Kept sorted by ProcessOrder and always replaced as a whole array, never changed in
        /// place.
        /// </summary>
        private PluginEntry[] _plugins = new PluginEntry[0];

        /// <summary>
        /// Written by part 1 from the stream on each real keyframe and read by part 2 when a group
        /// is handed to the consumer, so each group goes out with the values last seen at a
        /// keyframe.
        /// </summary>
        private double  _settingsFps4Pipeline2;
        private double  _keyframeInterval4Pipeline2;

        public event EventHandler<OverflowEventArgs>    OverflowEvent;
        public event EventHandler<MediaReceivedEventArgs>      MediaReceivedEvent;

        public StreamInfo StreamInfo { get; private set; }

        /// <summary>
        /// Stream Hwid of the live stream in the pipeline
        /// </summary>
        public StreamHwid StreamHwid { get; private set; }

        /// <summary>
        /// Indicates if the feed has been started (or there has been an attempt to start feed)
        ///
        /// Used to prevent unnecessary restart
        /// </summary>
        public bool FeedStarted { get; private set; }

        /// <summary>
        /// These may be set or cleared from other threads at any time. Part 1 copies each one into
        /// a local before testing and calling it, so a null assigned between the test and the call
        /// is never dereferenced.
        /// </summary>
        public MediaFeedHandler LiveFeedConsumerSpecific { get; set; }
        public MediaFeedHandler LiveFeedConsumerDefault { get; set; }

        public MediaFeedHandler LiveFeedConsumerStatistics { get; set; }
        public string StreamName => _streamName;

        /// <summary>
        /// Timestamp of the newest real frame that part 1 has accepted. It only moves forward: a
        /// frame at or before it is logged as out of order and leaves it unchanged, and it is not
        /// reset between feeds.
        /// </summary>
        private DateTime _lastFrameTime = DateTime.MinValue;
        private PipelineStatistics _statistics;

        /// <summary>
        /// Running figures sent with every MediaReceived event. The average frame size comes from
        /// the last completed group, the fps from the last full set of frames, and LastSequenceNo
        /// detects gaps that restart that set.
        /// </summary>
        private ulong LastKnownAverageFrameSize;
        private int FpsCalculationFrameCount;
        private DateTime FpsCalculationFirstFrameTime;
        private double LastKnownActualFps;
        private ushort LastSequenceNo;

        // The fps in our context are calculated as the number of
        // frames - 1 / (last frame time - first frame time) in the set (20 is the set size)
        private static int FpsCalculationFrameSpan = 20;

        /// <summary>
        /// Indicates if the pipeline is in overflow state (i.e. has dropped frames due to clients not able to consume all frames).
        /// </summary>
        public bool Overflow => _pipelineQueue.Overflow;

        /// <summary>
        /// Pairs an active flag with a stopwatch started at creation, so the elapsed time always
        /// measures how long the current state has lasted.
        /// </summary>
        private class Pipeline2State
        {
            private Stopwatch stopwatch;
            public bool Active { get; private set; }
            public Pipeline2State(bool active)
            {
                Active = active;
                stopwatch = Stopwatch.StartNew();
            }
            public TimeSpan ElapsedTime()
            {
                return stopwatch.Elapsed;
            }

            public void RestartTimer()
            {
                stopwatch.Restart();
            }
        }

        /// <summary>
        /// Replaced as a whole rather than changed in place, so part 1 reading it through this
        /// volatile field always sees a matching flag and stopwatch.
        /// </summary>
        private volatile Pipeline2State _pipeline2State;

        private void SetPipeline2StateActive()
        {
            _pipeline2State = new Pipeline2State(true);
        }

        private void ResetPipeline2State()
        {
            _pipeline2State = new Pipeline2State(false);
        }

        /// <summary>
        /// Called by part 1 on every pass to see whether part 2 has been busy with one frame for
        /// too long. Part 2 marks itself active after dequeuing and inactive before waiting again,
        /// so only processing time counts, not idle waiting.
        /// </summary>
        private void CheckPipeline2State()
        {
            var state = _pipeline2State;
            if (state.Active)
            {
                // A positive MaxActiveTimePipeline2 turns the check from logging into throwing.
                // For example, with a 2 minute limit, a consumer blocked for 3 minutes and no
                // repair within 20 minutes, part 1 throws on its next pass.
                if (RecorderConfig.Instance.Pipeline.MaxActiveTimePipeline2 > TimeSpan.Zero)
                {
                    // special config found - maybe we're debugging
                    if (state.ElapsedTime() > RecorderConfig.Instance.Pipeline.MaxActiveTimePipeline2)
                    {
                        var repairState = Recorder.Instance.MediaDbRepairStatus.RepairState();
                        // A running repair, or one that ended less than 20 minutes ago, is taken
                        // as an explanation: the thread logs a warning and restarts the timer, so
                        // the limit is measured again from now.
                        if (repairState.IsRepairing || repairState.TimeSinceLastRepair < TimeSpan.FromMinutes(20))
                        {
                            _device.LogWarning("Pipeline 2 has been active for too long (MediaDb is repairing)");
                            state.RestartTimer();
                        }
                        else
                        {
                            // With a debugger attached nothing is thrown, and the timer is not
                            // restarted either, so the check fires again on every later pass.
                            if (!Debugger.IsAttached)
                            {
                                _device.LogError("Pipeline 2 has been active for too long - throwing Pipeline2NotRunningException");
                                throw new Pipeline2NotRunningException("Pipeline 2 not running as expected");
                            }
                        }
                    }
                }
                else if (state.ElapsedTime() > TimeSpan.FromMinutes(5))
                {
                    // Without a configured limit the code only logs, as a warning during repair
                    // and as an error otherwise. Restarting the timer limits this to one line per
                    // 5 minutes of continuous activity.
                    var repairState = Recorder.Instance.MediaDbRepairStatus.RepairState();
                    if (repairState.IsRepairing)
                    {
                        _device.LogWarning("Pipeline 2 has been active for too long (MediaDb is repairing - logged every 5 minutes)");
                    }
                    else
                    {
                        _device.LogError("Pipeline 2 has been active for too long (logged every 5 minutes)");
                    }
                    state.RestartTimer();
                }
            }
        }

        /// <summary>
        /// CreateThePipeline
        /// </summary>
        public Pipeline(Device device, StreamInfo streamInfo)
        {
            // Builds the queue and the stream name but starts no threads. Performance counters and
            // threads are created in StartFeed.
            var deviceDefinition = device.GetDeviceDefinition();

            _device = device;
            _deviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);
            _mediaStreamDevice = (IMediaStreamDevice)device.InternalDevice;
            StreamInfo = streamInfo;
            _statistics = new PipelineStatistics();
            // Kept when the device definition has no stream with this Hwid; otherwise replaced by
            // the definition's resolved display name.
            _streamName = "Default stream";
            StreamHwid = streamInfo.Hwid;

            StreamDefinition streamDefinition;
            if (deviceDefinition.Streams.TryGetValue(StreamHwid, out streamDefinition))
            {
                _streamName = streamDefinition.DisplayNameResolved;
            }

            _pipelineQueue = new PipelineQueue<GenericFrame>(_device.Name, _device.Id, StreamHwid, StreamName,
                                                             RecorderConfig.Instance.Pipeline.MaxFramesInQueue,
                                                             RecorderConfig.Instance.Pipeline.MaxBytesInQueue, device);
            _pipelineQueue.OverflowEvent += _pipelineQueue_OverflowEvent;

            // Gives CheckPipeline2State an inactive state to read before part 2 has ever run.
            ResetPipeline2State();
        }

        private void _pipelineQueue_OverflowEvent(object sender, OverflowEventArgs e)
        {
            OverflowEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Start Feed process
        /// </summary>
        public void StartFeed()
        {
            // Counters are created before the lock and before the threads that use them.
            // WaitForFeedStopped removes them again after both threads have ended.
            InitializePerformanceCounters();

            lock (this)
            {
                // Clears any earlier stop request and reopens the queue before the threads start,
                // so a pipeline can be started again after WaitForFeedStopped.
                FeedStarted = true;
                _stop = false;

                _pipelineQueue.Open();

                // Fps and frame size figures, together with the group statistics, start from zero
                // on every start.
                ResetStatistics();
                _statistics.Reset();

                _workerThreadPart1 = new Thread(ThreadFunctionPart1, RecorderConfig.Instance.Pipeline.LiveThreadMaxStackSize)
                {
                    Name = "Pipeline part1 - " + _device.Name + " " + _streamName + " [" + _device.Id + "]",
                    IsBackground = true
                };
                _workerThreadPart1.Start();

                // Part 2 is started only when plugins or a consumer exist at this moment. Adding
                // either one later has no effect until the feed is restarted.
                if (_plugins.Length > 0 || _mediaDbGopConsumer != null)
                {
                    _workerThreadPart2 = new Thread(ThreadFunctionPart2, RecorderConfig.Instance.Pipeline.ProcessingThreadMaxStackSize)
                    {
                        Name = "Pipeline part2 - " + _device.Name + " " + _streamName + " [" + _device.Id + "]",
                        IsBackground = true
                    };
                    _workerThreadPart2.Start();
                }
            }
        }

        /// <summary>
        /// Stop data/event flow.
        /// </summary>
        public void StopFeed()
        {
            // Only signals the stop and does not wait for it. Both loops test _stop between
            // passes, so the stream and the queue are signalled as well, giving threads waiting in
            // GetNextFrame or GetFrameFromQueue the chance to return and see the flag.
            lock (this)
            {
                FeedStarted = false;
                _stop = true;
                _mediaStream?.ReleaseFrameThread();
                _pipelineQueue.SignalStop();
            }
        }

        /// <summary>
        /// Wait for worker thread stop
        /// </summary>
        public void WaitForFeedStopped()
        {
            Recorder.Instance.Logger.LogDebug("Waiting for feed stopped. Device id: {0}", _device.Id);
            // Must follow StopFeed: the threads leave their loops only once _stop is set, so Join
            // would otherwise wait until a worker fails. The lock is held for the whole wait, so
            // StopFeed cannot run until this returns.
            lock (this)
            {
                if (_workerThreadPart1 != null)
                {
                    // Part 1 is joined before part 2. The queue is closed and the counters removed
                    // only after both threads have ended, so neither thread uses them afterwards.
                    _workerThreadPart1.Join();
                    _workerThreadPart1 = null;
                }
                Recorder.Instance.Logger.LogDebug("Waiting for feed stopped - driver thread stopped. Device id: {0}", _device.Id);

                if (_workerThreadPart2 != null)
                {
                    _workerThreadPart2.Join();
                    _workerThreadPart2 = null;
                }
                Recorder.Instance.Logger.LogDebug("Waiting for feed stopped - database thread stopped. Device id: {0}", _device.Id);

                _pipelineQueue.Close();

                DeinitializePerformanceCounters();
            }
            Recorder.Instance.Logger.LogDebug("Wait for feed stopped complete. Device id: {0}", _device.Id);
        }

        private void InitializePerformanceCounters()
        {
            _pcFPSPart1 = PipelinePerformance.CreateFpsCounterPart1(_device.Name, _streamName, _device.Id);
            _pcKeyFPSPart1 = PipelinePerformance.CreateKeyFpsCounterPart1(_device.Name, _streamName, _device.Id);
            _pcFPSPart2 = PipelinePerformance.CreateFpsCounterPart2(_device.Name, _streamName, _device.Id);
            _pcAvgLiveFeedConsumer = PipelinePerformance.CreateAverageLiveFeedConsumer(_device.Name, _streamName, _device.Id);
            _pcAvgLiveFeedConsumerBase = PipelinePerformance.CreateAverageLiveFeedConsumerBase(_device.Name, _streamName, _device.Id);
            _pcAvgPlugins = PipelinePerformance.CreateAveragePlugins(_device.Name, _streamName, _device.Id);
            _pcAvgPluginsBase = PipelinePerformance.CreateAveragePluginsBase(_device.Name, _streamName, _device.Id);
            _pcAvgGOPConsumer = PipelinePerformance.CreateAverageGobConsumer(_device.Name, _streamName, _device.Id);
            _pcAvgGOPConsumerBase = PipelinePerformance.CreateAverageGobConsumerBase(_device.Name, _streamName, _device.Id);
            _pcAvgFrameSize = PipelinePerformance.CreateAverageFrameSize(_device.Name, _streamName, _device.Id);
            _pcAvgFrameSizeBase = PipelinePerformance.CreateAverageFrameSizeBase(_device.Name, _streamName, _device.Id);
        }

        private void DeinitializePerformanceCounters()
        {
            _pcFPSPart1?.RemoveInstanceAndDispose();
            _pcKeyFPSPart1?.RemoveInstanceAndDispose();
            _pcFPSPart2?.RemoveInstanceAndDispose();
            _pcAvgLiveFeedConsumer?.RemoveInstanceAndDispose();
            _pcAvgLiveFeedConsumerBase?.RemoveInstanceAndDispose();
            _pcAvgPlugins?.RemoveInstanceAndDispose();
            _pcAvgPluginsBase?.RemoveInstanceAndDispose();
            _pcAvgGOPConsumer?.RemoveInstanceAndDispose();
            _pcAvgGOPConsumerBase?.RemoveInstanceAndDispose();
            _pcAvgFrameSize?.RemoveInstanceAndDispose();
            _pcAvgFrameSizeBase?.RemoveInstanceAndDispose();
        }

        /// <summary>
        /// Flush the buffers in the pipeline. The current contents will be removed from the queues on both side
        /// Any stream data that have already been recording in MediaDb, will remain.
        ///
        /// PipelineQueue is flushed (set in idle mode without need to clear queues) for sync
        /// </summary>
        public void FlushPipeline(bool waitForData)
        {
            lock (this)
            {
                // Has an effect only while part 1 holds an open stream; waitForData is passed to
                // the stream unchanged.
                _mediaStream?.FlushStream(waitForData);
            }
        }

        /// <summary>
        /// Body of the part 1 thread. It opens the stream on this thread and loops until _stop is
        /// set. An exception is logged and rethrown out of the thread, and the finally blocks then
        /// stop and release the stream and dispose the collector.
        /// </summary>
        internal void ThreadFunctionPart1()
        {
            PipelineEventSource.Instance.Pipeline1_Thread_Start(_device, _streamName);

            DateTime lastErrorTime = DateTime.MinValue;
            DateTime lastInfoTime = DateTime.MinValue;

            // Declared outside both try blocks so the outer finally can dispose whichever
            // collector exists last, including one rebuilt after a native fault.
            IFrameCollector frameCollector = null;

            TimeSpan audioBurstDelay = RecorderConfig.Instance.Pipeline.AudioBurstDelay;
            try
            {
                try
                {
                    frameCollector = FrameCollectorFactory.CreateFrameCollector(_device.DeviceType);
                    var frameList = new List<GenericFrame>();
                    var frameGroupList = new List<GenericGop>();
                    _mediaStream = _mediaStreamDevice.CreateStream(StreamHwid, _device.Name, _streamName);
                    _mediaStream.StartFeed();

                    // Primary stream track starts automatic edge recording by default
                    bool startAutomaticRetrieval = StreamInfo.IsPrimaryTrack && _device.IsAutoEdgeRetrievalEnabled;
                    // startAutomaticRetrieval is true at most until the first real frame, and it
                    // is set again whenever a null frame arrives while the primary stream is still
                    // running.
                    while (!_stop)
                    {
                        // Call Application Insights live metrics here at intervals not to disturb the media data path
                        PipelineEventSource.Instance.Pipeline1_Thread_Info(_device, _streamName, ref lastInfoTime);
                        PipelineEventSource.Instance.Pipeline1_Processing_Start();

                        // While the recorder is closing no frames are read; the thread waits until
                        // either the stop flag is set or closing ends, and then starts a new pass.
                        if (Recorder.Instance.IsClosing)
                        {
                            WaitForStopWhileRecorderIsClosing();
                            PipelineEventSource.Instance.Pipeline1_Processing_Stop();
                            continue; // skip rest of loop
                        }

                        // This runs before the possibly blocking GetNextFrame, so the check
                        // happens at most once per frame or null frame returned by the stream.
                        CheckPipeline2State();

                        using (var oneFrame = _mediaStream.GetNextFrame())
                        {
                            PipelineEventSource.Instance.Pipeline1_RawFrameReceived(oneFrame);
                            if (oneFrame == null)
                            {
                                // A null frame while the primary stream reports Running means the
                                // feed resumed, so edge retrieval is armed again for the next real
                                // frame.
                                if (StreamInfo.IsPrimaryTrack && _mediaStream.State == StreamState.Running)
                                { // Start edge retrieval if camera went from stop to start
                                    startAutomaticRetrieval = _device.IsAutoEdgeRetrievalEnabled;
                                }

                                // A null frame becomes a single NullKeyframe that tells consumers
                                // and part 2 that the stream broke. The collector's flush moves
                                // any groups it still holds into frameGroupList so they are
                                // counted and released below.
                                frameList.Clear();
                                frameList.Add(new NullKeyframe());
                                frameCollector.Flush(frameGroupList);
                            }
                            else
                            {
                                try
                                {
                                    var returnCode = frameCollector.AddFrame(oneFrame, frameList, frameGroupList);
                                    // lastErrorTime holds the earliest time the next error may be
                                    // logged. It starts at MinValue so the first failure is
                                    // logged, and after that at most one line is logged per
                                    // minute.
                                    if (returnCode != 0 && lastErrorTime < DateTime.UtcNow)
                                    {
                                        _device.LogError("Unable to add one or more frames to the frame collector (Logged only once a minute). Error code = " + returnCode.ToString(CultureInfo.InvariantCulture));
                                        lastErrorTime = DateTime.UtcNow + TimeSpan.FromMinutes(1);
                                    }
                                }
                                catch (SEHException sehException)
                                {
                                    // A native fault inside the collector is logged, and the
                                    // collector is replaced by a new one. A NullKeyframe is then
                                    // dispatched so consumers and part 2 treat it as a stream
                                    // break, and pending completed groups are discarded.
                                    _device.LogException(sehException, _streamName);
                                    // Try s a fix for TFS issue 151122
                                    frameCollector.Dispose();
                                    frameCollector = FrameCollectorFactory.CreateFrameCollector(_device.DeviceType);
                                    frameList.Clear();
                                    frameList.Add(new NullKeyframe());
                                    frameGroupList.Clear();
                                }
                            }
                        } // using(oneFrame)

                        // Each frame, real or NullKeyframe, goes to the live consumers, to the
                        // statistics and, while part 2 runs, to the queue, in that order.
                        for (int i = 0; i < frameList.Count; i++)
                        {
                            var frame = frameList[i];
                            PipelineEventSource.Instance.Pipeline1_DispatchingDecodableFrameStart(frame);

                            if (!frame.IsNullKeyframe)
                            {
                                // Frames are checked for strictly increasing time. A frame with an
                                // equal or earlier timestamp is still dispatched, but it is logged
                                // and does not move _lastFrameTime back.
                                if (_lastFrameTime >= frame.Timestamp)
                                    _device.LogError(FormattableString.Invariant($"Pipeline 1 - Frames received back or equal in time, lastest: {_lastFrameTime:dd/MM/yyyy HH:mm:ss.fff} current: {frame.Timestamp:dd/MM/yyyy HH:mm:ss.fff}"));
                                else
                                    _lastFrameTime = frame.Timestamp;

                                if (StreamInfo.IsPrimaryTrack)
                                { // Job registration is separated from media receiving to not disturb the media path
                                    // Jobs are registered once, with the first real frame's
                                    // timestamp as the end of the gap to fetch, and then disarmed.
                                    if (startAutomaticRetrieval)
                                    {
                                        _device.LogDebug("Pipeline.ThreadFunctionPart1: Signal automatic edge retrieval");
                                        RegisterEdgeStorageJobs(_device.Hardware.Id, _device.Id, StreamHwid, frame.Timestamp);
                                        startAutomaticRetrieval = false;
                                    }

                                    _device.MediaStreamHandler.SetLastFrameTimestamp(frame.Timestamp);
                                }

                                if (frame.IsKeyframe)
                                {
                                    // On keyframes from the two listed device types, this thread
                                    // sleeps for the configured delay, which holds back every
                                    // later frame in this pass.
                                    if (_deviceType == DeviceTypeEnum.iPIX_Megapixel ||
                                        _deviceType == DeviceTypeEnum.iPIX_OmniMountSub)
                                    {
                                        Thread.Sleep(audioBurstDelay); // works around hardware bug where audio is delayed vs video
                                    }
                                }

                                //
                                // Distribute to live feed consumers
                                //
                                {
                                    var liveFeedConsumerDefault = LiveFeedConsumerDefault;
                                    var liveFeedConsumerSpecific = LiveFeedConsumerSpecific;
                                    var feedStatistics = LiveFeedConsumerStatistics;
                                    if (liveFeedConsumerDefault != null || liveFeedConsumerSpecific != null || feedStatistics != null)
                                    {
                                        // The timing covers all three consumers together and feeds
                                        // the average counter and its base, which are updated as a
                                        // pair.
                                        var watch = PerformanceCounterCategoryBase.QueryPerformanceCounter();

                                        liveFeedConsumerDefault?.PutFrame(frame);
                                        liveFeedConsumerSpecific?.PutFrame(frame);
                                        feedStatistics?.PutFrame(frame);

                                        var consumerMicroSec = 1000 * (PerformanceCounterCategoryBase.QueryPerformanceCounter() - watch);
                                        _pcAvgLiveFeedConsumer.IncrementBy(consumerMicroSec);
                                        _pcAvgLiveFeedConsumerBase.Increment();
                                    }
                                }

                                // Updated before the event so the event carries fps figures that
                                // include this frame.
                                UpdateStatistics(frame);

                                // Only the live default stream or the primary track raises
                                // MediaReceived. Other streams of the device feed just the
                                // consumers and part 2.
                                if (StreamInfo.LiveDefault || StreamInfo.IsPrimaryTrack)
                                {
                                    OnMediaReceived(this, new MediaReceivedEventArgs(
                                        _device.Id, StreamHwid, frame, LastKnownAverageFrameSize, LastKnownActualFps,
                                          StreamInfo.LiveDefault, StreamInfo.IsPrimaryTrack));
                                }
                            }
                            else
                            {
                                // On a stream break the consumers drop buffered frames with true.
                                // The finally block below uses false when the feed itself ends.
                                var liveFeedConsumerDefault = LiveFeedConsumerDefault;
                                liveFeedConsumerDefault?.ClearFrames(true);
                                var liveFeedConsumerSpecific = LiveFeedConsumerSpecific;
                                liveFeedConsumerSpecific?.ClearFrames(true);
                                var feedStatistics = LiveFeedConsumerStatistics;
                                feedStatistics?.ClearFrames(true);
                            }

                            // 20160516 Need to re-supply all properties at every burst
                            if (_part2Active)
                            {
                                // Captured only on real keyframes, so part 2 gets the stream's fps
                                // and keyframe interval as they were at the latest group start.
                                if (frame.IsKeyframe && (!frame.IsNullKeyframe))
                                {
                                    _settingsFps4Pipeline2 = _mediaStream.SettingsFps;
                                    _keyframeInterval4Pipeline2 = _mediaStream.KeyframeInterval;
                                }

                                // Every frame, the NullKeyframe included, is queued, because part
                                // 2 needs it to close the open group and break the recorded
                                // sequence.
                                _pipelineQueue.PutFrameInQueue(frame);
                            }

                            // Calculate some Performance counters using lightweight QPC
                            if (!frame.IsNullKeyframe)
                            {
                                // Counters count real frames only. A break instead resets the fps,
                                // frame size and group statistics, so averages never span a gap.
                                _pcFPSPart1.Increment();

                                if (frame.IsKeyframe)
                                    _pcKeyFPSPart1.Increment();

                                _pcAvgFrameSize.IncrementBy((long)frame.FrameDataView.Length);
                                _pcAvgFrameSizeBase.Increment();
                            }
                            else
                            {
                                ResetStatistics();
                                _statistics.Reset();
                            }
                            PipelineEventSource.Instance.Pipeline1_DispatchingDecodableFrameStop();
                        }

                        // Groups completed by the collector update the average frame size and the
                        // group statistics. DecrementReferenceCount then releases the reference
                        // the list held.
                        for (int i = 0; i < frameGroupList.Count; i++)
                        {
                            var gop = frameGroupList[i];
                            PipelineEventSource.Instance.Pipeline1_ClearingCompletedFrameGroupStart(gop);

                            UpdateStatistics(gop);
                            _statistics.AddGopInfo(gop.BeginTimestamp, gop.EndTimestamp, (int)gop.FrameCount, gop.DataSize);
                            gop.DecrementReferenceCount();

                            PipelineEventSource.Instance.Pipeline1_ClearingCompletedFrameGroupStop();
                        }
                        frameGroupList.Clear();

                        PipelineEventSource.Instance.Pipeline1_Processing_Stop();
                    }
                }
                catch (Pipeline2NotRunningException e)
                {
                    // Both catches log and rethrow, so any failure ends this thread after the
                    // finally blocks have stopped and released the stream.
                    _device.LogException(e, this._streamName);
                    throw;
                }
                catch (Exception exception)
                {
                    _device.LogException(exception, _streamName);
                    throw;
                }
                finally
                {
                    //
                    // Notify live all consumers that we are stopping feed in case they write in own threads
                    //
                    {
                        // The consumers are told with false that the feed is ending, so those that
                        // write on their own threads can stop.
                        var liveFeedConsumerDefault = LiveFeedConsumerDefault;
                        liveFeedConsumerDefault?.ClearFrames(false);

                        var liveFeedConsumerSpecific = LiveFeedConsumerSpecific;
                        liveFeedConsumerSpecific?.ClearFrames(false);

                        var feedStatistics = LiveFeedConsumerStatistics;
                        feedStatistics?.ClearFrames(false);
                    }

                    // The stream is released through the factory and the field set to null, so a
                    // later StartFeed opens a new stream and FlushPipeline does nothing meanwhile.
                    _mediaStream.StopFeed();
                    _mediaStreamDevice.ReleaseStream(_mediaStream.StreamHwid);
                    _mediaStream = null;
                    PipelineEventSource.Instance.Pipeline1_Thread_Stop(_device, _streamName);
                }
            }
            finally
            {
                // This runs after the stream cleanup, so the collector is disposed even if
                // stopping or releasing the stream throws.
                frameCollector?.Dispose();
            }
        }

        /// <summary>
        /// Body of the part 2 thread. It dequeues frames and keeps one open group, closed by the
        /// next keyframe. A closed group goes to the plugins and then to the consumer, and every
        /// frame then goes to the plugins one by one.
        /// </summary>
        internal void ThreadFunctionPart2()
        {
            PipelineEventSource.Instance.Pipeline2_Thread_Start(_device, _streamName);

            DateTime lastInfoTime = DateTime.MinValue;

            FrameGroup currentFrameGroup = null;
            try
            {
                // Part 1 starts queueing only once this is set, so frames produced before part 2
                // is ready are never queued.
                _part2Active = true;

                while (!_stop)
                {
                    // Call Application Insights live metrics here at intervals not to disturb the media data path
                    PipelineEventSource.Instance.Pipeline2_Thread_Info(_device, _streamName, ref lastInfoTime);
                    PipelineEventSource.Instance.Pipeline2_Processing_Start();

                    if (Recorder.Instance.IsClosing)
                    {
                        WaitForStopWhileRecorderIsClosing();
                        PipelineEventSource.Instance.Pipeline2_Processing_Stop();
                        continue; // skip rest of loop
                    }

                    // Normally "off"
                    ResetPipeline2State();

                    // The state was set inactive just before this call, so time spent waiting here
                    // for a frame does not count toward the busy limit.
                    GenericFrame frame = _pipelineQueue.GetFrameFromQueue();
                    PipelineEventSource.Instance.Pipeline2_FrameDequeued(frame);

                    // A null result or a stop request ends the pass without touching the open
                    // group; the loop then tests _stop again.
                    if (_stop || frame == null)
                    {
                        PipelineEventSource.Instance.Pipeline2_Processing_Stop();
                        continue;
                    }

                    // Guard code only. In case blocked in other writes it remains inactive
                    SetPipeline2StateActive();

                    if (!frame.IsNullKeyframe)
                    {
                        _pcFPSPart2.Increment();
                    }

                    // A keyframe, real or NullKeyframe, closes the open group before anything else
                    // happens. The group holds the previous keyframe and every frame added after
                    // it, and is sent to the plugins and then to the consumer.
                    if (frame.IsKeyframe)
                    {
                        if (currentFrameGroup != null)
                        {
                            PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Start(currentFrameGroup);
                            lock (_pluginsLock)
                            {
                                try
                                {
                                    for (int i = 0; i < _plugins.Length; i++)
                                    {
                                        var plugin = _plugins[i];
                                        try
                                        {
                                            PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Plugin_Start();
                                            // Each plugin gets its own array copy of the closed
                                            // group. An exception in one plugin is logged and
                                            // skips the plugins after it for this group only.
                                            plugin.AddMetadataDelayed(currentFrameGroup.ToArray());
                                        }
                                        finally
                                        {
                                            PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Plugin_Stop();
                                        }
                                    }
                                }
                                catch (OutOfMemoryException)
                                {
                                    throw;
                                }
                                catch (Exception e)
                                {
                                    _device.LogException(e, _streamName);
                                }
                            }

                            lock (_mediaDbGopConsumerLock)
                            {
                                var watch = PerformanceCounterCategoryBase.QueryPerformanceCounter();
                                if (_mediaDbGopConsumer != null)
                                {
                                    PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Consumer_Start();
                                    try
                                    {
                                        // Config updates are applied just before each group is
                                        // written, so a change takes effect at the next group
                                        // boundary.
                                        _mediaDbGopConsumer.CheckForAndApplyConfigUpdates();
                                        _mediaDbGopConsumer.PutFrameGroup(currentFrameGroup, _settingsFps4Pipeline2, _keyframeInterval4Pipeline2);
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch (Exception e)
                                    {
                                        _device.LogException(e, _streamName);
                                    }

                                    // A NullKeyframe marks a stream break, so the recorded
                                    // sequence is ended at the closed group's end time instead of
                                    // joining the next group to it.
                                    if (frame.IsNullKeyframe)
                                    {
                                        try
                                        {
                                            _mediaDbGopConsumer.BreakSequence(currentFrameGroup.EndTimestamp);
                                        }
                                        catch (OutOfMemoryException)
                                        {
                                            throw;
                                        }
                                        catch (Exception e)
                                        {
                                            _device.LogException(e, _streamName);
                                        }
                                    }
                                    PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Consumer_Stop();
                                }
                                var recorderConsumerMicroSec = 1000 * (PerformanceCounterCategoryBase.QueryPerformanceCounter() - watch);
                                _pcAvgGOPConsumer.IncrementBy(recorderConsumerMicroSec);
                                _pcAvgGOPConsumerBase.Increment();
                            }

                            // After the plugins and the consumer are done, the group's references
                            // on all its frames are released.
                            currentFrameGroup.DecrementReferenceCountAllFrames();
                            currentFrameGroup = null;
                            PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Stop();
                        }

                        // Only a real keyframe opens a new group. After a NullKeyframe no group is
                        // open until the next real keyframe arrives.
                        if (!frame.IsNullKeyframe)
                        {
                            currentFrameGroup = new FrameGroup(frame);
                        }
                    }
                    else if (currentFrameGroup != null)
                    {
                        // A delta frame joins the open group, whose frame references are released
                        // when the group closes or when this thread ends.
                        currentFrameGroup.Add(frame);
                    }
                    else
                    {
                        // No group is open, as after a stream break, so the frame cannot be
                        // decoded; it is dropped and its queue reference released.
                        frame.DecrementReferenceCount();
                        PipelineEventSource.Instance.Pipeline2_Processing_Stop();
                        continue;
                    }

                    //
                    // Next goes with each frame
                    //
                    lock (_pluginsLock)
                    {
                        var watch = PerformanceCounterCategoryBase.QueryPerformanceCounter();
                        try
                        {
                            for (int i = 0; i < _plugins.Length; i++)
                            {
                                try
                                {
                                    PipelineEventSource.Instance.Pipeline2_ProcessFrame_Plugin_Start();
                                    // Every frame that reaches this point goes to each plugin in
                                    // ProcessOrder, keyframes included. A NullKeyframe is passed
                                    // as null so plugins can tell a break from a frame.
                                    _plugins[i].ProcessFrame(frame.IsNullKeyframe ? null : frame);
                                }
                                finally
                                {
                                    PipelineEventSource.Instance.Pipeline2_ProcessFrame_Plugin_Stop();
                                }
                            }
                            var processMicroSec = 1000 * (PerformanceCounterCategoryBase.QueryPerformanceCounter() - watch);
                            _pcAvgPlugins.IncrementBy(processMicroSec);
                            _pcAvgPluginsBase.Increment();
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            _device.LogException(e, _streamName);
                        }
                    }
                    PipelineEventSource.Instance.Pipeline2_Processing_Stop();
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown out of the thread. Any other exception is only logged
                // and ends part 2 while part 1 keeps running, and part 1 stops queueing because
                // _part2Active is cleared below.
                throw;
            }
            catch (Exception exception)
            {
                _device.LogException(exception, _streamName);
            }
            finally
            {
                // Marked inactive so part 1 does not count time after this thread has ended as
                // part 2 being busy.
                ResetPipeline2State();

                lock (_mediaDbGopConsumerLock)
                {
                    if (_mediaDbGopConsumer != null)
                    {
                        try
                        {
                            // The consumer drops its prebuffer and ends its sequence at the
                            // current time. The frames still in the open group are released below
                            // without being written.
                            _mediaDbGopConsumer.ClearPrebuffer();
                            _mediaDbGopConsumer.BreakSequence(DateTime.UtcNow);
                        }
                        catch (Exception e)
                        {
                            _device.LogException(e, _streamName);
                        }
                    }
                }

                // The flag is cleared before the queue is emptied, so part 1 stops adding frames
                // to a queue nobody reads any more.
                _part2Active = false;
                _pipelineQueue.EmptyQueue(); // not part of the drive loop, missed upon restarts
                currentFrameGroup?.DecrementReferenceCountAllFrames();
                currentFrameGroup = null;
                PipelineEventSource.Instance.Pipeline2_Thread_Stop(_device, _streamName);
            }
        }

        /// <summary>
        /// Polls every 100 ms and returns when a stop is requested or the recorder is no longer
        /// closing. The caller's loop then tests _stop again.
        /// </summary>
        private void WaitForStopWhileRecorderIsClosing()
        {
            while (!_stop && Recorder.Instance.IsClosing)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Registers edge retrieval jobs for time this recorder did not record, ending at
        /// currentFrameTimestamp. On a failover server one job is always registered, from the last
        /// stored frame or, when there is none, from the startup point. Elsewhere nothing is
        /// registered without a last stored frame.
        /// </summary>
        private void RegisterEdgeStorageJobs(Guid hardwareId, Guid deviceId, StreamHwid streamHwid, DateTime currentFrameTimestamp)
        {
            // Start edge storage retrieval tasks for the (edge) recording gap from
            // previous recorder run

            if (!_device.IsAutoEdgeRetrievalEnabled)
                return;

            var lastFrameTimeAvailable = EdgeStorageManager.Instance.GetLastFrameTime(deviceId, out DateTime lastFrameTimestamp);
            var recorderStartTime = EdgeStorageManager.Instance.GetRecorderStartTime();
            // The startup point is the recorder start time less StartupRetrieveSeconds. For
            // example, with 30 seconds and a start at 10:00:00, it is 09:59:30.
            var startupRetrievalTimestamp = recorderStartTime.AddSeconds(-RecorderConfig.Instance.EdgeStorage.StartupRetrieveSeconds);

            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                if (lastFrameTimeAvailable)
                {
                    EdgeStorageManager.Instance.TryRegisterJob(hardwareId, deviceId, streamHwid, lastFrameTimestamp, currentFrameTimestamp, false);
                }
                else
                {
                    EdgeStorageManager.Instance.TryRegisterJob(hardwareId, deviceId, streamHwid, startupRetrievalTimestamp, currentFrameTimestamp, false);
                }
                return;
            }

            if (!lastFrameTimeAvailable)
            {
                // no lastFrame? huh?
                return;
            }

            // Without a failover server one job covers the whole gap from the last stored frame to
            // now. It is skipped when retrieval on startup is disabled and the last frame predates
            // this recorder start.
            var primary = Recorder.Instance.HasFailoverServer();
            if (!primary)
            {
                // Only do local edge playback when server does not have failover server

                if (RecorderConfig.Instance.EdgeStorage.DisableAutomaticRetrievalOnStartup && lastFrameTimestamp < recorderStartTime)
                {
                    return;
                }
                EdgeStorageManager.Instance.TryRegisterJob(hardwareId, deviceId, streamHwid, lastFrameTimestamp, currentFrameTimestamp, false);
                return;
            }

            // Keeps the recorder runs that stopped after the last stored frame. For example, with
            // the last frame at 08:50, a run that stopped at 09:00 and another from 10:00 to
            // 11:00, both runs are kept.
            var recorderStopStartPairsAfterLastFrame = EdgeStorageManager.Instance.GetRecorderStartStopSequences()
                                                                                  .Where(r => lastFrameTimestamp < r.StopTime);

            if (!recorderStopStartPairsAfterLastFrame.Any())
            {
                EdgeStorageManager.Instance.TryRegisterJob(hardwareId, deviceId, streamHwid, lastFrameTimestamp, currentFrameTimestamp, false);
                return;
            }

            var firstStopPair = recorderStopStartPairsAfterLastFrame.First();
            // The first job runs from the last stored frame to the first kept stop, 08:50 to 09:00
            // in that example.
            EdgeStorageManager.Instance.TryRegisterJob(hardwareId, deviceId, streamHwid, lastFrameTimestamp, firstStopPair.StopTime, false);

            foreach (var pair in recorderStopStartPairsAfterLastFrame.Skip(1))
            {
                // Each later run gets a job from its padded start to its stop, for example 10:00
                // less StartupRetrieveSeconds up to 11:00.
                var paddedStart = pair.StartTime.AddSeconds(-RecorderConfig.Instance.EdgeStorage.StartupRetrieveSeconds);
                EdgeStorageManager.Instance.TryRegisterJob(hardwareId, deviceId, streamHwid, paddedStart, pair.StopTime, false);
            }

            // The final job covers the current run, from the padded start of this recorder up to
            // the frame that triggered the registration.
            EdgeStorageManager.Instance.TryRegisterJob(hardwareId, deviceId, streamHwid, startupRetrievalTimestamp, currentFrameTimestamp, false);
        }

        /// <summary>
        /// Clears the average frame size together with the fps figures. It runs on start and on
        /// every stream break, so the next event shows zeros until new data arrives.
        /// </summary>
        private void ResetStatistics()
        {
            LastKnownAverageFrameSize = 0;
            ResetFpsStatistics();
        }

        private void ResetFpsStatistics()
        {
            FpsCalculationFrameCount = 0;
            FpsCalculationFirstFrameTime = default(DateTime);
            LastKnownActualFps = 0.0;
            LastSequenceNo = 0;
        }

        /// <summary>
        /// Computes fps over sets of FpsCalculationFrameSpan consecutive frames. For example, if
        /// sequence numbers 41 then 42 arrive the set continues, but 41 then 44 restarts it. With
        /// 20 frames whose first and last lie 1.9 s apart, fps is 19 × 10,000,000 / 19,000,000 =
        /// 10.
        /// </summary>
        private void UpdateStatistics(GenericFrame newFrame)
        {
            if (newFrame.SequenceNumber != LastSequenceNo + 1)
            {
                ResetFpsStatistics();
            }
            LastSequenceNo = newFrame.SequenceNumber;

            if (FpsCalculationFrameCount == 0)
            {
                FpsCalculationFrameCount = 1;
                FpsCalculationFirstFrameTime = newFrame.Timestamp;
            }
            else
            {
                FpsCalculationFrameCount++;

                if (FpsCalculationFrameCount == FpsCalculationFrameSpan)
                {
                    var timeSpan = newFrame.Timestamp - FpsCalculationFirstFrameTime;

                    // A zero or negative span keeps the previous fps value, but the set still
                    // restarts with the next frame.
                    if (timeSpan.Ticks > 0)
                        LastKnownActualFps = (((FpsCalculationFrameSpan - 1) * 10000000.0) / timeSpan.Ticks);

                    FpsCalculationFrameCount = 0;
                    FpsCalculationFirstFrameTime = default(DateTime);
                }
            }
        }

        /// <summary>
        /// The average frame size is the group's data size divided by its frame count. For example,
        /// 300,000 bytes over 30 frames gives 10,000.
        /// </summary>
        private void UpdateStatistics(GenericGop gop)
        {
            LastKnownAverageFrameSize = gop.DataSize / Convert.ToUInt64(gop.FrameCount);
        }

        private void OnMediaReceived(object sender, MediaReceivedEventArgs e)
        {
            MediaReceivedEvent?.Invoke(sender, e);
        }

        /*
         * Consumer of frame murbler groups
         * o At most one consumer
         * o The pipeline does not need a consumer to process frames and frame groups
        */
        public void ConsumerSet(IMediaDbGopConsumer consumer)
        {
            // Throws if a consumer is already set, so a replacement needs ConsumerClear first.
            // Setting one after StartFeed does not start part 2 if it was not started then.
            lock (_mediaDbGopConsumerLock)
            {
                if (_mediaDbGopConsumer != null)
                    throw new InvalidOperationException("A Frame Group Consumer has already been set");
                _mediaDbGopConsumer = consumer;
            }
        }

        public void ConsumerClear()
        {
            lock (_mediaDbGopConsumerLock)
            {
                // Clearing the consumer under the lock means part 2 either finishes writing the
                // current group first or skips the consumer for all later groups.
                _mediaDbGopConsumer = null;
            }
        }

        public void PluginsAdd(Dictionary<Guid, PluginEntry> plugins)
        {
            lock (_pluginsLock)
            {
                // Replaces any earlier plugin set instead of adding to it, sorted by ProcessOrder.
                // The lock keeps part 2 from seeing the set change in the middle of a frame or
                // group.
                _plugins = plugins.Values.OrderBy(p => p.ProcessOrder).ToArray();
            }
        }

        public void PluginsClearAll()
        {
            lock (_pluginsLock)
            {
                // An empty array rather than null, so part 2's loops simply run zero times.
                _plugins = new PluginEntry[0];
            }
        }

        public PipelineStatisticsData GetPipelineStatisticsData()
        {
            // Returns the group statistics collected since the last start or stream break.
            return _statistics.GetStatistics();
        }

        public PipelineRecordingStatisticsData GetRecordingStatisticsData()
        {
            return _mediaDbGopConsumer.RecordingStatistics.GetStatistics();
        }

        IDriverDevice IPrivateDeviceUpdater.InternalIDeviceReference
        {
            set
            {
                // Only the streams opened after this call use the new device: part 1 creates and
                // releases its stream through this field.
                _mediaStreamDevice = (IMediaStreamDevice)value;
            }
        }
    }
}
