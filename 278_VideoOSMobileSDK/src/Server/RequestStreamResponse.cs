/*
 * Holds the common fields read from a stream request's reply: the video id, the channel type and
 * the byte order.
 */
using ChannelTypes = VideoOS.Mobile.Portable.MetaChannel.ChannelTypes;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    public class RequestStreamResponse
    {
        public System.Guid VideoID { get; private set; }

        public ChannelTypes ChannelType { get; private set; }

        public VideoParamsHelper.ByteOrder ByteOrder { get; private set; }

        public RequestStreamResponse(Command tCommand, VideoParamsHelper.ByteOrder byteOrder)
        {
            // Needs the output dictionary already built, with VideoId and Protocol present; a
            // missing key or a malformed Guid throws.
            var output = tCommand.GetDictionary(Command.ParamsType.Output);

            VideoID = new System.Guid(output["VideoId"]);
            ChannelType = Enums.EnumsHelper.EnumConverter<ChannelTypes>(output["Protocol"]);

            // The byte order passed in is used unless the reply carries its own ByteOrder
            // parameter.
            ByteOrder = byteOrder;
            if (output.ContainsKey("ByteOrder"))
                ByteOrder = Enums.EnumsHelper.EnumConverter<VideoParamsHelper.ByteOrder>(output["ByteOrder"]);
        }
    }
}
