/*
 * Parses the ids and byte order that all the stream replies share; the download, playback and
 * upload replies derive from it. A missing VideoId or StreamId key leaves Guid.Empty, and a
 * malformed GUID string makes new Guid throw.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.Utilities;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    public class RequestStreamResponse : BaseCommandResponse, IRequestStreamResponse {
        public RequestStreamResponse(Command command,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            command) {
            var parameters = command.GetDictionary();
            if (parameters.ContainsKey("VideoId"))
                VideoId = new Guid(parameters["VideoId"]);
            if (parameters.ContainsKey("StreamId"))
                StreamId = new Guid(parameters["StreamId"]);
            // Example: with the default argument, a reply that carries a ByteOrder parameter sets
            // the order from that parameter, and a reply without one keeps
            // most-significant-byte-first.
            ByteOrder = byteOrder;
            if (parameters.ContainsKey("ByteOrder"))
                ByteOrder = parameters["ByteOrder"].EnumConverter<StreamParamsHelper.ByteOrder>();
        }

        public RequestStreamResponse(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder) : this(
            other.Command, byteOrder) {
        }

        /// <summary>
        /// Forwards with most-significant-byte-first, the same default the Command constructor
        /// uses.
        /// </summary>
        public RequestStreamResponse(BaseCommandResponse other) : this(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }

        public Guid VideoId { get; private set; }
        public Guid StreamId { get; private set; }
        public StreamParamsHelper.ByteOrder ByteOrder { get; private set; }
    }
}
