/*
 * Playback counterpart of LiveAudio: PlaybackStream runs the recorded-audio stream, and this type
 * only supplies the AudioStreamControl factory for it.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Audio
{
    public class PlaybackAudio : PlaybackStream<AudioParams, MicrophoneCapabilities, AudioStreamControl>
    {
        internal PlaybackAudio(BaseRequestStreamResponsePlayback<AudioParams> response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        {
        }

        internal override AudioStreamControl CreateStreamControl(IConnection connection, System.Guid streamId)
        {
            // Same wiring as LiveAudio: the control gets the inherited OnSuccessChangeStream as
            // its change callback.
            return new AudioStreamControl(connection, streamId, OnSuccessChangeStream);
        }
    }
}
