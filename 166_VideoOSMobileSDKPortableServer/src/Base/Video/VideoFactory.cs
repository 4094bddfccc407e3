/*
 * Builds the live, playback, playback-controller and push video objects from their server
 * responses, handing each the connection, video-stream callback and stream alias kept by the base
 * factory; the playback controller receives no callback.
 */
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommonComponents;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    internal class VideoFactory : BaseStreamConsumerFactory, IVideoFactory
    {
        /// <summary>
        /// The arguments go straight to the base factory; the Create methods read them back through
        /// its fields or properties.
        /// </summary>
        internal VideoFactory(IConnection iConnection, IOnVideoStream onVideoStream, string streamAlias)
            : base(iConnection, onVideoStream, streamAlias)
        {
        }

        public LiveVideo CreateLiveVideo(RequestStreamResponseLive response)
        {
            return new LiveVideo(response, _iConnection, _onVideoStream, _streamAlias);
        }

        public PlaybackVideo CreatePlaybackVideo(RequestStreamResponsePlayback response)
        {
            return new PlaybackVideo(response, _iConnection, _onVideoStream, _streamAlias);
        }

        public PlaybackController CreatePlaybackController(RequestPlaybackControllerResponse response)
        {
            return new PlaybackController(response, IConnection, StreamAlias);
        }

        public PushVideo CreatePushVideo(RequestStreamResponseUpload response)
        {
            return new PushVideo(response, IConnection, OnVideoStream, StreamAlias);
        }
    }
}
