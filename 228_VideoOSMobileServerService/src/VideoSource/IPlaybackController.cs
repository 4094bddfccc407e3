/*
 * Seeking within playback. DatabaseMove steps by a SeekType, and GoToTime jumps to a time with
 * SyncPlayback as the default type. Both accept an optional callback that receives an ErrorCodes
 * result, and CurrentTime is settable.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSource
{


  delegate void Done (ErrorCodes errorCode);

    internal interface IPlaybackSeek
    {
        void DatabaseMove(PlaybackParamsHelper.SeekType type, Action<ErrorCodes> onCompleted = null);
          

        DateTime CurrentTime { get; set; }

        void GoToTime(
            DateTime time, 
            PlaybackParamsHelper.SeekType type = (PlaybackParamsHelper.SeekType.SyncPlayback), 
            Action<ErrorCodes> onCompleted = null);
    }
}
