/*
 * Reads media frames from a device driver stream and fans them out on two background threads. The
 * part 1 thread pulls raw frames from the stream and turns them into decodable frames and
 * completed frame groups through a frame collector. It hands each frame to up to three live feed
 * handlers and to MediaReceivedEvent, keeps FPS and frame size statistics, and, while part 2 runs,
 * pushes every frame into a bounded PipelineQueue. The part 2 thread takes frames off that queue,
 * rebuilds groups that start at each keyframe, and gives them to the plugins and the single frame
 * group consumer. Part 1 also watches how long part 2 spends on one frame through a shared
 * Pipeline2State. Callers use StartFeed, then StopFeed followed by WaitForFeedStopped, and must
 * attach consumers and plugins before StartFeed for part 2 to be started.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Vms.Utilities.Diagnostics;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.Utilities.Diagnostics;
using VideoOS.Recorder.Tracing;
using PerformanceCounterCategoryBase = VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterCategoryBase;

namespace VideoOS.Recorder.ObjectModel.Processors
{
    /// <summary>
    /// Pipeline handles all major work for reading data from a driver stream, decompressing to raw images (for video)
    /// and forwards these images to different consumers (real-time and playback consumers). The pipeline utilize two
    /// seperate worker threads to do all work.
    /// </summary>
    internal class Pipeline : IPrivateDeviceUpdater
    {
        /// <summary>
        /// Kept above 1 because UpdateStatistics computes a rate only when the running count equals
        /// this value, and the first frame has already set the count to 1. With a value of 1 the
        /// count would pass it and no rate would ever be produced. With 20 the rate spans 19 frame
        /// intervals.
        /// </summary>
        private static int FpsCalculationFrameSpan = 20;   // Number of frames to use for FPS statistics (must be larger than 1)

        /// <summary>
        /// Owning device; supplies the name, id, hardware, definition, logging and media stream
        /// handler used by both threads.
        /// </summary>
        private Device _device;

        /// <summary>
        /// Checked on every keyframe in part 1 to decide whether the audio burst delay applies.
        /// </summary>
        private DeviceTypeEnum _deviceType;             // Saved for device definition and DeviceType

        /// <summary>
        /// Source of media streams: part 1 creates its stream from it on start and releases the
        /// stream on exit. Replaced through IPrivateDeviceUpdater.
        /// </summary>
        private IMediaStreamDevice _mediaStreamDevice;
        /// <summary>
        /// Set by the part 1 thread after it creates the stream, and set to null in that thread's
        /// finally block. It is volatile so that StopFeed, FlushPipeline and part 2 see the latest
        /// value; readers copy it to a local before the null check so it cannot change between
        /// check and use.
        /// </summary>
        private volatile IMediaStream _mediaStream;
        private string _streamName;

        /// <summary>
        /// At most one group consumer; every access except the check in StartFeed goes through
        /// _frameGroupConsumerLock.
        /// </summary>
        private IMediaDbGopConsumer _frameGroupConsumer;

        /// <summary>
        /// Part 1 reads the stream. Part 2 is created only when plugins or a consumer exist at
        /// StartFeed time. WaitForFeedStopped joins and clears both.
        /// </summary>
        private Thread _workerThreadPart1, _workerThreadPart2; // Thread that cares about media feeding
        /// <summary>
        /// Set by StopFeed and read by both loops at the top of each pass and by
        /// WaitForStopWhileRecorderIsClosing; volatile so the worker threads see the change without
        /// a lock.
        /// </summary>
        private volatile bool _stop;

        /// <summary>
        /// Hand-off from part 1 to part 2, bounded by the configured frame and byte limits; its
        /// overflow is forwarded through OverflowEvent.
        /// </summary>
        private PipelineQueue<GenericFrame> _pipelineQueue;
        /// <summary>
        /// True only while the part 2 thread is inside its work. Part 1 enqueues frames only while
        /// this is set, so frames do not pile up in the queue when part 2 is absent or has ended.
        /// </summary>
        private volatile bool _part2Active;

        // Performance Counters
        private PerformanceCounterHelper _pcFPSPart1;
        /// <summary>
        /// Counters are created in StartFeed and disposed in WaitForFeedStopped. The worker threads
        /// increment them without null checks, so StartFeed must create them before the threads
        /// start. Each average counter is paired with a Base counter that counts the samples.
        /// </summary>
        private PerformanceCounterHelper _pcKeyFPSPart1;
        private PerformanceCounterHelper _pcFPSPart2;
        /// <summary>
        /// Average time per frame spent in the three live feed handlers, fed by part 1 together
        /// with its Base counter.
        /// </summary>
        private PerformanceCounterHelper _pcAvgLiveFeedConsumer;
        private PerformanceCounterHelper _pcAvgLiveFeedConsumerBase;
        /// <summary>
        /// Average time for one pass over all plugins for a single frame in part 2.
        /// </summary>
        private PerformanceCounterHelper _pcAvgPlugins;
        private PerformanceCounterHelper _pcAvgPluginsBase;
        /// <summary>
        /// Average time spent handing one closed group to the group consumer.
        /// </summary>
        private PerformanceCounterHelper _pcAvgGOPConsumer;
        private PerformanceCounterHelper _pcAvgGOPConsumerBase;
        /// <summary>
        /// Average frame payload size in bytes, fed by part 1 for every non-null frame.
        /// </summary>
        private PerformanceCounterHelper _pcAvgFrameSize;
        private PerformanceCounterHelper _pcAvgFrameSizeBase;

        /// <summary>
        /// Guards _plugins. Part 2 holds it for the whole plugin pass, so PluginsAdd and
        /// PluginsClearAll wait until the current frame or group has been processed.
        /// </summary>
        private object _pluginsLock = new object();
        /// <summary>
        /// Replaced as a whole array and never modified in place; it starts empty so Length checks
        /// never meet null.
        /// </summary>
        private PluginEntry[] _plugins = Array.Empty<PluginEntry>();

        /// <summary>
        /// Serialises ConsumerSet, ConsumerClear and part 2's use of the consumer, so the consumer
        /// cannot be removed in the middle of a PutFrameGroup call.
        /// </summary>
        private object _frameGroupConsumerLock = new object();
        /// <summary>
        /// Timestamp of the newest non-null frame part 1 has seen. It only moves forward and is not
        /// reset by StartFeed, so it carries over a restart of the feed.
        /// </summary>
        private DateTime _lastFrameTime = DateTime.MinValue;

        // Statistics
        private ulong LastKnownAverageFrameSize;
        /// <summary>
        /// FPS window state used by UpdateStatistics: the frames counted so far in the current
        /// window and the timestamp of its first frame. These and the fields below are written by
        /// the part 1 thread, and by StartFeed before it starts that thread.
        /// </summary>
        private int FpsCalculationFrameCount;
        private DateTime FpsCalculationFirstFrameTime;
        /// <summary>
        /// Last computed rate in frames per second. It keeps its previous value between windows and
        /// drops to 0 on a reset.
        /// </summary>
        private double LastKnownActualFps;
        /// <summary>
        /// Sequence number of the previous frame; a gap against it restarts the FPS window.
        /// </summary>
        private UInt16 LastSequenceNo;
        /// <summary>
        /// Accumulates per-group timing, frame count and size figures. It is reset on start and on
        /// every break in the feed, and read through GetPipelineStatisticsData.
        /// </summary>
        private PipelineStatistics _statistics;

        /// <summary>
        /// Replaced with a fresh instance on every change rather than mutated, so part 1 always
        /// reads an Active flag and a stopwatch that belong together.
        /// </summary>
        private volatile Pipeline2State _pipeline2State;
        /// <summary>
        /// Watchdog snapshot: whether part 2 is busy with a frame, and how long since it became
        /// busy or since the last log message.
        /// </summary>
        private class Pipeline2State  // just a tiny class to make the local state really local
        {
            /// <summary>
            /// Starts when the instance is created, so the elapsed time counts from the last
            /// SetPipeline2StateActive or ResetPipeline2State call.
            /// </summary>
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

            /// <summary>
            /// Called by CheckPipeline2State after it logs, so the next message needs another full
            /// period.
            /// </summary>
            public void RestartTimer()
            {
                stopwatch.Restart();
            }
        }
        /// <summary>
        /// Called by part 2 after it has taken a frame from the queue; starts the active-time clock
        /// for that frame.
        /// </summary>
        private void SetPipeline2StateActive()
        {
            _pipeline2State = new Pipeline2State(true);
        }

        /// <summary>
        /// Marks part 2 as idle, so time spent blocked on the queue is not counted by the watchdog.
        /// </summary>
        private void ResetPipeline2State()
        {
            _pipeline2State = new Pipeline2State(false);
        }

        /// <summary>
        /// Runs on the part 1 thread once per loop pass. With MaxActiveTimePipeline2 above zero, a
        /// part 2 busy longer than that limit makes it throw Pipeline2NotRunningException, which
        /// ends part 1. The exceptions are a MediaDb repair that is running or finished less than
        /// 20 minutes ago, or an attached debugger. With the limit at zero or below it only logs,
        /// once per five minutes. Example: limit 10 minutes, part 2 busy 11 minutes, last repair an
        /// hour ago: exception.
        /// </summary>
        private void CheckPipeline2State()
        {
            // Read once, so the Active check and ElapsedTime refer to the same instance even if
            // part 2 replaces it in between.
            Pipeline2State l = _pipeline2State;  // see local copy

            if (l.Active)
            {
                if (RecorderConfig.Instance.Pipeline.MaxActiveTimePipeline2 > TimeSpan.Zero)
                {
                    if (l.ElapsedTime() > RecorderConfig.Instance.Pipeline.MaxActiveTimePipeline2)
                    {
                        MediaDbRepairState state = Recorder.Instance.MediaDbRepairStatus.RepairState();
                        // During or shortly after a repair, a long processing time is tolerated:
                        // it warns and restarts the clock, so the next check fires only after
                        // another full limit.
                        if (state.IsRepairing || state.TimeSinceLastRepair < TimeSpan.FromMinutes(20))
                        {
                            _device.LogWarning("Pipeline 2 has been active for too long (MediaDb is repairing)");
                            l.RestartTimer();
                        }
                        else
                        {
                            // With a debugger attached nothing is logged or thrown and the clock
                            // keeps running, so the check repeats on every pass.
                            if (!Debugger.IsAttached)
                            {
                                _device.LogError("Pipeline 2 has been active for too long - throwing Pipeline2NotRunningException");
                                throw new Pipeline2NotRunningException("Pipeline 2 not running as expected");
                            }
                        }
                    }
                }
                else
                {
                    // Restarting the timer after each message keeps this to one log entry per five
                    // minutes for as long as part 2 stays busy.
                    if (l.ElapsedTime() > TimeSpan.FromMinutes(5))
                    {
                        MediaDbRepairState state = Recorder.Instance.MediaDbRepairStatus.RepairState();
                        if (state.IsRepairing)
                            _device.LogWarning("Pipeline 2 has been active for too long (MediaDb is repairing - logged every 5 minutes)");
                        else
                            _device.LogError("Pipeline 2 has been active for too long (logged every 5 minutes)");
                        l.RestartTimer();
                    }
                }
            }
        }

        #region Public properties and events

        /// <summary>
        /// Event for pipeline overflow
        /// </summary>
        public event EventHandler<OverflowEventArgs> OverflowEvent;

        /// <summary>
        /// Event for received media
        /// </summary>
        public event EventHandler<MediaReceivedEventArgs> MediaReceivedEvent;

        /// <summary>
        /// Return driver stream info used when creating this pipeline
        /// </summary>
        public StreamInfo StreamInfo { get; private set; }

        /// <summary>
        /// Return driver stream HWID created when creating this pipeline
        /// </summary>
        public StreamHwid StreamHwid { get; private set; }

        /// <summary>
        /// Return true if feed has been started
        /// </summary>
        public bool FeedStarted { get; private set; }

        /// <summary>
        /// Set or get specific consumer - set null for empty the consumer.
        /// </summary>
        public MediaFeedHandler LiveFeedConsumerSpecific { get; set; }

        /// <summary>
        /// Set or get the default consumer - set null for empty the consumer.
        /// </summary>
        public MediaFeedHandler LiveFeedConsumerDefault { get; set; }

        /// <summary>
        /// Set or get statistics consumer - set null for empty the consumer.
        /// </summary>
        public MediaFeedHandler LiveFeedConsumerStatistics { get; set; }

        /// <summary>
        /// Get driver stream name
        /// </summary>
        public string StreamName { [DebuggerStepThrough] get { return _streamName; } }

        /// <summary>
        /// Get if a Queue overflow have occurred
        /// </summary>
        public bool Overflow { [DebuggerStepThrough] get { return _pipelineQueue.Overflow; } }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="device">Device class</param>
        /// <param name="streamInfo">Driver stream information used for getting driver stream from device class.</param>
        public Pipeline(Device device, StreamInfo streamInfo)
        {
            // The definition is used only to look up a display name for this stream's hardware id.
            var deviceDefinition = device.GetDeviceDefinition();

            _device = device;

            _deviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);
            // The cast throws InvalidCastException when the internal device does not implement
            // IMediaStreamDevice.
            _mediaStreamDevice = (IMediaStreamDevice)device.InternalDevice;
            StreamInfo = streamInfo;

            // Created once, and reset on every start and on every break in the feed.
            _statistics = new PipelineStatistics();
            
            // Find stream name
            _streamName = "Default stream";

            // Falls back to the default name above when the device definition has no entry for
            // this hardware id. The name appears in thread names, counter names and log messages.
            StreamHwid = streamInfo.Hwid;
            if (deviceDefinition.Streams.TryGetValue(StreamHwid, out var streamDefinition))
            {
                _streamName = streamDefinition.DisplayNameResolved;
            }

            // The queue limits come from configuration and are fixed for the life of this
            // pipeline.
            _pipelineQueue = new PipelineQueue<GenericFrame>(_device.Name, _device.Id, StreamHwid, StreamName,
                RecorderConfig.Instance.Pipeline.MaxFramesInQueue,
                RecorderConfig.Instance.Pipeline.MaxBytesInQueue, device);
            // Subscribed once here, so queue overflow is reported for the whole life of the
            // pipeline.
            _pipelineQueue.OverflowEvent += _pipelineQueue_OverflowEvent;

            // Gives _pipeline2State an idle instance so CheckPipeline2State never reads null.
            ResetPipeline2State();

        }

        /// <summary>
        /// Raised by the queue; re-raised with this pipeline as sender, carrying the queue's
        /// hardware id and overflow flag.
        /// </summary>
        private void _pipelineQueue_OverflowEvent(object sender, ObjectModel.OverflowEventArgs e)
        {
            OverflowEvent?.Invoke(this, new OverflowEventArgs(e.StreamHwid, e.Overflow));
        }

        /// <summary>
        /// Start the pipeline/feed processing on a new thread.
        /// </summary>
        public void StartFeed()
        {
            // The counters are created before the threads exist because both threads use them
            // without null checks.
            InitializePerformanceCounters();
            lock (this)
            {
                FeedStarted = true;
                _stop = false;

                // Opened before the threads start so part 2 can dequeue as soon as it runs.
                _pipelineQueue.Open();

                // Clears the FPS and size figures and the GOP statistics, so a restarted feed does
                // not mix in numbers from the previous run.
                ResetStatistics();
                _statistics.Reset();

                // Part 1 is always started; its stack size comes from configuration.
                _workerThreadPart1 = new Thread(ThreadFunctionPart1, RecorderConfig.Instance.Pipeline.LiveThreadMaxStackSize);
                // The name includes device, stream and id so each pipeline's threads can be told
                // apart in a debugger.
                _workerThreadPart1.Name = "Pipeline part1 - " + _device.Name + " " + _streamName + " [" + _device.Id + "]";
                _workerThreadPart1.IsBackground = true;
                _workerThreadPart1.Start();

                // Part 2 exists only when something will consume its output at this moment. If
                // plugins or a consumer are attached later, part 2 is not started, _part2Active
                // stays false and part 1 never fills the queue, until the feed is stopped and
                // started again.
                if (_plugins.Length > 0 || _frameGroupConsumer != null)
                {
                    _workerThreadPart2 = new Thread(ThreadFunctionPart2, RecorderConfig.Instance.Pipeline.ProcessingThreadMaxStackSize);
                    _workerThreadPart2.Name = "Pipeline part2 - " + _device.Name + " " + _streamName + " [" + _device.Id + "]";
                    _workerThreadPart2.IsBackground = true;
                    _workerThreadPart2.Start();
                }
            }
        }

        /// <summary>
        /// Stop the pipeline/feed. Not all data in the pipeline will be delivered due to forced stop. Stop will return when
        /// the feed has been stopped, but before all pipeline information has been cleared.
        /// </summary>
        public void StopFeed()
        {
            // Does not wait; call WaitForFeedStopped afterwards to join the threads and release
            // the counters.
            lock (this)
            {
                FeedStarted = false;
                // The loops check this flag at the top of each pass. Part 2 also checks it right
                // after dequeuing and drops the frame it got.
                _stop = true;

                // Read once because part 1 may set _mediaStream to null in its finally block at
                // the same time. Null here means part 1 has not created the stream yet or has
                // already left its loop.
                IMediaStream ms = _mediaStream;  // use local copy 'outside' lock
                if (ms != null)
                    ms.ReleaseFrameThread();

                // Signalled after _stop is set, so whenever part 2 next comes back from the queue
                // it already sees the flag.
                _pipelineQueue.SignalStop();           // for DRARIVEL DK
            }
        }

        /// <summary>
        /// Wait for the two pipeline parts to be stopped - and the feeder, database and recorder thread are stopped.
        /// </summary>
        public void WaitForFeedStopped()
        {
          // Must follow StopFeed. The loops end only when _stop is set or an exception leaves
          // them, so Join would otherwise wait for as long as the feed runs.
          Recorder.Instance.Logger.LogDebug($"Waiting for feed stopped. Device id: {_device.Id}");
            // Holds the pipeline lock while joining, so StopFeed, StartFeed and FlushPipeline
            // block until both threads are gone.
            lock (this)
            {
                if (_workerThreadPart1 != null)
                {
                    // Part 1 is joined first; its finally block stops and releases the driver
                    // stream.
                    _workerThreadPart1.Join();
                    _workerThreadPart1 = null;
                }
                Recorder.Instance.Logger.LogDebug($"Waiting for feed stopped - driver thread stopped. Device id: {_device.Id}");
                if (_workerThreadPart2 != null)
                {
                  // Part 2's finally block clears the consumer prebuffer, ends the sequence and
                  // empties the queue before the thread returns.
                  _workerThreadPart2.Join();
                  _workerThreadPart2 = null;
                }
                Recorder.Instance.Logger.LogDebug($"Waiting for feed stopped - database thread stopped. Device id: {_device.Id}");
                // Closed only after both threads have ended, so neither can still be using the
                // queue.
                _pipelineQueue.Close();     // for DRARIVEL DK

                // Counters are disposed last, when no thread can increment them any more.
                DeinitializePerformanceCounters();
            }

            Recorder.Instance.Logger.LogDebug($"Wait for feed stopped complete. Device id: {_device.Id}");
        }

        /// <summary>
        /// Creates one instance of every counter, each named by device name, stream name and device
        /// id.
        /// </summary>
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

        /// <summary>
        /// The null checks cover a pipeline whose feed was never started. The fields keep their
        /// disposed instances until the next StartFeed replaces them.
        /// </summary>
        private void DeinitializePerformanceCounters()
        {
            if (_pcFPSPart1 != null)
                _pcFPSPart1.RemoveInstanceAndDispose();
            if (_pcKeyFPSPart1 != null)
                _pcKeyFPSPart1.RemoveInstanceAndDispose();
            if (_pcFPSPart2 != null)
                _pcFPSPart2.RemoveInstanceAndDispose();
            if (_pcAvgLiveFeedConsumer != null)
                _pcAvgLiveFeedConsumer.RemoveInstanceAndDispose();
            if (_pcAvgLiveFeedConsumerBase != null)
                _pcAvgLiveFeedConsumerBase.RemoveInstanceAndDispose();
            if (_pcAvgPlugins != null)
                _pcAvgPlugins.RemoveInstanceAndDispose();
            if (_pcAvgPluginsBase != null)
                _pcAvgPluginsBase.RemoveInstanceAndDispose();
            if (_pcAvgGOPConsumer != null)
                _pcAvgGOPConsumer.RemoveInstanceAndDispose();
            if (_pcAvgGOPConsumerBase != null)
                _pcAvgGOPConsumerBase.RemoveInstanceAndDispose();
            if (_pcAvgFrameSize != null)
                _pcAvgFrameSize.RemoveInstanceAndDispose();
            if (_pcAvgFrameSizeBase != null)
                _pcAvgFrameSizeBase.RemoveInstanceAndDispose();
        }

        /// <summary>
        /// Ask the driver to clear (remove all old frames in the driver) the feed. The driver will suggest a new keyframe as starting point for decoding/feed.
        /// </summary>
        public void FlushPipeline(bool waitForData)
        {
            // Does nothing when no stream exists, that is before part 1 has created it or after
            // part 1 has ended. Holding the pipeline lock keeps this from overlapping StartFeed,
            // StopFeed or WaitForFeedStopped.
            lock (this)
            {
                IMediaStream ms = _mediaStream;  // use local copy 'outside' lock, because requires data
                if (ms != null)
                    ms.FlushStream(waitForData);
            }
        }

        #region Internal methods running in thread/threads

        /// <summary>
        /// First pipeline part deal with polling the driver stream for media data and dispatching the collected frames to the live consumers and the pipeline queue.
        /// </summary>
        internal void ThreadFunctionPart1()
        {
            PipelineEventSource.Instance.Pipeline1_Thread_Start(_device, _streamName);
            DateTime patienceTime = DateTime.MinValue;  // limit error messages to the system, only one message each minute
            DateTime tracingTriggerTime = DateTime.MinValue;
            // Declared outside the try so the outer finally can dispose whichever collector is
            // current, including one created after an SEHException.
            IFrameCollector frameCollector = null;

            // Read once per thread start, so a configuration change takes effect on the next
            // StartFeed.
            TimeSpan audioTimerBurstTimer = RecorderConfig.Instance.Pipeline.AudioBurstDelay;

            try
            {
                try
                {
                    // The collector turns raw buffers into decodable frames, placed in frames, and
                    // completed groups, placed in frameGroup.
                    frameCollector = FrameCollectorFactory.CreateFrameCollector(_device.DeviceType);
                    // Reused on every pass: frames holds the decodable frames dispatched in this
                    // pass, and frameGroup holds the groups closed in this pass.
                    List<GenericFrame> frames = new List<GenericFrame>();
                    List<GenericGop> frameGroup = new List<GenericGop>();

                    // The stream is created on this thread, so it exists only while part 1 runs;
                    // StopFeed and FlushPipeline find no stream before this line.
                    _mediaStream = _mediaStreamDevice.CreateStream(StreamHwid, _device.Name, _streamName);
                    _mediaStream.StartFeed();

                    // One-shot flag: the first real frame of a recorded stream triggers
                    // RegisterEdgeStorageJobs, and then the flag is cleared.
                    bool autoEdgeRetrievalFirstFrame = StreamInfo.Record && _device.IsAutoEdgeRetrievalEnabled;

                    while (!_stop)
                    {
                        PipelineEventSource.Instance.Pipeline1_Thread_Info(_device, _streamName, ref tracingTriggerTime);
                        PipelineEventSource.Instance.Pipeline1_Processing_Start();

                        // While the recorder shuts down no frames are read; the thread waits, and
                        // the continue re-checks _stop.
                        if (Recorder.Instance.IsClosing)
                        {
                            WaitForStopWhileRecorderIsClosing();
                            PipelineEventSource.Instance.Pipeline1_Processing_Stop();
                            continue;
                        }

                        // The watchdog runs before the read, so a part 2 stuck longer than the
                        // limit stops part 1 even while frames keep arriving.
                        CheckPipeline2State();

                        // The raw buffer is disposed when this block ends, before the frames are
                        // dispatched below.
                        using (ReadOnlySharedBuffer frame = _mediaStream.GetNextFrame())
                        {
                            PipelineEventSource.Instance.Pipeline1_RawFrameReceived(frame);

                            // A null read marks a break in the stream. Pending data in the
                            // collector is flushed into frameGroup, and a single NullKeyframe
                            // replaces anything left in frames.
                            if (frame == null)
                            {
                                // A null fram is equal NullKeyframe type
                                if (StreamInfo.Record && _mediaStream.State == StreamState.ClearedOnPipelineQueue)
                                {
                                    // A recorded stream whose queue was cleared gets edge
                                    // retrieval armed again, so the next real frame registers jobs
                                    // for the gap.
                                    autoEdgeRetrievalFirstFrame = _device.IsAutoEdgeRetrievalEnabled;  // restore automatic edge retrieval if cleared
                                }
                                frames.Clear();
                                // Add a single NullKeyframe to indicate a break in the frame sequence
                                frames.Add(new NullKeyframe());
                                frameCollector.Flush(frameGroup);
                            }
                            else
                            {
                                try
                                {
                                    // A nonzero return is only logged; the frames and groups the
                                    // collector produced are still dispatched below.
                                    int returnCode = frameCollector.AddFrame(frame, frames, frameGroup);

                                    if (returnCode != 0)
                                    {
                                        // Throttle: once patienceTime is a minute ahead, further
                                        // failures in that minute are silent. Example: failures at
                                        // 10:00:05 and 10:00:40 log once, and a failure at
                                        // 10:01:06 logs again.
                                        if (patienceTime < DateTime.UtcNow)
                                        {
                                            _device.LogError(
                                                "Unable to add one or more frames to the frame collector (Logged only once a minute). Error code = " +
                                                returnCode.ToString(CultureInfo.InvariantCulture));
                                            // No need to flush here - known to throw an exception
                                            patienceTime = DateTime.UtcNow + TimeSpan.FromMinutes(1);   // Only send error to log once every minute
                                        }
                                    }
                                }
                                catch (System.Runtime.InteropServices.SEHException sehe)
                                {
                                    // Recover with a new frame collector instance
                                    _device.LogException(sehe, _streamName);
                                    // The failing collector is dropped and a new one built. The
                                    // NullKeyframe makes the consumers and part 2 treat this as a
                                    // break, and the groups from this pass are discarded.
                                    frameCollector.Dispose();

                                    frameCollector = FrameCollectorFactory.CreateFrameCollector(_device.DeviceType);
                                    frames.Clear();
                                    frames.Add(new NullKeyframe());
                                    frameGroup.Clear();
                                }
                            }
                        }

                        // Order per frame: timestamp check, edge retrieval, audio delay, live
                        // handlers, statistics, MediaReceivedEvent, then the queue for part 2.
                        for (int i = 0; i < frames.Count; i++)
                        {
                            PipelineEventSource.Instance.Pipeline1_DispatchingDecodableFrameStart(frames[i]);
                            GenericFrame currentFrame = frames[i];

                            // hold frame information until final frame in group is done
                            if (!currentFrame.IsNullKeyframe)
                            {
                                // An equal or older timestamp is logged, but the frame is still
                                // dispatched. _lastFrameTime keeps the newest value, so later
                                // frames are compared against it.
                                if (_lastFrameTime >= currentFrame.Timestamp)
                                {
                                    // should not happen - log exception to see why
                                    _device.LogError(string.Format(CultureInfo.InvariantCulture, "Pipeline 1 - Frames received back or equal in time, lastest: {0:dd/MM/yyyy HH:mm:ss.fff} current: {1:dd/MM/yyyy HH:mm:ss.fff}", _lastFrameTime, currentFrame.Timestamp));
                                }
                                else
                                {
                                    _lastFrameTime = currentFrame.Timestamp;
                                }
                                // Only recorded streams report timestamps to the media stream
                                // handler and trigger edge retrieval.
                                if (StreamInfo.Record)
                                {
                                    if (autoEdgeRetrievalFirstFrame)
                                    {
                                         _device.LogDebug("Pipeline.ThreadFunctionPart1: Signal automatic edge retrieval");
                                        // Uses the first frame's timestamp as the end of the gap
                                        // to fetch from edge storage.
                                        RegisterEdgeStorageJobs(_device.Hardware.Id, _device.Id, StreamHwid, currentFrame.Timestamp);
                                        autoEdgeRetrievalFirstFrame = false;
                                    }
                                    _device.MediaStreamHandler.SetLastFrameTimestamp(currentFrame.Timestamp);
                                }

                              // Sleeping here delays this keyframe and everything after it on this
                              // thread, including live delivery and queueing for part 2.
                              if (currentFrame.IsKeyframe)
                              {
                                // SmartClient and MeltaLio devices pause on every keyframe for the
                                // configured AudioBurstDelay.
                                if (_deviceType == DeviceTypeEnum.SmartClient ||
                                    _deviceType == DeviceTypeEnum.MeltaLio)
                                {
                                  // DVR - generate an artificial slowdown to give audio priority.
                                  // This mechanism is added after problems with audio timing being merged with very few videoframes, combined with a lot of audio samples
                                  Thread.Sleep(audioTimerBurstTimer);
                                }
                              }

                                // Each property is read once into a local because another thread
                                // may set it to null between the check and the call.
                                MediaFeedHandler defaultFeed = LiveFeedConsumerDefault;
                                MediaFeedHandler specificFeed = LiveFeedConsumerSpecific;
                                MediaFeedHandler statFeed = LiveFeedConsumerStatistics;
                                if (defaultFeed != null || specificFeed != null || statFeed != null)
                                {
                                    // Load is measured across all three handlers together, and
                                    // only when at least one of them is set.
                                    long startTime = PerformanceCounterCategoryBase.QueryPerformanceCounter();

                                    if (defaultFeed != null) // likely LiveServer
                                        defaultFeed.PutFrame(currentFrame); // During this method/pipeline we have already ref counted, so eventually any pending consumer will take a new reference

                                    if (specificFeed != null)
                                        specificFeed.PutFrame(currentFrame);

                                    if (statFeed != null)
                                        statFeed.PutFrame(currentFrame);

                                    // Actual performance counter is in frac of 1000 - multiply with 1000
                                    long loadValue = 1000 * (PerformanceCounterCategoryBase.QueryPerformanceCounter() - startTime);
                                    _pcAvgLiveFeedConsumer.IncrementBy(loadValue);  // Part of Live frames direct from preview
                                    _pcAvgLiveFeedConsumerBase.Increment();
                                    // QueryPerformanceCounter give time in 100 nanosecond starttime...
                                    // see http://msdn.microsoft.com/en-us/library/system.diagnostics.performancecounter.rawvalue.aspx
                                }

                                // ***** Statistics *****
                                UpdateStatistics(currentFrame);

                                // ***** Dispatcher event *****
                                if (StreamInfo.LiveDefault || StreamInfo.Record)
                                {
                                    // Raised synchronously on the part 1 thread, so slow handlers
                                    // delay the read of the next frame. Streams that are neither
                                    // LiveDefault nor Record raise nothing.
                                    OnMediaReceived(
                                        this,
                                        new MediaReceivedEventArgs(
                                            _device.Id,
                                            StreamHwid,
                                            currentFrame,
                                            LastKnownAverageFrameSize,
                                            LastKnownActualFps,
                                            livePipe: StreamInfo.LiveDefault,
                                            recPipe: StreamInfo.Record));
                                }
                            }
                            else
                            {
                                // Clear to prevent memory leaks - but these frames should normally be removed
                                // at the end of previous frame group.
                                MediaFeedHandler defaultFeed = LiveFeedConsumerDefault;
                                // Null keyframes are not given to the live handlers; the handlers
                                // only have their held frames cleared.
                                defaultFeed?.ClearFrames(true);

                                MediaFeedHandler specificFeed = LiveFeedConsumerSpecific;
                                specificFeed?.ClearFrames(true);

                                MediaFeedHandler statFeed = LiveFeedConsumerStatistics;
                                statFeed?.ClearFrames(true);
                            }

                            // Null keyframes go into the queue too, and part 2 uses them to close
                            // the open group and break the sequence. Frames produced before part 2
                            // sets the flag are not queued.
                            if (_part2Active)
                                _pipelineQueue.PutFrameInQueue(currentFrame);

                            // FPS
                            if (!currentFrame.IsNullKeyframe)
                            {
                                // Only real frames are counted; the key FPS counter counts the
                                // keyframes among them.
                                _pcFPSPart1.Increment();
                                if (currentFrame.IsKeyframe)
                                    _pcKeyFPSPart1.Increment();

                                _pcAvgFrameSize.IncrementBy((long)currentFrame.FrameDataView.Length);
                                _pcAvgFrameSizeBase.Increment();
                            }
                            else
                            {
                                // NullKeyframe received == break in feeding - reset the FPS statistic necessary for visual effects
                                ResetStatistics();
                                // A break clears the frame size, the FPS window and the group
                                // statistics, so the next MediaReceived events report 0 until new
                                // data arrives.
                                _statistics.Reset();
                            }
                            PipelineEventSource.Instance.Pipeline1_DispatchingDecodableFrameStop();
                        }

                        // These are the groups the collector closed in this pass. Each one feeds
                        // the average frame size and the GOP statistics, and then the reference
                        // held by this thread is released.
                        for (int i = 0; i < frameGroup.Count; i++)
                        {
                            GenericGop closedFrameGroup = frameGroup[i];
                            PipelineEventSource.Instance.Pipeline1_ClearingCompletedFrameGroupStart(closedFrameGroup);
                            UpdateStatistics(closedFrameGroup);
                            _statistics.AddGopInfo(closedFrameGroup.BeginTimestamp, closedFrameGroup.EndTimestamp, closedFrameGroup.FrameCount, closedFrameGroup.DataSize);

                            // After this call part 1 no longer touches the group.
                            closedFrameGroup.DecrementReferenceCount();
                            PipelineEventSource.Instance.Pipeline1_ClearingCompletedFrameGroupStop();
                        }
                        // Cleared every pass so no group is counted or released twice.
                        frameGroup.Clear();
                        PipelineEventSource.Instance.Pipeline1_Processing_Stop();
                    }
                }
                catch (Pipeline2NotRunningException pnrex)
                {
                    // Logged and rethrown; the exception leaves the thread method after the
                    // finally blocks have stopped and released the stream.
                    _device.LogException(pnrex, _streamName);
                    throw;
                }
                catch (Exception ex)
                {
                    _device.LogException(ex, _streamName);
                    throw;
                }
                finally
                {
                    // Runs on every exit, normal or by exception: the live handlers drop their
                    // held frames, then the driver stream is stopped and released.
                    MediaFeedHandler defaultFeed = LiveFeedConsumerDefault;
                    defaultFeed?.ClearFrames(false); // this should not be necessary - cleanup
                    MediaFeedHandler specificFeed = LiveFeedConsumerSpecific;
                    specificFeed?.ClearFrames(false);
                    MediaFeedHandler statFeed = LiveFeedConsumerStatistics;
                    statFeed?.ClearFrames(false);

                    // Stopped before ReleaseStream, so the device is given back a stream that is
                    // no longer feeding.
                    _mediaStream.StopFeed();

                    // Allow driver to cleanup - so memory can be released
                    _mediaStreamDevice.ReleaseStream(_mediaStream.StreamHwid);
                    // Null tells StopFeed and FlushPipeline that there is no stream to act on.
                    _mediaStream = null; // to prevent deleted streaming

                    PipelineEventSource.Instance.Pipeline1_Thread_Stop(_device, _streamName);
                }
            }
            finally
            {
                // Cleanup
                frameCollector?.Dispose();
            }
        }

        /// <summary>
        /// Second pipeline part deal with consuming frames from pipeline queue fed from pipeline part 1 and plugin processing
        /// </summary>
        internal void ThreadFunctionPart2()
        {
            PipelineEventSource.Instance.Pipeline2_Thread_Start(_device, _streamName);
            DateTime patienceTime = DateTime.MinValue;  // limit error messages to the system, only one message each minute

            // Local Frame Group - use own references to prevent pipeline 1 to use memory/resource
            FrameGroup frameGroup = null;
            // frameGroup is the open group. It starts at a keyframe, collects the frames that
            // follow, and is handed on when the next keyframe or a NullKeyframe arrives.
            try
            {
                // Set inside the thread, so part 1 starts queueing only once this thread is
                // running.
                _part2Active = true;

                while (!_stop)
                {
                    PipelineEventSource.Instance.Pipeline2_Thread_Info(_device, _streamName, ref patienceTime);
                    PipelineEventSource.Instance.Pipeline2_Processing_Start();

                    if (Recorder.Instance.IsClosing)
                    {
                        WaitForStopWhileRecorderIsClosing();
                        PipelineEventSource.Instance.Pipeline2_Processing_Stop();
                        continue;
                    }

                    // Idle while blocked on the queue, so waiting for frames never trips the
                    // watchdog in part 1.
                    ResetPipeline2State();
                    // Get frame from Queue
                    GenericFrame currentFrame = _pipelineQueue.GetFrameFromQueue();
                
                    PipelineEventSource.Instance.Pipeline2_FrameDequeued(currentFrame);
                    

                    // A null result or a stop request drops the frame and goes back to the loop
                    // check, which ends the loop once _stop is set.
                    if (_stop || currentFrame == null)
                    {
                        PipelineEventSource.Instance.Pipeline2_Processing_Stop();
                        continue;
                    }

                    // From here until the reset on the next pass, the watchdog counts the time
                    // spent on this frame.
                    SetPipeline2StateActive();

                    // FPS
                    if (!currentFrame.IsNullKeyframe)
                    {
                        _pcFPSPart2.Increment();
                    }

                    long startTime;
                    // A keyframe closes the open group and starts a new one. When a NullKeyframe
                    // takes this branch, it closes the group without starting another, so frames
                    // after it have no group until the next real keyframe.
                    if (currentFrame.IsKeyframe)
                    {
                        // Empty/new GOP - so GOP can be closed
                        if (frameGroup != null)
                        {
                            PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Start(frameGroup);

                            // Add GOP to plugins - done with the last frame (close)
                            lock (_pluginsLock)
                            {
                                // The try spans the whole plugin loop: an exception from one
                                // plugin is logged, and the remaining plugins miss this group.
                                // OutOfMemoryException is rethrown and ends the thread.
                                try
                                {
                                    for (int i = 0; i < _plugins.Length; i++)
                                    {
                                        PluginEntry pe = _plugins[i];
                                        try
                                        {
                                            PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Plugin_Start();
                                            PluginEntry plugin = pe;
                                            // frameGroup cannot be null here
                                            plugin.AddMetadataDelayed(frameGroup.ToArray());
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
                                catch (Exception ex)
                                {
                                    _device.LogException(ex, _streamName);
                                }
                            }

                            // Consumer handling is timed even when no consumer is set, so the
                            // average then records near-zero samples.
                            lock (_frameGroupConsumerLock)
                            {
                                // Notify frame group consumers
                                startTime = PerformanceCounterCategoryBase.QueryPerformanceCounter();

                                if (_frameGroupConsumer != null)
                                {
                                    PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Consumer_Start();
                                    try
                                    {
                                        // The settings FPS and keyframe interval are read from the
                                        // live stream at the moment the group closes.
                                        _frameGroupConsumer.PutFrameGroup(frameGroup, _mediaStream.SettingsFps,
                                            _mediaStream.KeyframeInterval);
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch (Exception ex)
                                    {
                                        _device.LogException(ex, _streamName);
                                    }

                                    // Notify sequence consumer about a eventually sequence discontinuation if this is a null frame
                                    if (currentFrame.IsNullKeyframe)
                                    {
                                        // BreakSequence receives the end time of the group just
                                        // handed over, marking where the sequence stops being
                                        // continuous.
                                        try
                                        {
                                            _frameGroupConsumer.BreakSequence(frameGroup.EndTimestamp);
                                        }
                                        catch (OutOfMemoryException)
                                        {
                                            throw;
                                        }
                                        catch (Exception ex)
                                        {
                                            _device.LogException(ex, _streamName);
                                        }
                                    }

                                    PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Consumer_Stop();
                                }

                                // Actual performance counter is in frac of 1000 - multiply with 1000
                                long loadValue = 1000 * (PerformanceCounterCategoryBase.QueryPerformanceCounter() - startTime);
                                _pcAvgGOPConsumer.IncrementBy(loadValue);
                                _pcAvgGOPConsumerBase.Increment();
                                // QueryPerformanceCounter give time in 100 nanosecond starttime...
                                // see http://msdn.microsoft.com/en-us/library/system.diagnostics.performancecounter.rawvalue.aspx
                            }

                            // Reset the group
                            frameGroup.DecrementReferenceCountAllFrames();
                            // The group's frame references are released after the plugins and the
                            // consumer have been called. Setting the field to null keeps the
                            // finally block from releasing them again.
                            frameGroup = null;
                            PipelineEventSource.Instance.Pipeline2_ProcessFrameGroup_Stop();
                        }

                        // The new group takes the keyframe as its first frame.
                        if (!currentFrame.IsNullKeyframe)
                        {
                            // Set up a new GOP
                            frameGroup = new FrameGroup(currentFrame);
                        }
                    }
                    else
                    {
                        // Should not happen - but anyway just log and ignore the frame
                        if (frameGroup == null)
                        {
                            // Reached when delta frames arrive with no open group, for example
                            // after a NullKeyframe or when part 2 started in the middle of a
                            // group. The frame is left out of any group but still goes to the
                            // plugins below.
                            _device.LogError(
                                "Pipeline2.ThreadFunctionPart2 - frameGroup is null - that should not happen!");
                        }
                        else
                        {
                            // Group order follows queue order, which is part 1's dispatch order.
                            frameGroup.Add(currentFrame);
                        }
                    }

                    // Process frames on the plugins - current frame can be null
                    lock (_pluginsLock)
                    {
                        // Every frame, null markers included, goes to every plugin after the group
                        // handling above. Plugins therefore see a group closed before the keyframe
                        // that opens the next one.
                        startTime = PerformanceCounterCategoryBase.QueryPerformanceCounter();
                        try
                        {
                            // As above, one failing plugin skips the rest for this frame, and no
                            // load sample is recorded.
                            for (int i = 0; i < _plugins.Length; i++)
                            {
                                try
                                {
                                    PipelineEventSource.Instance.Pipeline2_ProcessFrame_Plugin_Start();
                                    // Null markers reach the plugins as null.
                                    _plugins[i].ProcessFrame(currentFrame.IsNullKeyframe ? null : currentFrame);
                                }
                                finally
                                {
                                    PipelineEventSource.Instance.Pipeline2_ProcessFrame_Plugin_Stop();
                                }
                            }

                            // Actual performance counter is in frac of 1000 - multiply with 1000
                            long loadValue = 1000 * (PerformanceCounterCategoryBase.QueryPerformanceCounter() - startTime);

                            _pcAvgPlugins.IncrementBy(loadValue);
                            _pcAvgPluginsBase.Increment();
                            // QueryPerformanceCounter give time in 100 nanosecond starttime...
                            // see http://msdn.microsoft.com/en-us/library/system.diagnostics.performancecounter.rawvalue.aspx
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            _device.LogException(ex, _streamName);
                        }
                    }

                    PipelineEventSource.Instance.Pipeline2_Processing_Stop();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and ends this thread. Part 1 goes on without
                // queueing because _part2Active is cleared below.
                _device.LogException(ex, _streamName);
            }
            finally
            {
                // Back to idle so part 1's watchdog does not fire after this thread is gone.
                ResetPipeline2State();
                lock (_frameGroupConsumerLock)
                {
                    if (_frameGroupConsumer != null)
                    {
                        try
                        {
                            // Prebuffered data is dropped and the sequence is ended at the current
                            // UTC time. Errors are only logged, so the rest of the cleanup still
                            // runs.
                            _frameGroupConsumer.ClearPrebuffer();
                            
                            _frameGroupConsumer.BreakSequence(DateTime.UtcNow);
                        }
                        catch (Exception ex)
                        {
                            _device.LogException(ex, _streamName);
                        }
                    }
                }

                // Cleared before the queue is emptied so part 1 stops adding frames that nothing
                // would take.
                _part2Active = false;

                // Frames still in the queue are discarded here.
                _pipelineQueue.EmptyQueue();

                // Reset the group if not empty
                if (frameGroup != null)
                {
                    // Releases the frames of the open group that were never handed to the plugins
                    // or the consumer.
                    frameGroup.DecrementReferenceCountAllFrames();
                    frameGroup = null;
                }
                PipelineEventSource.Instance.Pipeline2_Thread_Stop(_device, _streamName);
            }
        }

        /// <summary>
        /// Polls every 100 ms and returns when StopFeed is called or the recorder is no longer
        /// closing; the caller's continue then re-checks _stop.
        /// </summary>
        private void WaitForStopWhileRecorderIsClosing()
        {
            while (!_stop && Recorder.Instance.IsClosing)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Queues edge storage retrieval jobs that cover periods this stream may have missed,
        /// ending at the first frame seen after start. StartupRetrieveSeconds moves start points
        /// earlier. Example: a recorder start of 10:00:00 and 30 seconds give a startTimestamp of
        /// 09:59:30.
        /// </summary>
        private void RegisterEdgeStorageJobs(Guid hardwareId,
                                             Guid deviceId,
                                             StreamHwid streamHwid,
                                             DateTime currentFrameTimestamp)
        {
            // Nothing is registered when automatic retrieval is off at the time of the call.
            if (!_device.IsAutoEdgeRetrievalEnabled)
                return;

   
            // When hasLastFrameTime is false, no last frame time is known for this device and
            // lastFrameTimestamp is not used.
            bool hasLastFrameTime = EdgeStorageManager.Instance.GetLastFrameTime(deviceId, out DateTime lastFrameTimestamp);
            DateTime recorderStartTime = EdgeStorageManager.Instance.GetRecorderStartTime();
            DateTime startTimestamp = recorderStartTime.AddSeconds(-RecorderConfig.Instance.EdgeStorage.StartupRetrieveSeconds);

            // A failover installation registers one job, from the last known frame up to the
            // current frame, or from recorder start minus the margin when no last frame is known.
            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                // Start sequence
                if (hasLastFrameTime)
                {
                    EdgeStorageManager.Instance.TryRegisterJob(
                        hardwareId,
                        deviceId,
                        streamHwid,
                        lastFrameTimestamp,
                        currentFrameTimestamp,
                        false);
                }
                else
                {
                    EdgeStorageManager.Instance.TryRegisterJob(
                        hardwareId,
                        deviceId,
                        streamHwid,
                        startTimestamp,
                        currentFrameTimestamp,
                        false);
                }
            }
            else
            {
                // Without a known last frame there is no gap to bound, so nothing is registered.
                if (!hasLastFrameTime)
                    return;

                bool haveFailover = Recorder.Instance.HasFailoverServer();
                // Without a failover server, the whole gap from the last frame to the current
                // frame is one job.
                if (!haveFailover)
                {
                    EdgeStorageManager.Instance.TryRegisterJob(
                        hardwareId,
                        deviceId,
                        streamHwid,
                        lastFrameTimestamp,
                        currentFrameTimestamp,
                        false);
                    return;
                }

          
                // Only recorder run periods that stopped after the last stored frame matter; they
                // are taken in the order EdgeStorageManager returns them.
                IEnumerable<RecorderStartStop> startStopSequences =
                    EdgeStorageManager.Instance.GetRecorderStartStopSequences()
                    .Where(r => lastFrameTimestamp < r.StopTime);
                // With no such period, a single job covers the gap.
                if (startStopSequences.Count() == 0)
                {
                    EdgeStorageManager.Instance.TryRegisterJob(
                        hardwareId,
                        deviceId,
                        streamHwid,
                        lastFrameTimestamp,
                        currentFrameTimestamp,
                        false);
                    return;
                }

                // The gap is split by run periods. Example: last frame 08:00, periods 09:00-09:30
                // and 09:40-09:50, recorder start 10:00, margin 30 s. The jobs are 08:00-09:30,
                // 09:39:30-09:50, and 09:59:30 to the current frame.
                RecorderStartStop startStop = startStopSequences.First();
                EdgeStorageManager.Instance.TryRegisterJob(
                    hardwareId,
                    deviceId,
                    streamHwid,
                    lastFrameTimestamp,
                    startStop.StopTime,
                    false);

                // Each later period begins the margin before its own start time.
                foreach (RecorderStartStop nextStartStop in startStopSequences.Skip(1))
                {
                    DateTime nextStartTimestamp = nextStartStop.StartTime.AddSeconds(-RecorderConfig.Instance.EdgeStorage.StartupRetrieveSeconds);
                    EdgeStorageManager.Instance.TryRegisterJob(
                        hardwareId,
                        deviceId,
                        streamHwid,
                        nextStartTimestamp,
                        nextStartStop.StopTime,
                        false);
                }

                // The final job covers the current run, from its start less the margin up to the
                // first frame.
                EdgeStorageManager.Instance.TryRegisterJob(
                    hardwareId,
                    deviceId,
                    streamHwid,
                    startTimestamp,
                    currentFrameTimestamp,
                    false);
            }
        }
        #endregion

        #region Statistics
        /// <summary>
        /// Zeroes the average frame size and the FPS window.
        /// </summary>
        private void ResetStatistics()
        {
            LastKnownAverageFrameSize = 0;
            ResetFpsStatistics();
        }

        /// <summary>
        /// Also sets LastSequenceNo to 0, so after a reset a frame numbered 1 continues the
        /// sequence, while any other number starts a new window.
        /// </summary>
        private void ResetFpsStatistics()
        {
            FpsCalculationFrameCount = 0;
            FpsCalculationFirstFrameTime = new DateTime();
            LastKnownActualFps = 0.0;
            LastSequenceNo = 0;
        }

        /// <summary>
        /// Computes LastKnownActualFps from timestamps over windows of FpsCalculationFrameSpan
        /// consecutive frames; a gap in sequence numbers restarts the window. Example: 20 frames
        /// with the 20th 760 ms after the 1st give 19 × 10,000,000 / 7,600,000 = 25 fps.
        /// </summary>
        private void UpdateStatistics(GenericFrame newFrame)
        {
            if (newFrame.SequenceNumber != LastSequenceNo + 1)
            {
                ResetFpsStatistics();
            }
            LastSequenceNo = newFrame.SequenceNumber;
            // The first frame of a window only records its timestamp.
            if (FpsCalculationFrameCount == 0)
            {
                FpsCalculationFrameCount = 1;
                FpsCalculationFirstFrameTime = newFrame.Timestamp;
                return;
            }

            FpsCalculationFrameCount = FpsCalculationFrameCount + 1;

            if (FpsCalculationFrameCount == FpsCalculationFrameSpan)
            {
                // A zero or negative span leaves the previous rate in place.
                TimeSpan span = newFrame.Timestamp - FpsCalculationFirstFrameTime;
                if (span.Ticks > 0)
                {
                    // The frame span minus one is used because 20 frames cover 19 intervals;
                    // 10,000,000 ticks make one second.
                    LastKnownActualFps = (FpsCalculationFrameSpan - 1) * 10000000d / span.Ticks;
                }
                // The next window starts with the following frame, so the interval between two
                // windows is not measured.
                FpsCalculationFrameCount = 0;
                FpsCalculationFirstFrameTime = new DateTime();
            }
        }

        private void UpdateStatistics(GenericGop gop)
        {
            // Integer division truncates: 300,001 bytes over 30 frames gives 10,000.
            LastKnownAverageFrameSize = gop.DataSize / Convert.ToUInt64(gop.FrameCount);
        }
        #endregion

        #region Event arguments
        /// <summary>
        /// Event for received media
        /// </summary>
        protected virtual void OnMediaReceived(object sender, MediaReceivedEventArgs e)
        {
            // Handlers run on the part 1 thread.
            MediaReceivedEvent?.Invoke(sender, e);
        }
        #endregion

        #region Public pipeline processing utilization functions

        /// <summary>
        /// Set a consumer for frame groups. Only one consumer is allowed, either attach a new one, or remove the existing.
        /// This method is thread safe.
        /// </summary>
        public void ConsumerSet(IMediaDbGopConsumer consumer)
        {
            // Throws when a consumer is already set, so replacing one needs ConsumerClear first. A
            // consumer set after StartFeed gets groups only if part 2 was already started.
            lock (_frameGroupConsumerLock)
            {
                if (_frameGroupConsumer != null)
                    throw new InvalidOperationException("A Frame Group Consumer has already been set");

                // Setting null is allowed and leaves no consumer.
                _frameGroupConsumer = consumer;
            }
        }

        /// <summary>
        /// Remove the frame consumer. 
        /// This method is thread safe.
        /// </summary>
        public void ConsumerClear()
        {
            lock (_frameGroupConsumerLock)
            {
                // Part 2 checks for null under the same lock, so it stops calling the consumer
                // from the next closed group on.
                _frameGroupConsumer = null;
            }
        }

        /// <summary>
        /// Add list of plugins to process inside second pipeline part
        /// </summary>
        /// <param name="plugins">List of plugins</param>
        public void PluginsAdd(Dictionary<Guid, PluginEntry> plugins)
        {
            lock (_pluginsLock)
            {
                // Replaces the previous list instead of adding to it. OrderBy is stable, so
                // plugins with equal ProcessOrder keep the dictionary's enumeration order.
                _plugins = plugins.Values.OrderBy(p => p.ProcessOrder).ToArray();  // Deterministic process order
            }
        }

        /// <summary>
        /// Remove all plugins from second pipeline part
        /// </summary>
        public void PluginsClearAll()
        {
            lock (_pluginsLock)
            {
                // Part 2 keeps running; it just has no plugins to call.
                _plugins = new PluginEntry[] { };
            }
        }

        /// <summary>
        /// Get Pipeline Statistics
        /// </summary>
        public PipelineStatisticsData GetPipelineStatisticsData()
        {
            // May be called from any thread while part 1 adds GOP info.
            return _statistics.GetStatistics();
        }
        #endregion

        #region IPrivateDeviceUpdater
        /// <summary>
        /// Swaps the device used to create and release streams. A running part 1 keeps the stream
        /// it has already created. The cast throws InvalidCastException when the value is not an
        /// IMediaStreamDevice.
        /// </summary>
        IDriverDevice IPrivateDeviceUpdater.InternalIDeviceReference
        {
            set
            {
                _mediaStreamDevice = (IMediaStreamDevice)value;
            }
        }
        #endregion
    }
}
