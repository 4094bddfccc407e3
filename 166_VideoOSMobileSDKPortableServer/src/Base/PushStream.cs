/*
 * Uploads frames to the server. Callers enqueue frames, and a CycleTaskMember started in the
 * constructor calls RunningThread over and over; each call dequeues at most one frame and passes
 * it to an HTTP or HTTPS push sub chosen by the connection's channel type. The sub reports each
 * send through success and fail callbacks. These run the caller's callback first, then
 * ProcessFrame, which updates the connection state and the consecutive-failure counter. Once that
 * counter reaches the threshold, RunningThread stops dequeuing. The queue is shared between caller
 * threads and the task and is guarded by _locker.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.SDK.Portable.Server.HTTP;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class PushStreamData
    {
        /// <summary>
        /// Raw frame bytes; starts as an empty array rather than null.
        /// </summary>
        public byte[] FrameData;

        public PushStreamData()
        {
            FrameData = new byte[0];
        }
    }

    public abstract class PushStream<TParams, TCapab, TControll, TFrame> : Stream<TParams, TCapab, TControll>, IPushStream<TFrame>, IPushVideoFail, IVideoUpload
        where TParams : StreamParams, new()
        where TCapab : StreamingDeviceCapabilities, new()
        where TControll : StreamControl<TParams>
        where TFrame : PushStreamData, new()
    {
        /// <summary>
        /// Chooses the flag given to SendFrame: true for Sync, false for Async.
        /// </summary>
        public enum QueueProcessing
        {
            Sync,
            Async
        }

        private bool _disposed;

        private CycleTaskMember _task;

        private readonly IConnection _connection;
        private readonly string _alias;

        /// <summary>
        /// Guards _queue; subclasses touching the queue must take this lock too.
        /// </summary>
        protected readonly object _locker = new object();
        protected readonly Queue<TFrame> _queue = new Queue<TFrame>();

        private IPushVideoFail _pushStreamFail;
        private IPushVideoSuccess _pushStreamSuccess;
        protected IPushStreamSub<TFrame> _pushStreamSub;

        /// <summary>
        /// The base constructor has already run Stream.Initialize; _connection and _alias must be
        /// set before the Initialize call below reads them, and the task starts only after the sub
        /// exists.
        /// </summary>
        internal PushStream(RequestStreamResponseUpload response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video") : base(response, iConnection, onVideoStream, alias)
        {
            _disposed = false;

            _connection = iConnection;
            _alias = alias;

            Initialize(response);

            _task = new CycleTaskMember(RunningThread, null, null, 10);
            _task.StartTask();

            QueueProcessingType = QueueProcessing.Sync;

            StateChanger.ChangeState(ConnectionStates.Connected);
        }

        /// <summary>
        /// Safe to call again: it detaches callbacks from the previous sub and disposes it before
        /// building a new one. A connection that is not an IConnectionEndPoint gives a null channel
        /// type and reaches the throwing default branch.
        /// </summary>
        public void Initialize(RequestStreamResponseUpload response)
        {
            base.Initialize(response);

            DenitPushStreamFail();
            DenitPushStreamSuccess();
            Disposing.DisposeMember(ref _pushStreamSub);

            var endPoint = _connection as IConnectionEndPoint;
            switch (endPoint?.ChannelType)
            {
                case ChannelTypes.Http:
                    _pushStreamSub = new HttpVideoPush<TFrame>(response, _alias, endPoint);
                    break;
                case ChannelTypes.Https:
                    _pushStreamSub = new HttpSecureVideoPush<TFrame>(response, _alias, endPoint);
                    break;
                default:
                    throw new NotImplementedException("PushStream - channel type not implemented");
            }

            InitPushStreamFail(_pushStreamSub);
            InitPushStreamSuccess(_pushStreamSub);
        }



        /// <summary>
        /// Appends without any bound, under the lock; frames wait until the task dequeues them.
        /// </summary>
        public virtual void EnqueueFrame(TFrame frame)
        {
            lock (_locker)
            {
                _queue.Enqueue(frame);
            }
        }

        /// <summary>
        /// One cycle: it returns at once while the failure threshold is passed, sends at most one
        /// frame outside the lock, and logs exceptions rather than letting them leave the cycle.
        /// </summary>
        protected virtual void RunningThread()
        {
            try
            {
                if (FailedFramesThersholdPassed())
                    return;

                TFrame frame = null;
                lock (_locker)
                {
                    if (_queue.Count > 0)
                        frame = _queue.Dequeue();
                }

                if (frame != null)
                    _pushStreamSub.SendFrame(frame, QueueProcessingType == QueueProcessing.Sync);
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "PushStream.RunningThread", e.Message);
            }
        }

        /// <summary>
        /// Only the first call disposes the task and then the sub; base.Dispose runs on every call
        /// and applies its own guard.
        /// </summary>
        protected override void Dispose(bool disposing, bool quiet)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Disposing.DisposeMember(ref _task);
                    Disposing.DisposeMember(ref _pushStreamSub);
                }
                _disposed = true;
            }
            base.Dispose(disposing, quiet);
        }

        /// <summary>
        /// Subs that do not implement IPushVideoFail get no fail hook, so failures from them never
        /// reach ProcessFrame.
        /// </summary>
        private void InitPushStreamFail(IPushStreamSub<TFrame> iPushVideoSub)
        {
            _pushStreamFail = iPushVideoSub as IPushVideoFail;
            if(_pushStreamFail != null)
                _pushStreamFail.FailCallback = FailCallbackInternal;
        }

        /// <summary>
        /// The user callback runs before the state update, so it sees the counter and state from
        /// before this failure.
        /// </summary>
        private void FailCallbackInternal(int consecutiveFailCount)
        {
            FailCallback?.Invoke(consecutiveFailCount);
            ProcessFrame(false);
        }
        /// <summary>
        /// Clears the hook on the old sub so it can no longer call into this stream.
        /// </summary>
        private void DenitPushStreamFail()
        {
            if (_pushStreamFail != null)
                _pushStreamFail.FailCallback = null;
            _pushStreamFail = null;
        }

        /// <summary>
        /// Reports 0 when the sub does not track failures.
        /// </summary>
        public long TotalFailCount
        {
            get
            {
                if (_pushStreamFail != null)
                    return _pushStreamFail.TotalFailCount;

                return 0;
            }
        }
        public OnFrameCompletion FailCallback { get; set; }
        /// <summary>
        /// Subs that do not implement IPushVideoSuccess never reset the failure counter through
        /// this path.
        /// </summary>
        private void InitPushStreamSuccess(IPushStreamSub<TFrame> iPushVideoSub)
        {
            _pushStreamSuccess = iPushVideoSub as IPushVideoSuccess;
            if (_pushStreamSuccess != null)
                _pushStreamSuccess.SuccessCallback = SuccessCallbackInternal;
        }

        /// <summary>
        /// A success is counted through ProcessFrame(true), which sets Connected and resets the
        /// counter.
        /// </summary>
        private void SuccessCallbackInternal(int consecutiveFailCount)
        {
            SuccessCallback?.Invoke(consecutiveFailCount);
            ProcessFrame(true);
        }
        private void DenitPushStreamSuccess()
        {
            if (_pushStreamSuccess != null)
                _pushStreamSuccess.SuccessCallback = null;
            _pushStreamSuccess = null;
        }

        public OnFrameCompletion SuccessCallback { get; set; }

        public QueueProcessing QueueProcessingType { get; set; }
    }
}
