using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessRequestEventsCmd"/>.
    /// </summary>
    public class GetAccessRequestEventsResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="AccessControlEventsSearchResults"/> found for the corresponding system(s).
        /// </summary>
        public AccessControlEventsSearchResults AccessControlRequestsSearchResults { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessRequestEventsResponse(Command command)
            : base(command)
        {
            // Access requests reuse the event search-results type and the same event-detail parser
            // as access events.
            AccessControlRequestsSearchResults = new AccessControlEventsSearchResults();
            // Events are parsed from the items; only the systems count is read afterwards.
            AccessControlRequestsSearchResults.AccessControlEvents = VideoOS.Mobile.Portable.MetaChannel.CommEntries.SerializableAccessControl.GetAccessControlEventsDetail(command.Items);
            var retval = command.GetDictionary(Command.ParamsType.Output);
            // Unlike access events, no events count is read here; only the systems count is set
            // when present.
            if (retval.ContainsKey("AccessControlSystemsCount")) AccessControlRequestsSearchResults.AccessControlSystemsCount = System.Convert.ToInt32(retval["AccessControlSystemsCount"]);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessRequestEventsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
