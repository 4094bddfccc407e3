using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetActionsCmd"/>.
    /// </summary>
    public class GetActionsResponse : BaseCommandResponse
    {
        /// <summary>
        /// A list of all <see cref="OEHeaderGroup"/>.
        /// </summary>
        public List<OEHeaderGroup> OeHeaderGroups { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetActionsResponse(Command command)
            : base(command)
        {
            // The reply's list is exposed directly, so changes made to it are shared with the
            // command.
            OeHeaderGroups = command.OutputsAndEvents;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetActionsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
