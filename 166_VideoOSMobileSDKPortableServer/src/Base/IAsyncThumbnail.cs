/*
 * Declares asynchronous thumbnail calls: one takes only VideoParams, and the other also takes
 * PlaybackParams.
 */
#region using statements

using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncThumbnail
    {
        IAsyncResult GetThumbnail(VideoParams videoParams, OnResponse onResponse = null);
        IAsyncResult GetThumbnailByTime(VideoParams videoParams, PlaybackParams playbackParams, OnResponse onResponse = null);
    }
}
