/*
 * Live audio stream on top of the generic LiveStream base, typed with AudioParams,
 * MicrophoneCapabilities and AudioStreamControl; the base drives the stream and calls
 * CreateStreamControl when it needs a control object for a stream id.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Audio
{
    /// <summary>
    /// Audio stream object, manages audio streams on demand
    /// </summary>
    public class LiveAudio : LiveStream<AudioParams, MicrophoneCapabilities, AudioStreamControl>
    {
        internal LiveAudio(BaseRequestStreamResponseDownload<AudioParams> response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        {
        }

        internal override AudioStreamControl CreateStreamControl(IConnection connection, System.Guid streamId)
        {
            // The inherited OnSuccessChangeStream is handed to the control as its callback, so the
            // base hears about successful stream changes.
            return new AudioStreamControl(connection, streamId, OnSuccessChangeStream);
        }        
    }
}
