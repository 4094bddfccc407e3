using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Exceptions;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Client-side representation for a playback video stream. Interface consists of a few delegates to listen for incoming data and methods to control the stream. 
    /// The Video object will try to provide you with as much data as possible unless you tell it to slow down by declaring which version of the binary format you are able to parse or a maximum frame rate you're interested in. The video can be played backwards or forwards and speed and start can also be controlled.
    /// Video will try to maintain a stable flow of video even in the case of connection interruptions so you can generally just create it and start getting data. If you're interested in monitoring connection state you can subscribe to events in the <see cref="Connection"/> object.
    /// If you plan on doing PTZ controls this is also controlled from this object. This requires the use of the <see cref="CameraCapabilities" />. When CameraCapabilities is received it comes with access to the Ptz object which is where all commands resides.
    /// Normal use: First step is usually to create a Video object using methods on the <see cref="Connection" /> object. There may be one of several format parameters you're using to the method each resulting in a different object.
    /// A separate thread will be created and started, counting and parsing incoming data.
    /// Errors are logged to the log. Lost connection or other unexpected reasons will cause data to stop arriving. The object will continue to try and re-establish the connection until disposed.
    /// </summary>
    public class PlaybackVideo : PlaybackStream<VideoParams, CameraCapabilities, VideoStreamControl>, IPlaybackAsync, IPlaybackSync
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


        override internal VideoStreamControl CreateStreamControl(IConnection connection, Guid streamId)
        {
            // Accepted stream changes are copied into this stream's StreamParams, which the
            // reconnect request is built from.
            return new VideoStreamControl(connection, streamId, OnSuccessChangeStream);
        }

        internal PlaybackVideo(RequestStreamResponsePlayback response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        { }

        /// <summary>
        /// Call to append additional parameters on the command used to do the "reconnect" to the server/device.
        /// </summary>
        /// <param name="command">Command to append added to</param>
        public override void ExtendReconnectCommand(Command command)
        {
            // Without playback parameters the reconnect still goes out, carrying only the stream
            // parameters, and the gap is logged.
            if(PlaybackParams != null)
                PlaybackParams.ConvertToCommand(ref command);
            else Logger.Instance.Log(LogContent.Error, nameof(PlaybackVideo)+"."+nameof(ExtendReconnectCommand),"PlaybackParams is NULL !");
        }

        /// <summary>
        /// Runs after the caller's NewFrame handler and the failed-frame bookkeeping in LiveStream.
        /// </summary>
        protected override void OnNewFrame(VideoFrame frame)
        {
            // Frames with no payload leave the stored position unchanged.
            if (frame != null && frame.Data != null && frame.Data.Length > 0)
            {

                /* If the video server is restarted while the client is playing this will allow it to reconnect at the time it was at before the restart. 
                * It will continue with normal frame rate and given the precise time that is a sanity check of the time will be done when connecting. 
                */
                PlaybackParams.SeekType = PlaybackParamsHelper.SeekType.Time;
                // Every frame with data overwrites the seek point, so a reconnect resumes at the
                // last delivered frame with a precise seek.
                PlaybackParams.Time = TimeConverter.FromLong((long)frame.MainHeader.TimeStampUtcMs);
            }
        }
    }
}
