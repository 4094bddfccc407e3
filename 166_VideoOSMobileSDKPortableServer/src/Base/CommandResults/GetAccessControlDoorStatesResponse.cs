using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessControlDoorStatesCmd"/>.
    /// </summary>
    public class GetAccessControlDoorStatesResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="Door"/> types.
        /// </summary>
        public AccessControlDoorStates AccessControlDoorStates { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="Portable.MetaChannel.Command"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessControlDoorStatesResponse(Command command)
            : base(command)
        {
            // Only the first item is used. A null Items gives null here, but an empty list makes
            // First throw.
            AccessControlDoorStates = SerializableAccessControl.GetAccessControlDoorStates(command.Items?.First<SerializableItem>());
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessControlDoorStatesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
