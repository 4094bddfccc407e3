/*
 * Turns the server's stream replies into audio objects for live listening, push-to-talk upload and
 * playback, each built from the reply plus the connection, stream callback and alias held by the
 * base factory.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.Audio {
    using CommandResults;
    using CommonComponents;
    using Connection;
    using Interfaces;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    internal class AudioFactory : BaseStreamConsumerFactory, IAudioFactory {
        /// <summary>
        /// The three values go to the base, and each Create method below passes them unchanged to
        /// the object it builds.
        /// </summary>
        public AudioFactory(IConnection iConnection, IOnVideoStream onVideoStream, string audioAlias) : base(iConnection,
            onVideoStream, audioAlias) {
        }

        public LiveAudio CreateLiveAudio(BaseRequestStreamResponseDownload<AudioParams> response) {
            return new LiveAudio(response, _iConnection, _onVideoStream, _streamAlias);
        }

        public PushToTalk CreatePushToTalk(RequestStreamResponseUpload response) {
            return new PushToTalk(response, _iConnection, _onVideoStream, _streamAlias);
        }

        public PlaybackAudio CreatePlaybackAudio(BaseRequestStreamResponsePlayback<AudioParams> response) {
            return new PlaybackAudio(response, _iConnection, _onVideoStream, _streamAlias);
        }
    }
}
