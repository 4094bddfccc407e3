using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessControlSystemsCmd"/>.
    /// </summary>
    public class GetAccessControlSystemsResponse : BaseCommandResponse
    {
        /// <summary>
        /// A list of the Access Control <see cref="AccessControlSystem">systems</see> on the currently connected <see cref="Portable.Server.Client.ServerInformationHandler"/>.
        /// </summary>
        public IEnumerable<AccessControlSystem> AccessControlSystems { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessControlSystemsResponse(Command command)
            : base(command)
        {
            // Systems are built from all reply items.
            AccessControlSystems = VideoOS.Mobile.Portable.MetaChannel.CommEntries.SerializableAccessControl.GetAccessControlSystems(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessControlSystemsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
