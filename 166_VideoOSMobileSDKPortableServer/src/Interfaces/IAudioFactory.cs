using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Audio;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.StreamHandling;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Interface for audio factory
    /// </summary>
    public interface IAudioFactory : IStreamConsumerFactory
    {
        /// <summary>
        /// Create live audio
        /// Family:	Application
        /// </summary>
        /// <param name="response"><see cref="IStreamConsumerFactory"/></param>
        /// <returns>Audio data</returns>
        LiveAudio CreateLiveAudio(BaseRequestStreamResponseDownload<AudioParams> response);

        /// <summary>
        /// Create playback audio
        /// Family:	Application
        /// </summary>
        /// <param name="response"><see cref="IStreamConsumerFactory"/></param>
        /// <returns>Audio data</returns>
        PlaybackAudio CreatePlaybackAudio(BaseRequestStreamResponsePlayback<AudioParams> response);
        /// <summary>
        /// Create push to talk upload stream
        /// Family:	Application
        /// </summary>
        /// <param name="response"><see cref="IStreamConsumerFactory"/></param>
        /// <returns>Audio data</returns>
        PushToTalk CreatePushToTalk(RequestStreamResponseUpload response);
    }
}
