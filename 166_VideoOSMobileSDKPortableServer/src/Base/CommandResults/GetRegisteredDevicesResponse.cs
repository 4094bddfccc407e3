using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetRegisteredDevicesCmd"/>.
    /// </summary>
    public class GetRegisteredDevicesResponse : BaseCommandResponse
    {
        /// <summary>
        /// A <see cref="List{T}"/> of <see cref="RegisteredDevice"/>.
        /// </summary>
        public List<RegisteredDevice> RegisteredDevices { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetRegisteredDevicesResponse(Command command)
            : base(command)
        {
            // Null when the reply carries no registered-devices block.
            RegisteredDevices = command.RegisteredDevices?.RegisteredDevicesList;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetRegisteredDevicesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
