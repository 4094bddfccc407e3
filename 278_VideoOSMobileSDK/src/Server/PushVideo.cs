using System;
using System.Collections.Generic;
using VideoOS.Mobile.SDK.Server.HTTP;
using VideoOS.Mobile.AdvancedThreading;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.VideoChannel;

// Do not change the namespace even though the file is being moved
namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// This class represents a pushing video connection, It is not meant to be constructed by the caller,
    /// but by a RequestStreamPreview call
    /// it derives from BaseVideo and support IPushVideo interface
    /// this object should be disposed after use by the caller
    /// </summary>
    public class PushVideo : BaseVideo, ISyncBookmark, IAsyncBookmark, IPushVideo
    {
        private bool _disposed;
        private readonly Queue<PushVideoFrame> _queue = new Queue<PushVideoFrame>();
        private readonly Object _locker = new Object();
        /// <summary>
        /// Default of three frames; older frames are dropped once the limit is passed, so the
        /// newest ones are kept.
        /// </summary>
        private int _maxQueueSize = 3;

        private CycleThreadMember _thread;

        private readonly IPushVideoSub _pushVideoSub;


        #region Bookmark related

        /// <summary>
        /// Function for adding a bookmark. This is a synchronous call. It means that the call will block until the
        /// response is received or until the timeout has been reached.
        /// </summary>
        /// <param name="bookmarkParams">Parameters for the bookmark (eg. bookmark time)</param>
        /// <param name="timeout"></param>
        /// <returns>Returns whether or not the bookmark was successfully created</returns>
        public bool CreateBookmark(BookmarkParams bookmarkParams, TimeSpan timeout)
        {
            IAsyncResult iar = CreateBookmark(bookmarkParams);
            Connection.ProcessResult(iar, timeout);
            return iar.IsCompleted;
        }


        /// <summary>
        /// Function for adding a bookmark. This is a asynchronous call.
        /// </summary>
        /// <param name="bookmarkParams">Parameters for the bookmark (eg. bookmark time)</param>
        /// <returns>IAsyncResult for the async call</returns>
        public IAsyncResult CreateBookmark(BookmarkParams bookmarkParams)
        {
            Command cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.AddBookmark);

            bookmarkParams.VideoId = VideoID;
            bookmarkParams.ConvertToCommand(ref cmd);

            return Connection.SendCommand(cmd);
        }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="response"></param>
        /// <param name="iConnection"></param>
        /// <param name="alias"></param>
        internal PushVideo(RequestStreamResponseUpload response, IConnection iConnection, string alias = Constants.HttpVideoAlias) : base(response, iConnection, alias)
        {
            _disposed = false;

            switch (response.ChannelType)
            {
                case ChannelTypes.Http:
                    _pushVideoSub = new HttpVideoPush(response, alias, iConnection as IConnectionEndPoint);
                    break;

                    case ChannelTypes.HttpSecure:
                    _pushVideoSub = new HttpSecureVideoPush(response, alias, iConnection as IConnectionEndPoint);
                    break;

                default:
                    throw new NotImplementedException("PushVideo.PushVideo - video channel type not implemented");
            }

            _thread = new CycleThreadMember(RunningThread);
            _thread.StartThread();
        }


       /// <summary>
       /// Members are released before base.Dispose, which still sends CloseStream once the local
       /// queue is cleared and the worker thread is stopped.
       /// </summary>
       protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _queue.Clear();
                    Disposing.DisposeMember(ref _thread);
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 未处理队列个数
        /// </summary>
        public int QueueSize
        {
            get
            {
                lock (_locker)
                {
                    return _queue.Count;
                }
            }
        }

        /// <summary>
        /// 最大队列个数
        /// </summary>
        public int MaxQueueSize
        {
            get
            {
                return _maxQueueSize;
            }
            set
            {
                // Lowering the limit drops the oldest queued frames right away, e.g. 5 queued with
                // a new limit of 2 leaves the newest 2.
                _maxQueueSize = value;
                lock (_locker)
                {
                    while (_queue.Count > _maxQueueSize)
                    {
                        _queue.Dequeue();
                    }
                }
            }
        }

        /// <summary>
        /// accepts frames to deliver to the push target
        /// </summary>
        /// <param name="frame">A pointer to the frame data and its header information</param>
        public void EnqueueFrame(PushVideoFrame frame)
        {
            lock (_locker)
            {
                // Enqueue comes first and trimming after, so a full queue loses its oldest frame,
                // never the incoming one.
                _queue.Enqueue(frame);
                if (_queue.Count > _maxQueueSize)
                {
                    _queue.Dequeue();
                }
            }
        }

        //the queue processing thread
        private void RunningThread()
        {
            // Each cycle sends at most one frame; the send runs outside the lock so EnqueueFrame
            // is not held up by network I/O.
            try
            {
                PushVideoFrame frame = null;
                lock (_locker)
                {
                    if (_queue.Count > 0)
                    {
                        frame = _queue.Dequeue();
                    }
                }

                if (frame != null)
                {
                    _pushVideoSub.SendFrame(frame);
                }
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("PushVideo.RunningThread", ex.Message);
            }
        }
    }
    
}
