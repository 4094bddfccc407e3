using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Client-side representation for a video stream. Interface consists of a few delegates to listen for incoming data and methods to control the stream.
    /// Video will try to maintain a stable flow of video even in the case of connection interruptions so you can generally just create it and start getting data. If you're interested in monitoring connection state you can subscribe to events in the <see cref="Connection"/> object.
    /// The first step is usually to create a Video object using methods on the <see cref="Connection" /> object. There may be one of several format parameters you're using to the method each resulting in a different object.
    /// A separate thread will be created and started, counting and parsing incoming data.
    /// Errors are logged to the log. Lost connection or other unexpected reasons will cause data to stop arriving. The object will continue to try and re-establish the connection until disposed.
    /// </summary>
    public class Video : LiveStream<VideoParams, CameraCapabilities, VideoStreamControl>
    {
        /// <summary>
        /// Only used for back-compatibility to introduce rename from VideoID to StreamId
        /// </summary>
        [Obsolete("VideoID is renamed to StreamId from release 2018R3")]
        public Guid VideoID => StreamId;

        /// <summary>
        /// Only used for back-compatibility to introduce rename from VideoParams to StreamParams
        /// </summary>
        [Obsolete("VideoParams is renamed to StreamParams from release 2018R3")]
        public VideoParams VideoParams => StreamParams;

        /// <summary>
        /// Only used for back-compatibility to introduce rename from VideoControl to StreamControl
        /// </summary>
        [Obsolete("VideoControl is renamed to StreamControl from release 2018R3")]
        public VideoControl VideoControl => StreamControl;

        /// <summary>
        /// Only used for back-compatibility to introduce rename from VideoStreamControl to StreamControl
        /// </summary>
        [Obsolete("VideoStreamControl is renamed to StreamControl from release 2018R3")]
        public VideoStreamControl VideoStreamControl => StreamControl;

        /// <summary>
        /// Only forwards to LiveStream, which creates the transport and runs Initialize.
        /// </summary>
        internal Video(RequestStreamResponseDownload response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        { }

        override internal VideoStreamControl CreateStreamControl(IConnection connection, Guid streamId)
        {
            // Passing OnSuccessChangeStream makes accepted changes flow into this stream's
            // StreamParams. Later reconnect requests are built from those values.
            return new VideoStreamControl(connection, streamId, OnSuccessChangeStream);
        }
    }
}
