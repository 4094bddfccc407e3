/*
 * Wraps a command reply and fills a CameraCapabilities object from its output parameters once the
 * base constructor has validated them.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    public class CameraCapabilitiesResponse : BaseCommandResponse
    {
        public CameraCapabilities Capabilities { get; private set; }

        public CameraCapabilitiesResponse(Command command) : base(command)
        {
            Capabilities = new CameraCapabilities();
            // This is built after the base check, so a failed check leaves the capabilities read
            // from the replaced parameter list.
            Dictionary<string, string> p = command.ConvertToDictionary(Command.ParamsType.Output);            
            Capabilities.InitFromCommand(p);
        }

        public CameraCapabilitiesResponse(BaseCommandResponse other) : this(other.Command)
        {
            // Empty
        }
    }
}
