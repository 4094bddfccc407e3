/*
 * Types the reply to an upload stream request. It carries only the ids and byte order of
 * RequestStreamResponse, with no source size or stream parameters. ReconnectStreamAsyncResult
 * builds one for the Upload signal type.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    public class RequestStreamResponseUpload : RequestStreamResponse {
        public RequestStreamResponseUpload(Command command,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            command, byteOrder) {
        }

        public RequestStreamResponseUpload(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder)
            : this(other.Command, byteOrder) {
        }

        public RequestStreamResponseUpload(BaseCommandResponse other) : this(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }
    }
}
