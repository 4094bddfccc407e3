using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;

namespace VideoOS.Mobile.Server.Service.AudioChannel
{
    /// <summary>
    /// What the stream channels manager reads of an outgoing audio channel when it closes a session's
    /// audio. This version streams outgoing audio through VideoChannelOut (CommChannelVideo's Audio
    /// request), so no channel derives from it yet.
    /// </summary>
    internal abstract class AudioChannelOut
    {
        public abstract AudioSourceType SourceType { get; }

        public abstract IPlaybackController PlaybackController { get; }

        public abstract StreamParams StreamParams { get; }
    }
}
