using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessRequestEventTypesCmd"/>.
    /// </summary>
    public class GetAccessRequestEventTypesResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="AccessRequestEventTypes"/> found for the corresponding system(s).
        /// </summary>
        public IEnumerable<AccessControlEventType> AccessControlEventTypes { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessRequestEventTypesResponse(Command command)
            : base(command)
        {
            // The event types are parsed from the reply item list.
            AccessControlEventTypes = SerializableAccessControl.GetAccessControlEventTypes(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessRequestEventTypesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
