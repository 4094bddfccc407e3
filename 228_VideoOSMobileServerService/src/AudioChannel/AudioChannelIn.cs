/*
 * Receives a client's pushed audio over HTTP and hands each frame to the speaker's upload channel.
 * The constructor registers listener prefixes built from the meta channel's configured address and
 * port and the channel's stream id. Start opens the upload channel first and then the listener.
 * Each request's body is read whole into one reusable buffer, split into frames, and answered with
 * a status. The time of the last request lets the owner expire an idle channel through HasExpired.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using VideoOS.Mobile.Http;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Server;
using VideoOS.Mobile.Server.Service.AudioUpload;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoChannel.HTTP;
using VideoOS.Mobile.TCP;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.AudioChannel
{
    /// <summary>
    /// A client's push-to-talk stream: the audio frames it posts to /&lt;alias&gt;/Audio/&lt;stream id&gt;/
    /// on the server's HTTP port go to the speaker's upload channel.
    /// </summary>
    internal class AudioChannelIn : IParametrizedDataChannel<StreamParams>, IControl
    {
        private readonly HttpListenerExt _httpListenerExt;
        private readonly IAudioUploadChannel _uploadChannel;
        /// <summary>
        /// Reused by every request. Its capacity is the upload channel's limit times 1024 bytes,
        /// and a request declaring a longer body is refused.
        /// </summary>
        private readonly ByteBuffer _byteBuffer = new ByteBuffer(AudioUploadChannel.TransmitDataLimitInBytes * 1024);
        private DateTime _lastRequestUtc = DateTime.UtcNow;
        private bool _disposed;

        public AudioChannelIn(IAudioUploadChannel uploadChannel, StreamParams streamParams, ChannelParams channelParams)
        {
            _uploadChannel = uploadChannel;
            StreamParams = streamParams;
            ChannelParams = channelParams;
            var address = InternalConfig.Config.HttpMetaChannel.Address;
            _httpListenerExt = new HttpListenerExt(HttpChannelConstants.GetPrefixes("http", address.IP, address.Port,
                channelParams.StreamId, HttpChannelTypes.AudioChannel).ToArray());
            _httpListenerExt.OnNewHttpClient = OnNewHttpClient;
        }

        public StreamParams StreamParams { get; set; }

        public ChannelParams ChannelParams { get; }

        public OnConnectionClose ConnectionClose { get; set; }

        public void ProcessNewStreamParams(StreamParams streamParams)
        {
            StreamParams = streamParams;
        }

        private void OnNewHttpClient(HttpListenerContext httpContext)
        {
            // Set before any check, so even a refused request counts as activity for HasExpired.
            _lastRequestUtc = DateTime.UtcNow;
            var status = HttpStatuses.OK;
            try
            {
                if (!httpContext.Request.HasEntityBody)
                {
                    status = HttpStatuses.MethodNotAllowed;
                }
                else if (httpContext.Request.ContentLength64 > _byteBuffer.data.Length)
                {
                    status = HttpStatuses.RequestEntityTooLarge;
                }
                else
                {
                    // Resets the buffer so each request is read from offset zero.
                    _byteBuffer.Clear();
                    using (var stream = httpContext.Request.InputStream)
                    {
                        int read;
                        // Reads until the stream ends or the buffer's free space reaches zero. A
                        // body without a declared length reports -1 and passes the size check, and
                        // then at most the capacity is read.
                        while ((read = stream.Read(_byteBuffer.data, _byteBuffer.end, _byteBuffer.rest)) > 0)
                        {
                            _byteBuffer.lenWritten += read;
                        }
                    }
                    // The byte order of frame headers follows the stream parameters; a false
                    // result answers BadRequest.
                    if (!FrameExtractor.ExtractFrame(_byteBuffer, OnAudioFrame, StreamParams.ByteOrder == StreamParamsHelper.ByteOrder.MostSignificantByteFirst))
                    {
                        status = HttpStatuses.BadRequest;
                    }
                }
            }
            catch (Exception error)
            {
                Log.Error("AudioChannelIn.OnNewHttpClient", error.Message);
                // InvalidDataException, which OnAudioFrame throws for a frame of another stream,
                // answers BadRequest; any other error answers InternalServerError.
                status = error is InvalidDataException ? HttpStatuses.BadRequest : HttpStatuses.InternalServerError;
            }

            // Every request gets a status and is closed, also after an error.
            httpContext.Response.StatusCode = (int)status;
            httpContext.Response.StatusDescription = status.GetDescription();
            httpContext.Response.Close();
        }

        private void OnAudioFrame(VideoFrame frame)
        {
            // A frame of another stream is refused, as the video push channel refuses one.
            if (frame.FrameHeader.VideoID != ChannelParams.StreamId)
                throw new InvalidDataException();

            // Frames are stamped with the local time they were received, not a time taken from the
            // frame.
            _uploadChannel.AddData(new MediaData { Bytes = frame.FrameData, DateTime = DateTime.Now });
        }

        public bool HasExpired(TimeSpan timeout)
        {
            // Compared in UTC so daylight saving clock changes do not shift the age.
            return DateTime.UtcNow - _lastRequestUtc > timeout;
        }

        public UserConnection GetUserConnection()
        {
            var info = new UserConnection { ItemId = StreamParams.ItemId, StreamId = ChannelParams.StreamId };
            info.SetConnectionType(UserConnection.ConnectionTypes.Live);
            info.SetConnectionState(UserConnection.ConnectionState.Running);
            info.SetStreamType(UserConnection.StreamType.Audio);
            return info;
        }

        public void Start()
        {
            _uploadChannel.Start();
            _httpListenerExt.Start();
        }

        /// <summary>
        /// The reverse of Start: the listener stops first so no request adds data to a stopped
        /// upload channel.
        /// </summary>
        public void Stop()
        {
            _httpListenerExt.Stop();
            _uploadChannel.Stop();
        }

        public void Dispose()
        {
            // A second Dispose does nothing. The listener is only stopped, while the upload
            // channel is disposed.
            if (_disposed)
                return;
            _disposed = true;
            _httpListenerExt.Stop();
            _uploadChannel.Dispose();
        }
    }
}
