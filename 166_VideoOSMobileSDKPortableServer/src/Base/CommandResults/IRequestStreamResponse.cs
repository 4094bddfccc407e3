/*
 * Common stream-response contract: the video id and the byte order that the video output uses.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    public interface IRequestStreamResponse
    {
        Guid VideoId { get; }
        
        /// <summary>
        /// Video output byte order
        /// </summary>
        StreamParamsHelper.ByteOrder ByteOrder { get; }
    }
}
