using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.SDK.Portable.Server.Base.StreamHandling;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Contains functions that factory for classes
    /// </summary>
    public interface IVideoFactory : IStreamConsumerFactory
    {
        /// <summary>
        /// Creates a LiveVideo class
        /// </summary>
        /// <param name="response">Response data from a successful RequestStream for live video</param>
        /// <returns>LiveVideo instance or null if failed</returns>
        LiveVideo CreateLiveVideo(RequestStreamResponseLive response);

        /// <summary>
        /// Creates a PlaybackVideo class
        /// </summary>
        /// <param name="response">Response data from a successfully RequestStream for playback video</param>
        /// <returns>PlaybackVideo instance or null if failed</returns>
        PlaybackVideo CreatePlaybackVideo(RequestStreamResponsePlayback response);

        /// <summary>
        /// Creates a PlaybackController class
        /// </summary>
        /// <param name="response">Response data from a successful RequestPlaybackController</param>
        /// <returns>PlaybackController instance or null if failed</returns>
        PlaybackController CreatePlaybackController(RequestPlaybackControllerResponse response);

        /// <summary>
        /// Creates a PushVideo class
        /// </summary>
        /// <param name="response">Response data from a successful RequestStreamUpload</param>
        /// <returns>PushVideo instance or null if failed</returns>
        PushVideo CreatePushVideo(RequestStreamResponseUpload response);
    }
}
