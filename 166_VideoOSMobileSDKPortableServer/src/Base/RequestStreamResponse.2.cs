using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{

    /// <summary>
    /// Interface for Request Stream Response
    /// </summary>
    public interface IRequestStreamResponse
    {
        /// <summary>
        /// The id of the resulting video
        /// </summary>
        Guid VideoId { get; }
        
        /// <summary>
        /// The type of the channel the request was sent in
        /// </summary>
        ChannelTypes ChannelType { get; }

        /// <summary>
        /// The byte order for values in the data stream
        /// </summary>
        VideoParamsHelper.ByteOrder ByteOrder { get; }
    }

    /// <summary>
    /// Interface for Request Stream Response Download
    /// </summary>
    public interface IRequestStreamResponseDownload : IRequestStreamResponse
    {
        /// <summary>
        /// The width in pixels of the source
        /// </summary>
        int SourceWidth { get; }

        /// <summary>
        /// The height in pixels of the source
        /// </summary>
        int SourceHeight { get; }

        /// <summary>
        /// The video parameters of the stream.
        /// </summary>
        VideoParams VideoParams { get; }
    }
}
