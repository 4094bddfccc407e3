using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Response class for RequestStream command
    /// </summary>
    public class RequestStreamResponse : BaseCommandResponse, IRequestStreamResponse
    {
        /// <summary>
        /// Gets the video id for the video stream.
        /// </summary>
        public Guid VideoId { get; private set; }

        public ChannelTypes ChannelType { get; private set; }

        public VideoParamsHelper.ByteOrder ByteOrder { get; private set; }

        public RequestStreamResponse(Command command, VideoParamsHelper.ByteOrder byteOrder) : base(command)
        {
            var dic = command.GetDictionary(Command.ParamsType.OutputParams);
            // VideoId and Protocol are required. A missing key throws KeyNotFoundException, and a
            // malformed id throws FormatException.
            VideoId = new Guid(dic["VideoId"]);
            ChannelType = EnumsHelper.EnumConverter<ChannelTypes>(dic["Protocol"]);
            // The caller's byte order is the default. A ByteOrder key in the reply overrides it.
            ByteOrder = byteOrder;
            if (dic.ContainsKey("ByteOrder"))
            {
                ByteOrder = EnumsHelper.EnumConverter<VideoParamsHelper.ByteOrder>(dic["ByteOrder"]);
            }
        }
    }

    /// <summary>
    /// Response class for Request Download Stream
    /// </summary>
    public class RequestStreamResponseDownload : RequestStreamResponse, IRequestStreamResponseDownload
    {
        /// <summary>
        /// The original width of the views video content
        /// </summary>
        public int SourceWidth { get; private set; }
        /// <summary>
        /// The original height of the views video content
        /// </summary>
        public int SourceHeight { get; private set; }
        /// <summary>
        /// Gets video parameters.
        /// </summary>
        public VideoParams VideoParams { get; set; }


        public RequestStreamResponseDownload(Command command, VideoParamsHelper.ByteOrder byteOrder)
            : base(command, byteOrder)
        {
            var dic = command.GetDictionary(Command.ParamsType.OutputParams);
            // Source size is optional and stays 0 when absent. A non-numeric value throws
            // FormatException.
            if (dic.ContainsKey("SrcWidth"))
                SourceWidth = Convert.ToInt32(dic["SrcWidth"]);
            if (dic.ContainsKey("SrcHeight"))
                SourceHeight = Convert.ToInt32(dic["SrcHeight"]);
        }
    }

    /// <summary>
    /// Response class for Request Live Stream
    /// </summary>
    public class RequestStreamResponseLive : RequestStreamResponseDownload
    {
        /// <summary>
        /// Adds no parsing of its own; everything comes from the download reply.
        /// </summary>
        public RequestStreamResponseLive(Command command, VideoParamsHelper.ByteOrder byteOrder)
            : base(command, byteOrder)
        {
        }
    }

    /// <summary>
    /// Response class for Request Playback Stream
    /// </summary>
    public class RequestStreamResponsePlayback : RequestStreamResponseDownload
    {    /// <summary>
        /// Gets playback parameters.
        /// </summary>
        public PlaybackParams PlaybackParams { get; set; }

        public RequestStreamResponsePlayback(Command command, VideoParamsHelper.ByteOrder byteOrder)
            : base(command, byteOrder)
        {
        }
    }

    /// <summary>
    /// Response class for Request Upload Stream
    /// </summary>
    public class RequestStreamResponseUpload : RequestStreamResponse  
    {
        public RequestStreamResponseUpload(Command command, VideoParamsHelper.ByteOrder byteOrder)
            : base(command, byteOrder)
        {
        }
    }
    /// <summary>
    /// Not derived from BaseCommandResponse, so it has no error fields. SourceWidth and
    /// SourceHeight are never set here and stay 0.
    /// </summary>
    public class RequestPlaybackControllerResponse : IRequestStreamResponseDownload
    {
        /// <summary>
        /// Gets the video id for the video stream.
        /// </summary>
        public Guid VideoId { get; private set; }

        public ChannelTypes ChannelType { get; private set; }

        public VideoParamsHelper.ByteOrder ByteOrder { get; private set; }

        public int SourceWidth { get; private set; }

        public int SourceHeight { get; private set; }

        public VideoParams VideoParams
        {
            get; set;
        }

        public RequestPlaybackControllerResponse(Command tCommand, VideoParamsHelper.ByteOrder byteOrder)
        {
            var dic = tCommand.GetDictionary(Command.ParamsType.OutputParams);
            // The id comes from PlaybackControllerId rather than VideoId.
            VideoId = new Guid(dic["PlaybackControllerId"]);
            ChannelType = EnumsHelper.EnumConverter<ChannelTypes>(dic["Protocol"]);
            ByteOrder = byteOrder;
            if (dic.ContainsKey("ByteOrder"))
            {
                ByteOrder = EnumsHelper.EnumConverter<VideoParamsHelper.ByteOrder>(dic["ByteOrder"]);
            }
        }
    }
}
