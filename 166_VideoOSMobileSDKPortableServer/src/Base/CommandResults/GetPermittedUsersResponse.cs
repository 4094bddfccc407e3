using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetPermittedUsersCmd"/>.
    /// </summary>
    public class GetPermittedUsersResponse : BaseCommandResponse
    {
        /// <summary>
        /// A list of the Windows logon names of all users permitted to have an Investigation shared.
        /// </summary>
        public List<string> PermittedUsersList { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetPermittedUsersResponse(Command command)
            : base(command)
        {
            // Every item must carry a "Username" property, otherwise the indexer throws. A null
            // Items gives a null list.
            PermittedUsersList = command.Items?.Select(item => item.Properties["Username"]).ToList();
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetPermittedUsersResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
