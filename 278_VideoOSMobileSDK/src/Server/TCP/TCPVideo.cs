/*
 * Receives one video stream over its own TCP connection and turns the incoming bytes into frames.
 * Each received chunk is appended to a 2 MiB accumulation buffer and split by FrameSeparator,
 * using the stream's video id bytes as separator. The buffer is then compacted so a partial frame
 * waits for the next chunk. Decoded frames go to NewFrame.
 */
using System;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server.TCP
{
    internal class TcpVideo : IVideo, IVideoSub, IDisposable
    {
        bool _disposed = false;

        private TcpClientExt _tcpClientExt;

        private readonly ByteBuffer _byteBuffer;
        private RequestStreamResponse _response;
        private readonly byte[] _bytesVideoId;

        public TcpVideo(RequestStreamResponseDownload response, IConnectionEndPoint endPoint)
        {
            _response = response;
            // These 16 bytes are what the separator scan matches in the stream.
            _bytesVideoId = response.VideoID.ToByteArray();
            _byteBuffer = new ByteBuffer(1024 * 1024 * 2);
            // Data may arrive once the client exists; frames decoded while NewFrame is still null
            // are dropped by ExtractFrame.
            _tcpClientExt = new TcpClientExt(endPoint.IpAddress, endPoint.Port, new TcpClientExt.OnMessage(OnMessage));
        }

        private void OnMessage(ByteBuffer message)
        {
            try
            {
                _byteBuffer.AddData(message);
                // The chunk's bytes are already copied, so the client's buffer is emptied for
                // reuse.
                message.Clear();
                FrameSeparator.ProcessBuffer(_byteBuffer, _bytesVideoId, NewFrame);
                _byteBuffer.Compact();
            }
            catch (Exception ex)
            {
                // Discards all buffered bytes, including a partial frame; the next separator scan
                // resynchronises on later data.
                _byteBuffer.Clear();
                Log.Log.Error("TcpVideo.OnMessage", ex.Message);
            }
        }

        public OnVideoFrame NewFrame { get; set; }

        public void GetNextFrame()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Disposing.DisposeMember(ref _tcpClientExt);
                }
                _disposed = true;
            }
        }

        ~TcpVideo()
        {
            Dispose(true);
        }
    }
}
