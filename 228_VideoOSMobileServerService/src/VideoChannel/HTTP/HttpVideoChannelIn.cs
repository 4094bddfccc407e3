/*
 * Receives video frames sent in the bodies of HTTP or HTTPS requests to a per-video URL prefix.
 * Each body is read whole into a reused 5,242,880-byte buffer and parsed by FrameExtractor. Every
 * frame that matches this channel's video id and holds JPEG data is raised through OnData. The
 * client gets back only a status code. Start and Stop forward to the underlying listener, and
 * Dispose stops it once.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.Http;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.SDK.Server;
using VideoOS.Mobile.TCP;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoChannel.HTTP
{
    class HttpVideoChannelIn : ITransportChannelVideoIn
    {
        #region Constructors

        public HttpVideoChannelIn(Type type, int port, string path, Guid videoId)
        {
            _videoId = videoId;

            var tcpSting = new System.Text.StringBuilder();

            tcpSting.Append(type.GetDescription()).Append("+:").Append(port).Append("/").Append(path).Append("/")
                .Append(videoId).Append("/");

            _httpListenerExt = new HttpListenerExt(new[] { tcpSting.ToString() });
            _httpListenerExt.OnNewHttpClient = OnNewHttpClient;
        }

        #endregion

        #region IDisposable Members

        ~HttpVideoChannelIn()
        {
            Dispose(true);
        }

        #endregion

        #region Private Data

        private bool _disposed;

        private readonly HttpListenerExt _httpListenerExt;
        private readonly Guid _videoId;

        #endregion

        #region ITransportChannelVideoIn Members

        public enum Type
        {
            [Description("http://")] Http,
            [Description("https://")] HttpSecure
        };

        /// <summary>
        /// Shared by all requests; its size is the largest body accepted.
        /// </summary>
        private readonly ByteBuffer _byteBuffer = new ByteBuffer(5242880);

        private void OnNewHttpClient(HttpListenerContext httpContext)
        {
            var request = httpContext.Request;
            var response = httpContext.Response;

            var status = HttpStatuses.OK;
            try
            {
                if (request.HasEntityBody)
                {
                    // ContentLength64 is -1 when no length is sent, so such bodies pass this check
                    // and are read up to the buffer's free space.
                    var len = request.ContentLength64;
                    if (len > _byteBuffer.data.Length)
                    {
                        status = HttpStatuses.RequestEntityTooLarge;
                    }
                    else
                    {
                        var stream = request.InputStream;
                        // Clearing first means each request is parsed on its own, with no bytes
                        // left over from the previous one.
                        _byteBuffer.Clear();
                        int read = 0;
                        while ((read = stream.Read(_byteBuffer.data, _byteBuffer.end, _byteBuffer.rest)) > 0)
                        {
                            _byteBuffer.lenWritten += read;
                        }

                        stream.Close();

                        try
                        {
                            bool found = FrameExtractor.ExtractFrame(_byteBuffer, OnVideoFrame, false);
                            // A body with no frame found, or any exception raised while
                            // extracting, is answered with 400 Bad Request.
                            if (!found)
                                throw new InvalidDataException();
                        }
                        catch (Exception error)
                        {
                            status = HttpStatuses.BadRequest;
                            Log.Error("HttpVideoChannelIn.OnNewHttpClient - parser exception", error.Message);
                        }
                    }
                }
                else
                {
                    // Requests without a body are refused with Method Not Allowed.
                    status = HttpStatuses.MethodNotAllowed; //not allowed
                }
            }
            catch (Exception error)
            {
                Log.Error("HttpVideoChannelIn.OnNewHttpClient - Internal Exception", error.Message);
                status = HttpStatuses.InternalServerError;
            }

            // Every path ends here: the chosen status and its description are sent, and the
            // response is closed with no body.
            response.StatusCode = (int)status;
            response.StatusDescription = status.GetDescription();

            response.Close();
        }

        private void OnVideoFrame(VideoFrame frame)
        {
            // Frames for another video id or with non-JPEG data are rejected by throwing, rather
            // than skipped.
            if (frame.FrameHeader.VideoID != _videoId || !VideoOS.Mobile.Portable.Utilities.JpegHelper.IsJpeg(frame.FrameData))
                throw new InvalidDataException();

            // Each accepted frame is stamped with the local receive time, not with a time from the
            // frame header.
            if (OnData != null)
                OnData(new MediaData { Bytes = frame.FrameData, DateTime = DateTime.Now, MediaContent = MediaContent.Reference });
        }

        #endregion

        #region ITransportChannelVideoIn Members

        public OnVideoInData OnData { get; set; }

        public void Start()
        {
            _httpListenerExt.Start();
        }

        public void Stop()
        {
            _httpListenerExt.Stop();
        }

        #endregion

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls stop the listener only once.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Get rid of managed resources
                    Stop();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
