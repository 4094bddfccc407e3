using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// A move in the recordings that a playback source runs in turn: the kind of seek, the time it
    /// seeks to, and what is told of its result.
    /// </summary>
    internal class PlaybackCommand
    {
        public PlaybackParamsHelper.SeekType Command { get; set; }

        public DateTime Time { get; set; }

        public Action<ErrorCodes> OnDone { get; set; }
    }
}
