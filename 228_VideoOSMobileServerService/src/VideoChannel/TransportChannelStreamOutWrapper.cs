/*
 * Buffers outgoing video frames and events for one client stream and hands them to an HTTP or
 * HTTPS transport channel created at construction. Producers call OnVideoData and OnEventData to
 * fill two bounded queues. Delivery then takes one of two paths, chosen by the stream's method
 * type. In push mode a sender thread runs OnSenderThread over and over; in pull mode the transport
 * channel calls OnNextFrame through its SendNextFrame callback for each client request. Both paths
 * share CheckSendFunc, SendFrameDown and CheckSendEvent, which pair a frame with the next queued
 * event and put items back when the channel refuses them. The timestamps of accepted sends and of
 * pull requests feed the HasExpired watchdog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.VideoChannel.HTTP;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.Windows.Log;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public class TransportChannelStreamOutWrapper<TData> : IDisposable, ITransportChannelStreamOutWrapper<TData>, IControl
        where TData : StreamData, new()
    {
        // default value
        private const int DefaultFrameQueueSizePush = 3; // 1 second long.  - HTTP PUSH only

        /// <summary>
        /// Queue depth for pull streams and the value DeflateQueueSize sets; push streams start at,
        /// and inflate back to, the push default of 3.
        /// </summary>
        private const int DefaultFrameQueueSizePull = 1; // 1 second long. - HTTP PULL only

        /// <summary>
        /// Limit passed on every add to, or reinsert into, the events queue.
        /// </summary>
        private const int EventsQueueSize = 10;

        private bool _isPaused;
        private ITransportChannelStreamOut<TData> _iTransportChannelVideoOut;

        /// <summary>
        /// Only compared against zero, to detect the first batch delivered.
        /// </summary>
        private uint _framesReceived;
        /// <summary>
        /// Counts frames handed down by CheckSendFunc; reset to zero while paused.
        /// </summary>
        private uint _framesSent;
        /// <summary>
        /// Counts every send attempt in SendFrameDown, whether or not the channel accepted it.
        /// </summary>
        private uint _framesSentActual;
        private FpsMeter _fpsMeter;
        private CycleTaskMember _senderThread;

        /// <summary>
        /// The plain field marks the last frame attempt and gates event-only messages; the Actual
        /// field marks only accepted frames and feeds HasExpired.
        /// </summary>
        private DateTime _lastSentFrameTimeUtc;
        private DateTime _lastActualSentFrameTimeUtc;

        /// <summary>
        /// The plain field is refreshed on every event-only attempt; the Actual field is refreshed
        /// only when the channel accepts one.
        /// </summary>
        private DateTime _lastSentEventTimeUtc;
        private DateTime _lastActualSentEventTimeUtc;

        /// <summary>
        /// Refreshed at the start and end of each OnNextFrame, so a client that keeps pulling keeps
        /// HasExpired false.
        /// </summary>
        private DateTime _lastPullRequestTimeUtc;

        private AspectRatio _aspect = new AspectRatio();

        /// <summary>
        /// Begin time of the last frame the channel accepted; event-only messages carry it as both
        /// of their timestamps.
        /// </summary>
        private DateTime _jpegTimeOfLastSentFrame;

        /// <summary>
        /// Push thresholds for CheckSendEvent. An event-only message waits at least one second
        /// after the last frame attempt. A keepalive with no event also waits one second after the
        /// last event attempt.
        /// </summary>
        private TimeSpan _timeFromLastFrameToEvent;
        private TimeSpan _timeFromLastEventToEvent;

        /// <summary>
        /// Thresholds used by OnNextFrame: zero means no wait, and MaxValue means a keepalive never
        /// becomes due.
        /// </summary>
        private TimeSpan _zeroTimeSpan;
        private TimeSpan _infiniteTimeSpan;

        private int _framesQueueSize;

        /// <summary>
        /// Each entry is one batch of stream data, as delivered to OnVideoData, and is sent as a
        /// unit.
        /// </summary>
        private readonly ThreadSafeFrameQueue<IEnumerable<TData>> _framesQueue =
            new ThreadSafeFrameQueue<IEnumerable<TData>>();

        /// <summary>
        /// Events are plain objects and carry no disposer, unlike frames.
        /// </summary>
        private readonly ThreadSafeFrameQueue<object> _eventsQueue = new ThreadSafeFrameQueue<Object>();
        // used by HTTP PULL only channels only
        private readonly ClientRequests _clientRequests = new ClientRequests();

        /// <summary>
        /// Fed the byte size of each sent frame over a five-second window; its Quality is exposed
        /// as ConnectionQuality.
        /// </summary>
        private ConnectionQualityMeter _outQualityMeter;

        /// <summary>
        /// After Initialize this object is only refilled and never replaced, which lets the
        /// StreamParams setter lock on it.
        /// </summary>
        private StreamParams _videoParams;
        private ChannelParams _channelParams;

        /// <summary>
        /// Set once by Dispose(bool), so later calls do nothing, including a call that comes after
        /// ConnectionClosed has already disposed.
        /// </summary>
        private bool _disposed;

        public TransportChannelStreamOutWrapper(StreamParams videoParams, ChannelParams channelParams)
        {
            // Initialize must run first. It primes _clientRequests, which CreateActualChannel
            // hands to the new channel, and it creates the sender thread that the StreamParams
            // setter starts or stops.
            Initialize(videoParams);

            // Overwritten by the created channel's own parameters when creation succeeds.
            _channelParams = channelParams;
            CreateActualChannel(channelParams);

            // Assigned last, so the method type reaches the channel that now exists and a push
            // stream's sender thread starts at once.
            StreamParams = videoParams;
        }

        private void Initialize(StreamParams videoParams)
        {
            // guard against NULL check in destructor
            _videoParams = new StreamParams();
            // The constructor replaces this default right after Initialize returns.
            _channelParams = new ChannelParams();

            // Only VideoParams prime the pull request tracker; other stream parameter types leave
            // it as constructed.
            if (videoParams is VideoParams streamVideoParams)
                _clientRequests.Initialize(streamVideoParams);

            _outQualityMeter = new ConnectionQualityMeter(new TimeSpan(0, 0, 5));
            _fpsMeter = new FpsMeter(new TimeSpan(0, 0, 5));

            // Frames leaving the queue are released through VideoDataHelper; events need no
            // release.
            _framesQueue.FrameDisposer = DisposeFrame;
            _eventsQueue.FrameDisposer = null;

            _framesReceived = 0;
            _framesSent = 0;
            _framesSentActual = 0;

            _isPaused = false;
            // Starts at the push depth even for pull streams until DeflateQueueSize or
            // InflateQueueSize changes it.
            _framesQueueSize = DefaultFrameQueueSizePush;

            // The sender thread calls OnSenderThread in a loop but only runs once started, which
            // the StreamParams setter or Start does for push.
            _senderThread = new CycleTaskMember(OnSenderThread, null, null, 1);
            _senderThread.Name = "TransportChannelStreamOutWrapper.OnSenderThread";

            // Initial setting.
            var now = DateTime.UtcNow;
            // Every timestamp starts at construction, so HasExpired and CheckSendEvent measure
            // from creation until the first send or request.
            _lastSentFrameTimeUtc = now;
            _lastActualSentFrameTimeUtc = now;

            _lastSentEventTimeUtc = now;
            _lastActualSentEventTimeUtc = now;

            _lastPullRequestTimeUtc = now;

            _jpegTimeOfLastSentFrame = now;
            _timeFromLastFrameToEvent = new TimeSpan(0, 0, 1);
            _timeFromLastEventToEvent = new TimeSpan(0, 0, 1);

            _zeroTimeSpan = new TimeSpan(0, 0, 0);
            _infiniteTimeSpan = TimeSpan.MaxValue;
        }

        /// <value>
        /// The frames queue size.
        /// </value>
        public int FramesQueueSize
        {
            set
            {
                // Sizes below 1 are ignored and the current size stays.
                if (value < 1)
                {
                    return;
                }

                _framesQueueSize = value;
               
                _framesQueue.Add(_framesQueueSize, null);
            }
            get { return _framesQueueSize; }
        }

        /// <value>
        /// The connection quality.
        /// </value>
        public ConnectionQuality ConnectionQuality
        {
            get { return _outQualityMeter.Quality; }
        }

        /// <value>
        /// The connection close.
        /// </value>
        public OnConnectionClose ConnectionClose { get; set; }

        /// <value>
        /// The channel parameters.
        /// </value>
        public ChannelParams ChannelParams
        {
            get { return _channelParams; }
        }

        public StreamParams StreamParams
        {
            get { return _videoParams; }
            set
            {
                // The lock serializes concurrent setters, so the copied parameters and the sender
                // thread state change together.
                lock (_videoParams)
                {
                    _videoParams.InitFromAnother(value);
                    switch (_videoParams.MethodType)
                    {
                        // Push streams need the sender thread. Pull streams are served by
                        // OnNextFrame, so the thread is stopped there, with a wait of up to one
                        // second.
                        case VideoParamsHelper.MethodType.Push:
                            _senderThread.StartTask();
                            break;
                        case VideoParamsHelper.MethodType.Pull:
                            _senderThread.SignalTaskToStop();
                            _senderThread.WaitTaskToStop(1000);
                            break;
                        default:
                            Log.Error("TransportChannelStreamOutWrapper.StreamParams(set)",
                                      "Wrong Method Type : " + _videoParams.MethodType);
                            // An unknown method type is logged and then handled as pull, so no
                            // sender thread runs.
                            goto case VideoParamsHelper.MethodType.Pull;
                    }

                    // The channel is null when creation failed in the constructor.
                    if (_iTransportChannelVideoOut != null)
                    {
                        _iTransportChannelVideoOut.ChannelParams.MethodType = _videoParams.MethodType;
                    }
                }
            }
        }

        /// <summary>
        /// Deflates the size of the queue.
        /// </summary>
        public void DeflateQueueSize()
        {
            // Deflating always sets the pull depth of 1, whatever the method type; nothing is
            // logged when the depth is already 1.
            if (DefaultFrameQueueSizePull == FramesQueueSize)
            {
                return;
            }

            Log.Info("TransportChannelVideoOutWrapper.DeflateQueueSize()",
                     "!!! DEFLATING Queue size !!!");
            FramesQueueSize = DefaultFrameQueueSizePull;
        }

        /// <summary>
        /// Inflates the size of the queue.
        /// </summary>
        public void InflateQueueSize()
        {
            if (null == _videoParams)
            {
                return;
            }

            // allow more buffering on yellow condition
            int queueSize = _videoParams.MethodType == VideoParamsHelper.MethodType.Pull
                                ? DefaultFrameQueueSizePull
                                : DefaultFrameQueueSizePush;

            // For a pull stream inflating gives 1, the same as deflating; only push streams go
            // back to 3.
            if (FramesQueueSize == queueSize)
            {
                return;
            }
            Log.Info("QoSTracker.ActOnUpgrade()", "!!! Inflating queue size !!!");
            FramesQueueSize = queueSize;
        }

        /// <param name="timeout">The timeout.</param>
        public bool HasExpired(TimeSpan timeout)
        {
            var disabledWD = false;
            // An active configured rule whose masked video parameters match this stream turns the
            // watchdog off, and the stream then never expires.
            foreach (DisableWatchdogRuleConfig rule in InternalConfig.Config.HttpVideoChannel.Rules)
            {
                if (!rule.IsActive() ||
                    rule.VideoParams.CompareTo(StreamParams as VideoParams, rule.VideoParams.ParamMask) != 0)
                {
                    continue;
                }

                disabledWD = true;
                break;
            }

            if (disabledWD)
            {
                return false;
            }

            DateTime now = DateTime.UtcNow;

            // Expiry needs three silences: no accepted frame, no accepted event and no pull
            // request within timeout. Example: with a 30 s timeout, an accepted frame 40 s ago, an
            // event 35 s ago and a pull 10 s ago give false.
            if ((now - _lastActualSentFrameTimeUtc >= timeout) && (now - _lastActualSentEventTimeUtc >= timeout))
            {
                return (now - _lastPullRequestTimeUtc >= timeout);
            }

            return false;
        }

        private bool _stopped = false;

        public void Start()
        {
            try
            {
                // Resetting the frame attempt time makes the first event-only message wait its
                // full interval after start.
                _lastSentFrameTimeUtc = DateTime.UtcNow;
                _iTransportChannelVideoOut.OnStartStreaming();
                // Refreshes the cached parameters from the channel once it has started streaming.
                _channelParams = _iTransportChannelVideoOut.ChannelParams;

                if (_videoParams.MethodType == VideoParamsHelper.MethodType.Push)
                {
                    // Pull streams start no thread here; they wait for OnNextFrame calls.
                    _senderThread.StartTask();
                }
            }
            catch (Exception ex)
            {
                Log.Error("TransportVideoOutChannelWrapper.Start()", ex.Message);
                // On failure the wrapper is stopped before the exception is rethrown to the
                // caller.
                Stop();
                throw;
            }
        }

        public void Stop()
        {
            try
            {
                _stopped = true;
                // The thread is signalled before the channel stops streaming, and the wait that
                // follows is capped at 125 ms.
                _senderThread.SignalTaskToStop();

                if (_iTransportChannelVideoOut != null)
                {
                    _iTransportChannelVideoOut.OnStopStreaming();
                }

                _senderThread.WaitTaskToStop(125, true);

                ClearEventsQueue();
                ClearFramesQueue();
            }
            catch (Exception ex)
            {
                // Errors while stopping are only logged, so Stop does not throw to Start,
                // ConnectionClosed or Dispose.
                Log.Error("TransportChannelVideoOutWrapper.Stop()", ex.Message);
            }
        }

        public void ClearFramesQueue()
        {
            _framesQueue.Clear();
        }

        public void ClearEventsQueue()
        {
            _eventsQueue.Clear();
        }

        public bool IsPaused
        {
            set
            {
                // The FPS measurement restarts only when the paused state actually changes.
                if (_isPaused != value)
                {
                    _fpsMeter.InitStartTime();
                }

                _isPaused = value;
            }
            get { return _isPaused; }
        }

        /// <param name="tChParams">The t channel parms.</param>
        private bool ConnectionClosed(ChannelParams tChParams)
        {
            bool keepChannelOpen = false;
            try
            {
                // The registered handler decides. True keeps the wrapper alive; false, or no
                // handler at all, stops and disposes it. The result goes back to the transport
                // channel that reported the close.
                if (null != ConnectionClose)
                {
                    keepChannelOpen = ConnectionClose(tChParams);
                }
                if(!keepChannelOpen)
                {
                    Stop();
                    Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error("TransportChannelVideoOutWrapper.ConnectionClosed", ex.Message);
            }

            return keepChannelOpen;
        }

        /// <param name="data">The data.</param>
        public int OnVideoData(IEnumerable<TData> data)
        {
            int frameCount = 0;
            try
            {
                // Only the first call restarts the FPS meter. The counter then stays at 1 in this
                // method, so later calls skip this branch.
                if (0 == _framesReceived)
                {
                    _fpsMeter.InitStartTime();

                    _framesReceived++;
                }

                if (!_isPaused)
                {
                    // A video stream drops, when the queue is full, the frames before its newest
                    // playable one.
                    _framesQueue.FrameQueueSize = FramesQueueSize;
                    // The queue limit is refreshed before each add, so a change made by deflating
                    // or inflating applies to the next batch. The returned count comes from the
                    // queue, and it is 0 while paused or after an error.
                    frameCount = IsFramePlayabalePredicate != null
                        ? _framesQueue.Add(data, IsFramePlayabalePredicate)
                        : _framesQueue.Add(FramesQueueSize, data);
                }
                else
                {
                    // While paused, incoming frames are released at once instead of being queued,
                    // and the meter and sent counter restart so figures after resuming start
                    // fresh.
                    DisposeFrame(data);
                    _fpsMeter.InitStartTime();
                    _framesSent = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error("TransportChannelVideoOutWrapper.OnVideoData", ex.Message);
            }

            return frameCount;
        }

        public void OnEventData(object data)
        {
            try
            {
                // Errors while queueing an event are logged and swallowed.
                _eventsQueue.Add(EventsQueueSize, data);
            }
            catch (Exception ex)
            {
                Log.Error("TransportChannelVideoOutWrapper.OnEventData", ex.Message);
            }
        }

        private bool CheckSendFunc()
        {
            bool sentFrame = false;
            // A null result means the queue held nothing, and then no frame is sent.
            IEnumerable<TData> currItem = _framesQueue.Remove();
            if (null != currItem)
            {
                double fps = _fpsMeter.FPS;

                if (null != _iTransportChannelVideoOut)
                {
                    SendFrameDown(currItem);
                    // The quality meter is fed only the byte length of the first item's content.
                    _outQualityMeter.OnDataReceived((ulong)currItem.First().Content.Count(), true);
                    _framesSent++;
                    _fpsMeter.OnFrame();
                    sentFrame = true;
                    // OnFrameSend runs on the sending thread: the sender thread in push mode, or
                    // the caller of OnNextFrame in pull mode.
                    if (OnFrameSend != null)
                        OnFrameSend();
                }
                else
                {
                    // If IVideoChannel not yet created
                    _framesQueue.Insert(FramesQueueSize, currItem);
                }
            }

            return sentFrame;
        }

        private void DisposeFrame(IEnumerable<TData> currItem)
        {
            VideoDataHelper.DisposeFrame(currItem);
        }

        private void SendFrameDown(IEnumerable<TData> currItem)
        {
            bool frameSent = false;
            // Each frame carries at most one queued event with it; evt is null when none is
            // waiting.
            object evt = _eventsQueue.Remove();
            if (null != _iTransportChannelVideoOut)
            {
                frameSent = _iTransportChannelVideoOut.OnStreamData(this, currItem, evt);
            }

            if (frameSent)
            {
                // Once the channel accepts the frame, its data is released and its begin time is
                // kept for later event-only messages.
                DisposeFrame(currItem);
                _jpegTimeOfLastSentFrame = currItem.First().BeginTimeUtc;
                _lastActualSentFrameTimeUtc = DateTime.UtcNow;
            }
            else
            {
                // A refused frame and its event go back into their queues, so the next pass
                // retries them.
                if (null != currItem)
                {
                    _framesQueue.Insert(FramesQueueSize, currItem);
                }

                 if (null != evt)
                {
                    _eventsQueue.Insert(EventsQueueSize, evt);
                }
            }

            // Both values update on every attempt, accepted or not; CheckSendEvent measures its
            // frame gap from _lastSentFrameTimeUtc.
            _lastSentFrameTimeUtc = DateTime.UtcNow;
            _framesSentActual++;
        }

        private bool CheckSendEvent(TimeSpan timeFromLastFrame, TimeSpan timeFromLastEvent)
        {
            bool eventSent = false;
            DateTime now = DateTime.UtcNow;

            // Nothing happens until timeFromLastFrame has passed since the last frame attempt, so
            // while frames flow, events mostly ride along with them.
            if ((now - _lastSentFrameTimeUtc) >= timeFromLastFrame)
            {
                object currEvent = _eventsQueue.Remove();
                if (null != _iTransportChannelVideoOut)
                {
                    // A message goes out when an event is waiting, or as a keepalive without an
                    // event once timeFromLastEvent has passed since the last try. Either way it is
                    // an empty payload stamped with the time of the last accepted frame.
                    if ((null != currEvent) || ((now - _lastSentEventTimeUtc) >= timeFromLastEvent))
                    {
                        TData videoData  = 
                            new TData
                                {
                                    Content = new byte[] {},
                                    BeginTimeUtc = _jpegTimeOfLastSentFrame,
                                    EndTimeUtc = _jpegTimeOfLastSentFrame
                                };
                        
                        eventSent = _iTransportChannelVideoOut.OnStreamData(this, new TData[] { videoData }, currEvent);
                        // Marks the attempt even when refused, so a refused keepalive is not
                        // retried before the next interval.
                        _lastSentEventTimeUtc = now;

                        if (eventSent)
                        {
                            _lastActualSentEventTimeUtc = now;
                        }
                    }
                }

                // An event that was not sent goes back into the queue; this also covers the case
                // with no channel.
                if ((null != currEvent) && (false == eventSent))
                {
                    _eventsQueue.Insert(EventsQueueSize, currEvent);
                }
            }

            return eventSent;
        }

        private void OnSenderThread()
        {
            // Push mode runs one frame pass and then one event pass per cycle, using the
            // one-second thresholds.
            CheckSendFunc();
            CheckSendEvent(_timeFromLastFrameToEvent, _timeFromLastEventToEvent);
        }

        /// <param name="unTimeOutMs">The timeout in completing the backwards send of a frame in MS</param>
        public bool OnNextFrame(uint unTimeOutMs)
        {
            bool sent = false;

            DateTime startTime = DateTime.UtcNow;
            // Recorded before waiting, so HasExpired counts a request as activity while it waits.
            _lastPullRequestTimeUtc = startTime;
            TimeSpan timeNow = DateTime.UtcNow - startTime;
            // Polls every 10 ms until something is sent or unTimeOutMs has passed. A frame is
            // tried first, then a waiting event, but never a keepalive, because the event
            // threshold is infinite. Example: 500 ms allows about 50 polls.
            while (!sent && (timeNow.TotalMilliseconds < unTimeOutMs))
            {
                sent = CheckSendFunc();
                if(!sent)
                {
                    sent = CheckSendEvent(_zeroTimeSpan, _infiniteTimeSpan);
                }

                if (!sent)
                {
                    Thread.Sleep(10);
                    timeNow = DateTime.UtcNow - startTime;
                }
            }

            if(!sent)
            {
                // After a timeout one empty message is sent anyway, since both thresholds are
                // zero, so the waiting request always gets a reply attempt.
                sent = CheckSendEvent(_zeroTimeSpan, _zeroTimeSpan);
            }

            _lastPullRequestTimeUtc = DateTime.UtcNow;

            return sent;
        }

        private void CreateActualChannel(ChannelParams tChParams)
        {
            try
            {
                // The helper returns the base transport interface. The cast gives null when that
                // object does not handle this TData; the next line then throws, the error is only
                // logged, and the wrapper is left without a channel.
                _iTransportChannelVideoOut = VideoChannelOutHelper.CreateTransportChannel(tChParams, _clientRequests) as ITransportChannelStreamOut<TData>;
                _channelParams = _iTransportChannelVideoOut.ChannelParams;

                // The channel reports closes through ConnectionClosed and, in pull mode, asks for
                // data through OnNextFrame.
                _iTransportChannelVideoOut.ConnectionClose = ConnectionClosed;
                _iTransportChannelVideoOut.SendNextFrame = OnNextFrame;
            }
            catch (Exception ex)
            {
                Log.Error("TransportChannelVideoOutWrapper.CreateActualChannel", ex.Message);
            }
        }

        ~TransportChannelStreamOutWrapper()
        {
            // The finalizer runs the same managed cleanup path as Dispose.
            Dispose(true);
        }

        /// <summary>
        ///   Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Stopping, closing and disposing the channel run at most once.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    Stop();

                    if (_iTransportChannelVideoOut != null)
                    {
                        // The channel is told to close before DisposeMember releases it.
                        _iTransportChannelVideoOut.OnClose();
                    }
                    Disposing.DisposeMember(ref _iTransportChannelVideoOut);
                }

                // Note: disposing has been done.
                _disposed = true;
            }
        }

        public delegate void OnFrameSendDelegate();

        /// <summary>
        /// Optional callback, invoked after each frame that CheckSendFunc hands down.
        /// </summary>
        public OnFrameSendDelegate OnFrameSend;

        /// <summary>
        /// True for a frame that the client can play without the frames before it (a video key
        /// frame); null keeps the newest frames whatever they hold.
        /// </summary>
        public Predicate<IEnumerable<TData>> IsFramePlayabalePredicate { get; set; }
    }
}
