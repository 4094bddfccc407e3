/*
 * Wraps a command reply whose output parameters are exposed as server configuration parameters
 * once the base constructor has validated them.
 */
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    public class AddressBookServiceResponse : BaseCommandResponse
    {
        public ServerConfigurationParams ServerConfigurationParams { get; private set; }

        public AddressBookServiceResponse(Command command) : base(command)
        {
            // Runs after the base check, so it reads any output parameters that the check
            // replaced.
            ServerConfigurationParams = new ServerConfigurationParams(command,
                                                                      2047u,
                                                                      Command.ParamsType.Output);
        }

        public AddressBookServiceResponse(BaseCommandResponse other) : this(other.Command)
        {
            // Empty
        }
    }
}
