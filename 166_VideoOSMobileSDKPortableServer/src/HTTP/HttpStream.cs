/*
 * Pulls one video stream over an HTTP GET and splits the response body into frames. Each Start or
 * GetNextFrame call issues a request; the response callback reads the body into a shared growable
 * buffer and lets FrameSeparator cut frames at the 16-byte video id separator, raising them
 * through NewFrame. When the body ends, a separator is appended so the last frame is delivered. A
 * null frame tells the subscriber that the request failed or yielded no frames, and after Dispose
 * no further frames are raised.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class HttpStream : IVideo
    {
        /// <summary>
        /// 1 &lt;&lt; 20 is 1,048,576 bytes; the buffer starts at 1 MB and growth stops at 10 MB.
        /// </summary>
        public const int OneMegaByte = 1 << 20;     // 1MB
        public const int InitialBufferSize = OneMegaByte;
        public const int MaximalBufferSize = 10 * OneMegaByte;

        private readonly IRequestStreamResponse _response;
        private readonly string _extension;
        private readonly string _webAddress;
        private readonly ByteBuffer _buffer = new ByteBuffer(InitialBufferSize);

        private bool _disposed = false;
        private IClientContext _iClientContext;
        /// <summary>
        /// Separator pattern: the 16 bytes of the video id in the stream's byte order.
        /// </summary>
        private readonly byte[] _bytesVideoId;
        
        public virtual bool IsSecured { get { return false; } }

        public HttpStream(IRequestStreamResponse response, string extension, IConnectionEndPoint endPoint)
        {
            _disposed = false;
            _response = response;
            _extension = extension;
            _iClientContext = ClientCtxFactory.Create(IsSecured);
            // Shape: <protocol><ip>:<port>/<extension>/<video id>/, with the protocol prefix taken
            // from the client context chosen by IsSecured.
            _webAddress = _iClientContext.Protocol + endPoint.IpAddress + ":" + endPoint.Port + "/" + _extension + "/" +
				_response.VideoId.ToString() + "/";

            _bytesVideoId = response.VideoId.ToByteArray();

            // For a most-significant-byte-first stream the pattern is taken from the inverted guid
            // instead, matching the byte order FrameSeparator is told the stream uses.
            if (response.ByteOrder == StreamParamsHelper.ByteOrder.MostSignificantByteFirst)
            {
                _bytesVideoId = EndiansInvertor.Invert(response.VideoId).ToByteArray();
            }
        }

        ~HttpStream()
        {
            Dispose(true);
        }

        public OnVideoFrame NewFrame { get; set; }
		
        public void GetNextFrame()
        {
            Run();
        }

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The only cleanup is dropping the client context and setting _disposed, which Run, the
        /// read loop and OnVideoFrameCallback check to stop work.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    _iClientContext = null;
                }

                _disposed = true;
            }
        }

        #endregion IDisposable


        private void Run()
        {
			// A disposed stream starts no request and raises no null frame.
			if (_disposed)
				return;

            try
            {
                var request = _iClientContext.CreateRequest(_webAddress);
                request.Method = "GET";

                request.GetResponse(GetResponseCallback);

            }
            catch (Exception exception)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideo.Run", exception.Message);

                // A request that cannot be created or started is reported as one null frame.
                OnVideoFrameCallback(null);
            }
        }

        private void GetResponseCallback(IResponse iResponse)
        {
            int extractedCount = 0;

            // Counting through this wrapper lets CheckAreFramesExtracted send a null only when
            // nothing was raised; the null from the catch below is counted too, so a failure
            // yields one null, not two.
            OnVideoFrame onVideoFrame = frame =>
            {
                OnVideoFrameCallback(frame);
                ++extractedCount;
            };

            try
            {
                _buffer.Clear();

                ProcessStreamResponse(iResponse, onVideoFrame);
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideo.GetResponseCallback", exception.Message);

                onVideoFrame(null);
            }

            CheckAreFramesExtracted(extractedCount);
        }

        private void ProcessStreamResponse(IResponse streamResponse, OnVideoFrame onVideoFrame)
        {
            if (streamResponse == null)
                return;

            ProcessMultipleFrames(streamResponse, _buffer, onVideoFrame);
            FinalizeBuffer(_buffer, onVideoFrame);
        }

        private void ProcessMultipleFrames(IResponse streamResponse, ByteBuffer buffer, OnVideoFrame onVideoFrame)
        {
            int bytesRead = 0;
            // Reads into the free space after the bytes already written; the loop ends when Read
            // returns 0 at the end of the body.
            while ((bytesRead = streamResponse.Read(buffer.data, buffer.offset + buffer.lenWritten,
                       buffer.data.Length - (buffer.offset + buffer.lenWritten))) != 0)
            {
                if (_disposed)
                    break;

                buffer.lenWritten += bytesRead;

                FrameSeparator.ProcessBuffer(buffer, _bytesVideoId, onVideoFrame,
                    _response.ByteOrder == StreamParamsHelper.ByteOrder.MostSignificantByteFirst,
                    OnRequireBiggerBuffer);

                buffer.Compact();
            }
        }

        private void FinalizeBuffer(ByteBuffer buffer, OnVideoFrame onVideoFrame)
        {
            // The final frame has no separator after it, so one is appended to close it; no growth
            // callback is passed for this last pass.
            buffer.AddData(_bytesVideoId, 0, _bytesVideoId.Length);
            FrameSeparator.ProcessBuffer(buffer, _bytesVideoId, onVideoFrame,
                _response.ByteOrder == StreamParamsHelper.ByteOrder.MostSignificantByteFirst, null);
        }

        private void OnRequireBiggerBuffer(ByteBuffer buffer, uint requiredSize)
        {
            int bufferSize = buffer.size;
            // Example: size 1,048,576 and requiredSize 2,500,000 give 2 + 1 = 3 chunks, so
            // 3,145,728 bytes; the result never exceeds 10 MB.
            int additionalChunk = (int)requiredSize / bufferSize + 1;
            int sizeIncreaseInTimes = System.Math.Min(bufferSize * additionalChunk, MaximalBufferSize);
            buffer.Resize(sizeIncreaseInTimes);
        }

        private void CheckAreFramesExtracted(int extractedCount)
        {
            if (extractedCount == 0)
                OnVideoFrameCallback(null);
        }

        private void OnVideoFrameCallback(VideoFrame frame)
        {
			if (_disposed)
				return;

            if (NewFrame != null)
                NewFrame(frame);
        }

        #region IVideoSub

        public void Start()
        {
            Run();
        }
        public void Stop()
        {
        }

        #endregion IVideoSub

    }
}
