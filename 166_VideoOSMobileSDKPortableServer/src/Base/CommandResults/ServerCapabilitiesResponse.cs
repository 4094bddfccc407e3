/*
 * Builds the server feature set from a capabilities reply by parsing all output parameters of the
 * command and handing them to ServerFeatures.InitFromCommand, then exposes the result as
 * IServerFeatures.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
    using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

    public class ServerCapabilitiesResponse : BaseCommandResponse {
        public ServerCapabilitiesResponse(Command command) : base(command) {
            var serverFeatures = new ServerFeatures();

            var outputParams = command.ConvertToDictionary();
            serverFeatures.InitFromCommand(outputParams);

            ServerFeatures = serverFeatures;
        }

        public ServerCapabilitiesResponse(BaseCommandResponse other) : this(other.Command) {
        }

        public IServerFeatures ServerFeatures { get; private set; }
    }
}
