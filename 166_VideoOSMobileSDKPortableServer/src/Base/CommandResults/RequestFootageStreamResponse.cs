/*
 * Reads the stream and export ids from a footage stream reply; either id stays Guid.Empty when its
 * key is missing.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;

    public class RequestFootageStreamResponse : BaseCommandResponse, IRequestFootageStreamResponse {
        public RequestFootageStreamResponse(Command command) : base(command) {
            var parameters = command.GetDictionary();
            if (parameters.ContainsKey("StreamId"))
                StreamId = new Guid(parameters["StreamId"]);
            if (parameters.ContainsKey("ExportId"))
                ExportId = new Guid(parameters["ExportId"]);
        }

        public RequestFootageStreamResponse(BaseCommandResponse other) : this(other.Command) {
        }

        public Guid StreamId { get; private set; }
        public Guid ExportId { get; private set; }
    }
}
