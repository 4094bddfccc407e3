using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Exceptions;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Upload stream whose frames wait in a bounded queue, oldest dropped first. Also creates
    /// bookmarks on the uploaded video.
    /// </summary>
    public class PushVideo : PushStream<VideoParams, CameraCapabilities, VideoStreamControl, PushVideoFrame>, IBookmarkCreateAsync, IBookmarkCreateSync,
        IPushVideo, IPushVideoCounter
    {
        private bool _disposed;

        /// <summary>
        /// This command request the creation of a bookmark at the server (Asynchronous).
        /// </summary>
        /// <param name="bookmarkParams">Bookmark parameters</param>
        /// <param name="onSuccess">The method to call upon success. Null is valid and means no callback is desired.</param>
        /// <param name="onFail">The method to call upon failure (or possibly timeout). Null is valid and means no callback is desired.</param>
        /// <returns>Returns an identifier which can be used in abort to cancel a request.</returns>
        public IAsyncResult CreateBookmark(BookmarkParams bookmarkParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.CreateBookmark);
            // Overwrites any VideoId the caller set with this stream's id.
            bookmarkParams.VideoId = StreamId;
            bookmarkParams.ConvertToCommand(ref command);

            return Connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// This command requests the creation of a bookmark at the server (Synchronous).
        /// </summary>
        /// <param name="bookmarkParams">Bookmark parameters.</param>
        /// <param name="timeout">How long to wait for a response from the server before failing.</param>
        /// <returns>Returns null upon success and throws a <see cref="BaseServerCommunicationException" /> if failing.</returns>
        public BaseCommandResponse CreateBookmark(BookmarkParams bookmarkParams, TimeSpan timeout)
        {
            var x = CreateBookmark(bookmarkParams);
            return Connection.ProcessResult(x, timeout);
        }

        /// <summary>
        /// Only used for back-compatibility to introduce rename from VideoID to StreamId
        /// </summary>
        [Obsolete("VideoID is renamed to StreamId from release 2018R3")]
        public Guid VideoID => StreamId;

        /// <summary>
        /// Only used for back-compatibility to introduce rename from VideoStreamControl to StreamControl
        /// </summary>
        [Obsolete("VideoStreamControl is renamed to StreamControl from release 2018R3")]
        public VideoStreamControl VideoStreamControl => StreamControl;

        /// <summary>
        /// Default cap of three queued frames.
        /// </summary>
        private int _maxQueueSize = 3;

        internal PushVideo(RequestStreamResponseUpload response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        {
            _disposed = false;
        }

        override internal VideoStreamControl CreateStreamControl(IConnection connection, Guid streamId)
        {
            // No owner callback, so accepted changes are not copied anywhere beyond the control's
            // own StreamParams.
            return new VideoStreamControl(connection, streamId, null);
        }

        protected override void Dispose(bool disposing, bool quiet)
        {
            if (_disposed == false)
            {
                if (disposing)
                {
                    // The queue is cleared only on an explicit dispose, not from a finalizer path.
                    _queue.Clear();
                }

                _disposed = true;
            }

            base.Dispose(disposing, quiet);
        }

        /// <summary>
        /// How many frames received from server per second measured over a few seconds
        /// </summary>
        public IFpsMeter FpsMeter => (_pushStreamSub as IPushVideoCounter).FpsMeter;

        /// <summary>
        /// Number of frames in the internal queue
        /// </summary>
        public int QueueSize
        {
            get
            {
                // Read under the same lock that guards enqueue and trimming.
                lock (_locker)
                {
                    return _queue.Count;
                }
            }
        }

        /// <summary>
        /// Maximum number of frames in the internal queue
        /// </summary>
        public int MaxQueueSize
        {
            get => _maxQueueSize;
            set
            {
                // Lowering the cap trims the oldest frames at once. With five queued and the cap
                // set to 2, three are dropped; a cap of zero or less empties the queue.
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
        /// Put a new frame in the internal queue ready for consumption
        /// </summary>
        /// <param name="frame"></param>
        public override void EnqueueFrame(PushVideoFrame frame)
        {
            lock (_locker)
            {
                _queue.Enqueue(frame);

                // Throw away old frames
                if (_queue.Count > _maxQueueSize)
                {
                    _queue.Dequeue();
                }
            }
        }

        protected override void Reconnect(ReconnectSource source)
        {
            base.Reconnect(source);

            lock (_locker)
            {
                // Throw away old frames
                _queue.Clear();
            }

            // Start the request, don't actually change parameters on our side until it succeeds (if the change fails we need to try the same
            // changes again next time.
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.RequestStream);

            // The reconnect request carries only the signal type, not StreamParams.
            command.InputParams.Add(new Parameter("SignalType",
                EnumsHelper.GetDescription(StreamParamsHelper.SignalType.Upload)));

            ((IConnectionInternal)Connection).SendCommandInternal(command, OnReconnectSuccess,
                null, new ReconnectStreamAsyncResult(Connection, this));
        }

        private void OnReconnectSuccess(BaseCommandResponse response)
        {
            // Unlike LiveStream, no Start follows a successful reconnect.
            StateChanger.ChangeState(ConnectionStates.Connected);
            ResetFailedFramesCounter();
        }
    }
}
