/*
 * A bounded producer-consumer queue of reference-counted frames for one stream. PutFrameInQueue
 * adds frames unless a frame count or byte limit would be exceeded, and GetFrameFromQueue blocks
 * until a frame arrives or SignalStop is called. After any frame is dropped, only a key frame can
 * restart the stream. Overflow state changes are recorded while the queue lock is held and raised
 * as events only after it is released. Open creates the performance counters that Put, Get and
 * EmptyQueue use without null checks, so Open must run first. Close or Dispose releases those
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class PipelineQueue<T> : IDisposable where T : class, IFrameSimple, IReferenceCounted
    {
        /// <summary>
        /// Aggregate counters shared across every queue in the process. Besides its own pair of
        /// counters, each instance holds a reference on two static first instances. Those static
        /// instances are created when the reference count goes from zero and removed when it drops
        /// back to zero.
        /// </summary>
        private class TotalCounters : IDisposable
        {
            public PerformanceCounterHelper FramesInQueue { get; private set; }
            public PerformanceCounterHelper FramesLost { get; private set; }

            private static volatile PerformanceCounterHelper _framesInQueueFirstInstance;
            private static volatile PerformanceCounterHelper _framesLostFirstInstance;
            private static object _sync = new object();
            /// <summary>
            /// Number of live TotalCounters instances, read and changed only under _sync.
            /// </summary>
            private static int _referenceCount = 0;
            private bool disposed;

            public TotalCounters()
            {
                lock(_sync)
                {
                    // NOTE: Due to the instance of the performance counters keeps disappearing from logviewer when the last recorder is shut down,
                    // we recreate the instances here to ensure they are right after being created.
                    if(_framesInQueueFirstInstance == null)
                    {
                        // NOTE: Create dummy instances which will live on during the lifetime of the process.
                        // We do this to prevent all the instances of total disappearing from logviewer
                        // because a pipeline is always removed just after it is added (when using a playback timeline).
                        _framesInQueueFirstInstance = PipelinePerformance.CreateQueueSizeCounterTotal();
                        _framesInQueueFirstInstance.RawValue = 0;
                    }
                    if (_framesLostFirstInstance == null)
                    {
                        _framesLostFirstInstance = PipelinePerformance.CreateLostFpsCounterTotal();
                    }

                    // Counted inside the same lock that created the static instances, so a
                    // concurrent Dispose cannot remove them between creation and counting.
                    _referenceCount++;
                }

                // Create actual counters
                FramesInQueue = PipelinePerformance.CreateQueueSizeCounterTotal();
                FramesLost = PipelinePerformance.CreateLostFpsCounterTotal();
            }

            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                        // Free managed resources here
                        FramesLost?.Dispose();
                        FramesLost = null;
                        FramesInQueue?.Dispose();
                        FramesInQueue = null;

                        lock (_sync)
                        {
                            _referenceCount--;
                            // When the last TotalCounters is disposed, the static instances are
                            // removed and nulled, so the next constructor recreates them.
                            if(_referenceCount == 0)
                            {
                                // Dispose our special counters.
                                _framesInQueueFirstInstance.RemoveInstanceAndDispose();
                                _framesInQueueFirstInstance = null;

                                _framesLostFirstInstance.RemoveInstanceAndDispose();
                                _framesLostFirstInstance = null;
                            }
                        }
                    }

                    disposed = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Overflow transitions in the order they happened. They are queued while _pipeQueue is
        /// locked and drained after that lock is released, so OverflowEvent handlers never run
        /// while the frame queue is held.
        /// </summary>
        private readonly Queue<bool> _overflowEventQueue = new Queue<bool>();

        public event EventHandler<OverflowEventArgs> OverflowEvent;

        private IDeviceLog _logger;
        private readonly StreamHwid _streamHwid;
        private readonly string _streamName;
        private string _deviceName;
        private Guid _deviceId;
        private volatile bool _newEvent; // Indicates if there are new events to be fired

        // Queue limits
        private readonly int _maxFramesInQueue;
        /// <summary>
        /// Byte limit compared against BytesInQueue plus the incoming frame's length.
        /// </summary>
        private readonly ulong _maxBytesInQueue;

        // Status
        private volatile bool _waitForNextKeyFrame;
        /// <summary>
        /// Set by the first drop caused by a limit. It is cleared only by GetFrameFromQueue, once
        /// the queue has shrunk and enough time has passed, or by EmptyQueue. Each change enqueues
        /// exactly one event.
        /// </summary>
        private volatile bool _overflow;
        private readonly Queue<T> _pipeQueue = new Queue<T>();
        private volatile bool _running;

        /// <summary>
        /// Minimum time since the last drop before overflow may be cleared. Together with
        /// _noOverflowCountLimit it keeps the state from flapping on every dequeue.
        /// </summary>
        internal TimeSpan NoOverflowTimeLimit { get; set; } = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Local time of the most recent drop caused by a limit. MinValue means no drop has
        /// happened, so the time condition in GetFrameFromQueue holds at once.
        /// </summary>
        private DateTime _lastDiscardedTime = DateTime.MinValue;
        /// <summary>
        /// Overflow clears only when this many frames or fewer remain after a dequeue.
        /// </summary>
        private int _noOverflowCountLimit = 5;

        /// <summary>
        /// Sum of FrameDataLength over the queued frames, leaving out null key frames. It is
        /// changed only under the _pipeQueue lock.
        /// </summary>
        public ulong BytesInQueue { get; private set; }
        public bool Overflow { [DebuggerStepThrough] get { return _overflow; } }

        private PerformanceCounterHelper _pcFramesInQueue;
        private PerformanceCounterHelper _pcFramesLost;
        private TotalCounters _totalCounters;

        public PipelineQueue(string deviceName, Guid deviceId, StreamHwid streamHwid, string streamName, int maxFramesInQueue, ulong maxBytesInQueue, IDeviceLog logger)
            : this(deviceName, deviceId, streamHwid, streamName, maxFramesInQueue, maxBytesInQueue, logger, new Queue<T>())
        {
        }

        /// <summary>
        /// The supplied queue replaces the field initializer's queue. It also serves as the lock
        /// and Monitor object for every method.
        /// </summary>
        internal PipelineQueue(string deviceName, Guid deviceId, StreamHwid streamHwid, string streamName, int maxFramesInQueue, ulong maxBytesInQueue, IDeviceLog logger, Queue<T> pipeQueue)
        {
            _logger = logger;
            _streamHwid = streamHwid;
            _streamName = streamName;
            _deviceName = deviceName;
            _deviceId = deviceId;
            _maxFramesInQueue = maxFramesInQueue;
            _maxBytesInQueue = maxBytesInQueue;
            _pipeQueue = pipeQueue;
        }

        /// <summary>
        /// Creates the per-stream counters and the shared total counters, then marks the queue
        /// running.
        /// </summary>
        public void Open()
        {
            // The first frame accepted after Open has to be a key frame.
            _waitForNextKeyFrame = true;

            _pcFramesInQueue = PipelinePerformance.CreateQueueSizeCounter(_deviceName, _streamName, _deviceId);
            _pcFramesLost = PipelinePerformance.CreateLostFpsCounter(_deviceName, _streamName, _deviceId);

            _totalCounters = new TotalCounters();

            // Written under the lock that GetFrameFromQueue waits on, which matches how SignalStop
            // clears it.
            lock (_pipeQueue)
            {
                _running = true;
            }
        }

        /// <summary>
        /// Releases only the counters and nulls each field, so a later Dispose finds nothing left
        /// to release. Queued frames and _running are left as they are.
        /// </summary>
        public void Close()
        {
            if (_pcFramesInQueue != null)
            {
                _pcFramesInQueue.RemoveInstanceAndDispose();
                _pcFramesInQueue = null;
            }
            if (_pcFramesLost != null)
            {
                _pcFramesLost.RemoveInstanceAndDispose();
                _pcFramesLost = null;
            }
            if (_totalCounters != null)
            {
                _totalCounters.Dispose();
                _totalCounters = null;
            }
        }

        /// <summary>
        /// Monitor.Pulse wakes one thread waiting in GetFrameFromQueue. If the queue is still
        /// empty, that thread returns null.
        /// </summary>
        public void SignalStop()
        {
            lock (_pipeQueue)
            {
                _running = false;

                Monitor.Pulse(_pipeQueue);
            }
        }

        /// <summary>
        /// Drops every queued frame, releasing the reference the queue took when it enqueued it,
        /// and resets BytesInQueue to zero. If the queue was in overflow, a false overflow event is
        /// raised once the lock is released.
        /// </summary>
        public void EmptyQueue()
        {
            bool overflowEvent = false;

            lock (_pipeQueue)
            {
                while (_pipeQueue.Count > 0)
                {
                    T f = _pipeQueue.Dequeue();
                    ((IReferenceCounted)f).DecrementReferenceCount();
                    _pcFramesInQueue.Decrement();
                    _totalCounters.FramesInQueue.Decrement();
                }

                if (_overflow)
                {
                    _overflow = false;
                    overflowEvent = true;
                    RegisterOverflowEventInsideLock(false);
                }

                BytesInQueue = 0;
            }

            if (overflowEvent)
            {
                // Raised after the lock is released, so a handler may call back into this queue
                // without deadlocking on _pipeQueue.
                CheckAndFireOverflowEventOutsideLock();
            }
        }

        public void PutFrameInQueue(T newFrame)
        {
            bool overflowEvent = false;

            lock (_pipeQueue)
            {
                // Key frames are always considered. Other frames are considered only while the
                // stream is not waiting for a key frame.
                if (newFrame.IsKeyframe || !_waitForNextKeyFrame)
                {
                    ulong queueSize = BytesInQueue;
                    // Null key frames take a slot but add no bytes.
                    if (!newFrame.IsNullKeyframe) queueSize += newFrame.FrameDataLength;

                    //  Put frame in queue
                    // If a new frame is not put into the queue because of filling the queue,
                    // then when the queue is read again, the frames will have too big a distance,
                    // which looks like a GAP.

                    if (_pipeQueue.Count + 1 > _maxFramesInQueue || queueSize > _maxBytesInQueue)
                    {
                        // Reached when adding the frame would break either limit. For example,
                        // with _maxFramesInQueue 50 and 50 frames queued, 51 > 50 drops the frame
                        // even if its bytes would fit. Each drop restarts the NoOverflowTimeLimit
                        // wait before overflow can clear.
                        _lastDiscardedTime = DateTime.Now;
                        if (!_overflow)
                        {
                            // We hit newly overflow
                            _overflow = true;
                            overflowEvent = true;
                            RegisterOverflowEventInsideLock(true);
                            _logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Pipeline {0} in overflow. QueueCount={1}, BytesInQueue={2}", _streamName, _pipeQueue.Count, BytesInQueue));
                        }
                        _pcFramesLost.Increment();
                        _totalCounters.FramesLost.Increment();
                        // After a drop, the following delta frames would depend on the missing
                        // one. So every frame is discarded, and counted as lost, until a key frame
                        // fits.
                        _waitForNextKeyFrame = true;
                    }
                    else
                    {
                        // Add the frame to the store queue:
                        BytesInQueue = queueSize;
                        _waitForNextKeyFrame = false;

                        // The queue takes its own reference. GetFrameFromQueue hands that
                        // reference to its caller without releasing it, while EmptyQueue releases
                        // it.
                        newFrame.IncrementReferenceCount();
                        _pipeQueue.Enqueue(newFrame);

                        _pcFramesInQueue.Increment();
                        _totalCounters.FramesInQueue.Increment();
                    }
                }
                else
                {
                    // Non-key frame discarded while waiting for a key frame.
                    _pcFramesLost.Increment();
                    _totalCounters.FramesLost.Increment();
                }

                // Wake up get if items are available:
                if (_pipeQueue.Count > 0) Monitor.Pulse(_pipeQueue);
            }

            if (overflowEvent)
            {
                CheckAndFireOverflowEventOutsideLock();
            }
        }

        /// <summary>
        /// Waits once, not in a loop. It returns null when the queue is stopped and empty, or when
        /// a wakeup finds no frame. The returned frame still carries the reference taken at
        /// enqueue.
        /// </summary>
        public T GetFrameFromQueue()
        {
            T res = null;
            bool overflowEvent = false;

            lock (_pipeQueue)
            {
                // Wait if running and no frame
                if (_running && _pipeQueue.Count == 0)
                    Monitor.Wait(_pipeQueue);

                if (_pipeQueue.Count > 0)
                {
                    res = _pipeQueue.Dequeue();
                    // Mirrors the byte accounting in PutFrameInQueue: null key frames were never
                    // counted.
                    if (!res.IsNullKeyframe) BytesInQueue -= res.FrameDataLength;

                    _pcFramesInQueue.Decrement();
                    _totalCounters.FramesInQueue.Decrement();
                    // Hysteresis on two conditions. With the last drop at time t and 3 frames
                    // left, a dequeue at t+8 s keeps overflow set, and one at t+10 s clears it.
                    // With 6 frames left it stays set regardless of time.
                    if (_overflow && _pipeQueue.Count <= _noOverflowCountLimit && _lastDiscardedTime + NoOverflowTimeLimit <= DateTime.Now)
                    {
                        // We are no longer in overflow
                        _overflow = false;
                        overflowEvent = true;
                        RegisterOverflowEventInsideLock(false);
                        _logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Pipeline {0} no longer in overflow. QueueCount={1}, BytesInQueue={2}", _streamName, _pipeQueue.Count, BytesInQueue));
                    }
                }
            }

            if (overflowEvent)
            {
                CheckAndFireOverflowEventOutsideLock();
            }

            return res;
        }

        /// <summary>
        /// Called with _pipeQueue held, so the _overflowEventQueue lock is always taken inside it
        /// and never the other way round.
        /// </summary>
        private void RegisterOverflowEventInsideLock(bool overflowState)
        {
            lock (_overflowEventQueue)
            {
                _overflowEventQueue.Enqueue(overflowState);
                _newEvent = true;
            }
        }

        /// <summary>
        /// Fires every pending state in enqueue order while holding only _overflowEventQueue.
        /// _newEvent is read without the lock as a cheap check, then reset inside it before
        /// draining.
        /// </summary>
        private void CheckAndFireOverflowEventOutsideLock()
        {
            if (_newEvent)
            {
                lock (_overflowEventQueue)
                {
                    _newEvent = false;
                    while (_overflowEventQueue.Count > 0)
                    {
                        bool overflowState = _overflowEventQueue.Dequeue();
                        if (OverflowEvent != null)
                            OverflowEvent(this, new OverflowEventArgs(_streamHwid, overflowState));
                    }
                }
            }
        }

        // Dispose pattern below

        private bool disposed = false;

        /// <summary>
        /// Releases the same counters as Close and skips any that are already null. Queued frames
        /// are not released here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Free managed resources here
                    if (_pcFramesInQueue != null)
                    {
                        _pcFramesInQueue.RemoveInstanceAndDispose();
                        _pcFramesInQueue = null;
                    }
                    if (_pcFramesLost != null)
                    {
                        _pcFramesLost.RemoveInstanceAndDispose();
                        _pcFramesLost = null;
                    }
                    if (_totalCounters != null)
                    {
                        _totalCounters.Dispose();
                        _totalCounters = null;
                    }
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
