using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessControlEventsCmd"/>.
    /// </summary>
    public class GetAccessControlEventsResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="AccessControlEventsSearchResults"/> found for the corresponding system(s).
        /// </summary>
        public AccessControlEventsSearchResults AccessControlEventsSearchResults { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessControlEventsResponse(Command command)
            : base(command)
        {
            // The results object is always created, so AccessControlEventsSearchResults is never
            // null after construction.
            AccessControlEventsSearchResults = new AccessControlEventsSearchResults();
            // Events come from the items; both counts below come from the output parameters.
            AccessControlEventsSearchResults.AccessControlEvents = VideoOS.Mobile.Portable.MetaChannel.CommEntries.SerializableAccessControl.GetAccessControlEventsDetail(command.Items);
            var retval = command.GetDictionary(Command.ParamsType.Output);
            // The events count is whatever the server reports and may differ from the number of
            // events returned here.
            if (retval.ContainsKey("AccessControlEventsCount")) AccessControlEventsSearchResults.AccessControlEventsCount = System.Convert.ToInt32(retval["AccessControlEventsCount"]);
            // Each count is optional. Convert.ToInt32 throws on a non-numeric value.
            if (retval.ContainsKey("AccessControlSystemsCount")) AccessControlEventsSearchResults.AccessControlSystemsCount = System.Convert.ToInt32(retval["AccessControlSystemsCount"]);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessControlEventsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
