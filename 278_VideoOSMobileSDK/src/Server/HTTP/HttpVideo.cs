/*
 * Fetches video frames over HTTP for one stream. The constructor builds a URL from the endpoint
 * and video id, then starts a background thread that runs Run. Each Run claims one pending request
 * from a counter, issues a GET, and feeds the response body through a 2 MiB buffer into
 * FrameSeparator, which delivers frames to the NewFrame callback. GetNextFrame adds a pending
 * request, and Dispose zeroes the counter and disposes the thread; that counter is shared with the
 * thread and guarded by _mutex.
 */
using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using BinaryFrameHeaderExtSizes = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtSizes;
using System;
using System.IO;
using System.Net;
using VideoOS.Mobile.AdvancedThreading;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server.HTTP
{
    internal class HttpVideo : IVideo, IVideoSub, IDisposable
    {
        private readonly RequestStreamResponseDownload _response;
        private readonly string _extension;
        private readonly string _webAddress;
        private CycleThreadMember _thread;
        /// <summary>
        /// Starts at 1, so the first pass of Run fetches once without a GetNextFrame call; each
        /// GetNextFrame allows one more GET.
        /// </summary>
        private int _requestCounter = 1;
        private readonly ByteBuffer _buffer;
        private ChunkState _currState = ChunkState.ChunkHeader;
        /// <summary>
        /// The video id bytes in the stream's byte order. They are passed to FrameSeparator with
        /// each buffer and appended once at the end of a response.
        /// </summary>
        private readonly byte[] _bytesVideoId;
        private readonly Object _mutex = new Object();
        private bool _disposed = false;

        public virtual string Protocol { get { return "http://"; } }

        public HttpVideo(RequestStreamResponseDownload response, string extension, IConnectionEndPoint endPoint)
        {
            _response = response;
            _extension = extension;
            // Protocol is virtual, so a subclass changes the scheme here. The result has the form
            // scheme + address + ':' + port + '/' + extension + '/' + video id + '/'.
            _webAddress = Protocol + endPoint.IpAddress + ":" + endPoint.Port + "/" + _extension + "/" + _response.VideoID + "/";

            // 2097152 bytes is 2 MiB; ProcessMultipleFrames reads into whatever part of it lies
            // beyond offset + lenWritten.
            _buffer = new ByteBuffer(2097152);

            _bytesVideoId = response.VideoID.ToByteArray();
            if (response.ByteOrder == VideoParamsHelper.ByteOrder.BIG_ENDIAN)
                _bytesVideoId = EndiansInvertor.Invert(response.VideoID).ToByteArray();

            _thread = new CycleThreadMember(Run, null, null) { Name = "HttpVideo.Run" };
            _thread.StartThread();
        }

        ~HttpVideo()
        {
            Dispose(true);
        }

        public OnVideoFrame NewFrame { get; set; }

        public void GetNextFrame()
        {
            lock (_mutex) ++_requestCounter;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                lock (_mutex)
                    _requestCounter = 0;
                Disposing.DisposeMember(ref _thread);
            }

            _disposed = true;
        }

        private void Run()
        {
            var validRequest = false;
            // The counter is checked and decremented under the lock, but the HTTP call runs
            // outside it, so GetNextFrame never waits on the network.
            lock (_mutex)
                if (_requestCounter > 0)
                {
                    validRequest = true;
                    --_requestCounter;
                }

            if (validRequest)
            {
                try
                {
                    var webRequest = (HttpWebRequest)WebRequest.Create(_webAddress);
                    webRequest.Method = "GET";
                    webRequest.ContentType = "text/xml";
                    webRequest.ContentLength = 0;
                    using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
                    using (var streamResponse = webResponse.GetResponseStream())
                    {
                        // Bytes left over from a previous response are dropped before the new body
                        // is read.
                        _buffer.Clear();
                        ProcessMultipleFrames(streamResponse);
                        streamResponse.Close();
                        webResponse.Close();
                    }
                }
                catch (Exception e)
                {
                    // Network and parsing errors are only logged. The claimed request is not given
                    // back, so a retry needs another GetNextFrame.
                    Log.Log.Error("HttpVideo.Run", e.Message);
                }
            }
        }

        private void ProcessMultipleFrames(Stream streamResponse)
        {
            int readed = 0;
            // Each read fills the free space after the written data. The separator then consumes
            // complete frames and Compact is called, so the loop keeps reading into the same
            // buffer until Read returns 0 at the end of the body.
            while ((readed = streamResponse.Read(_buffer.data, _buffer.offset + _buffer.lenWritten, _buffer.data.Length - (_buffer.offset + _buffer.lenWritten))) != 0)
            {
                _buffer.lenWritten += readed;
                FrameSeparator.ProcessBuffer(_buffer, _bytesVideoId, NewFrame, _response.ByteOrder == VideoParamsHelper.ByteOrder.BIG_ENDIAN);
                _buffer.Compact();
            }
            
            FinalizeBuffer(_buffer);
        }

        private void FinalizeBuffer(ByteBuffer buffer)
        {
            // The id bytes are appended once more and the buffer is processed a last time. Data
            // left after the final read is thus followed by the same bytes the separator was given
            // for earlier frames.
            _buffer.AddData(_bytesVideoId, 0, _bytesVideoId.Length);
            FrameSeparator.ProcessBuffer(_buffer, _bytesVideoId, NewFrame, _response.ByteOrder == VideoParamsHelper.ByteOrder.BIG_ENDIAN);
        }

        private void ProcessSingleFrame(Stream streamResponse)
        {
            int readed = 0;
            while ((readed = streamResponse.Read(_buffer.data, _buffer.offset + _buffer.lenWritten, _buffer.data.Length - (_buffer.offset + _buffer.lenWritten))) != 0)
                _buffer.lenWritten += readed;

            ProcessImageFrame(_buffer.data, _buffer.begin, _buffer.lenWritten);
        }

        private void OnMessage(byte[] data, int offset, int len)
        {
            // Data shorter than 36 bytes cannot reach the offset at which ProcessImageFrame reads
            // the extension, so it is ignored.
            if (len < 36)
                return;

            ProcessImageFrame(data, offset, len);
        }

        private void ProcessImageFrame(byte[] data, int offset, int len)
        {
            try
            {
                // Extract some details.
                var header = new BinaryFrameHeader();
                // The header is parsed at offset. The size extension is read at offset + 36 when
                // any extension flag is set, and the payload starts at offset + HeaderSizeBytes.
                // For example, with HeaderSizeBytes 40 and FrameSizeBytes 1000, bytes offset+40
                // through offset+1039 are copied.
                BinaryFrameHeaderHelper.ByteArrToStructure(data, offset, ref header);

                BinaryFrameHeaderExtSizes extendedHeader = new BinaryFrameHeaderExtSizes();
                if (header.HeaderExtensionFlags != 0)
                    BinaryFrameHeaderHelper.ByteArrToStructure(data, offset + 36, ref extendedHeader);

                // Only the main header, the size extension and the payload are filled here; the
                // other VideoFrame fields keep their defaults.
                var frame = new VideoFrame { FrameHeader = header, FrameExtSizes = extendedHeader, FrameData = new byte[header.FrameSizeBytes] };

                Array.Copy(data, offset + header.HeaderSizeBytes, frame.FrameData, 0, header.FrameSizeBytes);

                if (NewFrame != null)
                    NewFrame(frame);
            }
            catch (Exception e)
            {
                // A buffer too short for FrameSizeBytes makes Array.Copy throw; the frame is then
                // logged and dropped rather than passed on.
                Log.Log.Error("HttpVideo.ProcessImageFrame", e.Message);
            }
        }
    }
}
