/*
 * Reads the id of a newly started export from its reply. A missing ExportId leaves Guid.Empty, and
 * a malformed one makes new Guid throw.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;

    public class StartExportResponse : BaseCommandResponse {
        public StartExportResponse(Command command) : base(command) {
            var parameters = command.GetDictionary();
            if (parameters.ContainsKey("ExportId"))
                ExportId = new Guid(parameters["ExportId"]);
        }

        public StartExportResponse(BaseCommandResponse other) : this(other.Command) {
        }

        public Guid ExportId { get; private set; }
    }
}
