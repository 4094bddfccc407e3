/*
 * Binds the generic download reply to video parameters and joins it with the stream reply
 * interface, so one object offers the ids, byte order, source size and VideoParams.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    public partial interface IRequestStreamResponseDownload : IRequestStreamResponse,
        IBaseRequestStreamResponseDownload<VideoParams> {
    }

    public class
        RequestStreamResponseDownload : BaseRequestStreamResponseDownload<VideoParams>, IRequestStreamResponseDownload {
        public RequestStreamResponseDownload(Command command,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            command, byteOrder) {
        }

        /// <summary>
        /// These take only the other reply's command, so its StreamParams is not carried over. The
        /// constructors that take a RequestStreamResponseDownload do copy it.
        /// </summary>
        public RequestStreamResponseDownload(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder)
            : base(other.Command, byteOrder) {
        }

        public RequestStreamResponseDownload(BaseCommandResponse other) : base(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }

        public RequestStreamResponseDownload(RequestStreamResponseDownload other,
            StreamParamsHelper.ByteOrder byteOrder) : base(other, byteOrder) {
        }

        public RequestStreamResponseDownload(RequestStreamResponseDownload other) : base(other) {
        }

        /// <summary>
        /// Kept as an alias of StreamParams; both read the same value.
        /// </summary>
        [Obsolete("VideoParams is renamed to StreamParams from release 2018R3")]
        public VideoParams VideoParams => StreamParams;
    }
}
