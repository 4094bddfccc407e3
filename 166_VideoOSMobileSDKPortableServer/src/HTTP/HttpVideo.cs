/*
 * Downloads the video stream for one video id with an HTTP GET and splits it into frames. Run
 * builds the request from a client context chosen by IsSecured. GetResponseCallback reads the
 * response into a 2 MB buffer, where FrameSeparator cuts frames at the video-id bytes and raises
 * them through NewFrame. A null frame signals failure: it is raised when the request throws, when
 * reading throws, or when a response yields no frames. Start and GetNextFrame both just call Run,
 * so each call issues one new request.
 */
#region using statements

using System;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.SDK.Portable.Network2.MessageManipulation;
using VideoOS.Mobile.Portable.Log;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class HttpVideo : IVideo, IVideoSub
    {
        private readonly IRequestStreamResponseDownload _response;
        private readonly String _extension;
        private readonly String _webAddress;
        /// <summary>
        /// Cleared at the start of each response, so bytes left from an earlier request never
        /// prefix the next one.
        /// </summary>
        private readonly ByteBuffer _buffer;
        private ChunkState _currState;
        /// <summary>
        /// The frame separator: the video id's bytes, byte-reversed by EndiansInvertor when the
        /// stream is big-endian so the separator is in the stream's byte order.
        /// </summary>
        private readonly Byte[] _bytesVideoId;
        private bool _disposed;
        private IClientContext _iClientContext;

        /// <summary>
        /// Read in the constructor to pick a secured or plain client context, whose Protocol
        /// becomes the address prefix.
        /// </summary>
        public virtual bool IsSecured => false;

        public HttpVideo(IRequestStreamResponseDownload response, String extension, IConnectionEndPoint endPoint)
        {
            _disposed = false;
            _response = response;
            _extension = extension;
            _iClientContext = ClientCtxFactory.Create(IsSecured);
            // Address shape is protocol, IpAddress:Port, extension, then the video id with a
            // trailing slash; every request from this instance uses this one address.
            _webAddress = _iClientContext.Protocol + endPoint.IpAddress + ":" + endPoint.Port + "/" + _extension + "/" +
                          _response.VideoId.ToString() + "/";
            _buffer = new ByteBuffer(2 * 1024 * 1024); //2MB
            _bytesVideoId = response.VideoId.ToByteArray();
            if (response.ByteOrder == VideoOS.Mobile.Portable.VideoChannel.Params.VideoParamsHelper.ByteOrder.BigEndian)
            {
                _bytesVideoId = EndiansInvertor.Invert(response.VideoId).ToByteArray();
            }
            _currState = ChunkState.ChunkHeader;
        }

        /// <summary>
        /// The finalizer and Dispose share Dispose(bool); the _disposed flag makes every call after
        /// the first a no-op.
        /// </summary>
        ~HttpVideo()
        {
            Dispose(true);
        }

        #region IVideo Members

        #region Events and properties

        /// <summary>NewFrame is an event which is fired when a new video frame is received from the server</summary>
        public OnVideoFrame NewFrame
        {
            get; set;
            }

        /// <summary>
        /// Starts a fresh GET on each call; the frame arrives later through NewFrame on the
        /// response callback, not as a return value.
        /// </summary>
        public void GetNextFrame()
        {
            Run();
        }

        #endregion

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } 

        /// <summary>
        /// Setting _disposed is what stops work: Run returns early, the read loop exits after its
        /// next read, and frame callbacks are dropped.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _iClientContext = null;
                }

                _disposed = true;
            }
        }

        #endregion

        #region HttpWebRequest Handling
        /// <summary>
        /// The initial send of the GET
        /// </summary>
        private void Run()
        {
            if (_disposed)
            {
                return;
            }
            try
            {
                var httpWebRequest = _iClientContext.CreateRequest(_webAddress);
                httpWebRequest.Method = "GET";

                httpWebRequest.GetResponse(GetResponseCallback);
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideo.Run", e.Message);
                // Failures while setting up the request reach listeners as a single null frame.
                OnVideoFrameCallback(null);
            }
        }

        /// <summary>
        /// This is the response callback that will received all bytes from the camera server. The stream is a mult-part stream where the 
        /// separator is the videoId. The parsing of the boundary is done with the FrameSeparator class
        /// </summary>
        private void GetResponseCallback(IResponse iResponse)
        {
            int extractedCount = 0;

            // Wraps the frame callback to count deliveries, null ones included, so the check at
            // the end knows whether anything was raised.
            var onVideoFrame = new OnVideoFrame((frame) =>
            {
                OnVideoFrameCallback(frame);
                extractedCount++;
            });
            try
            {
                _buffer.Clear();
                ProcessStreamResponse(iResponse, onVideoFrame);
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideo.GetResponseCallback", e.Message);
                // This null goes through the counting wrapper, so the count is at least 1 and
                // CheckAreFramesExtracted adds no second null; for example, two frames followed by
                // an exception gives frame, frame, null.
                onVideoFrame(null);
            }

            CheckAreFramesExtracted(extractedCount);
        }

        private void ProcessStreamResponse(IResponse streamResponse, OnVideoFrame onVideoFrame)
        {
            // A null response parses nothing and leaves the count at 0, so the caller then raises
            // one null frame.
            if (streamResponse != null)
            {
                ProcessMultipleFrames(streamResponse, _buffer, onVideoFrame);
                FinalizeBuffer(_buffer, onVideoFrame);
            }
        }

        private void ProcessMultipleFrames(IResponse streamResponse, ByteBuffer buffer, OnVideoFrame onVideoFrame)
        {
            int read = 0;
            // Reads into the free space after offset plus lenWritten; with a 2097152-byte array,
            // offset 100 and lenWritten 400, it asks for up to 2096652 bytes. A Read that returns
            // 0 marks the end of the stream and ends the loop.
            while ((read = streamResponse.Read(buffer.data, buffer.offset + buffer.lenWritten, buffer.data.Length - (buffer.offset + buffer.lenWritten))) != 0)
            {
                // Checked after each read, so data from the read that finds the instance disposed
                // is dropped unparsed.
                if (_disposed)
                {
                    return;
                }
                buffer.lenWritten += read;
                FrameSeparator.ProcessBuffer(buffer, _bytesVideoId, onVideoFrame,
                    _response.ByteOrder == VideoOS.Mobile.Portable.VideoChannel.Params.VideoParamsHelper.ByteOrder.BigEndian);
                // Compact runs after each parse and before the next Read works out its free space
                // from offset and lenWritten.
                buffer.Compact();
            }
        }

        private void FinalizeBuffer(ByteBuffer buffer, OnVideoFrame onVideoFrame)
        {
            // No separator follows the last frame at the end of the stream, so one copy of the id
            // bytes is appended and the buffer is parsed once more to release that trailing frame.
            buffer.AddData(_bytesVideoId, 0, _bytesVideoId.Length);
            FrameSeparator.ProcessBuffer(buffer, _bytesVideoId, onVideoFrame, 
                _response.ByteOrder == VideoOS.Mobile.Portable.VideoChannel.Params.VideoParamsHelper.ByteOrder.BigEndian);
        }

        private void CheckAreFramesExtracted(int extractedCount)
        {
            // Zero means nothing, not even a null, was raised for this response, so one null tells
            // listeners that the request produced no frames.
            if (extractedCount == 0)
            {
                OnVideoFrameCallback(null);
            }
        }

        private void OnVideoFrameCallback(VideoFrame frame)
        {
            // Frames that arrive after Dispose are dropped, and so are frames when NewFrame has no
            // subscriber.
            if (_disposed)
            {
                return;
            }

            if (NewFrame != null)
            {
                NewFrame(frame);
            }
        }
        #endregion

        #region IVideoSub implementation
        public void Start()
        {
            Run();
        }

        /// <summary>
        /// Does nothing; a GET in progress keeps reading until the stream ends or until Dispose
        /// sets the flag the loop checks.
        /// </summary>
        public void Stop()
        {
        }
        #endregion
    }
}
