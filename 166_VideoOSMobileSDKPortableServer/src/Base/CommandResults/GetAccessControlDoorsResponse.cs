using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessControlDoorsCmd"/>.
    /// </summary>
    public class GetAccessControlDoorsResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="AccessControlDoorsSearchResults"/> found for the corresponding system(s).
        /// </summary>
        public AccessControlDoorsSearchResults AccessControlDoorsSearchResults { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessControlDoorsResponse(Command command)
            : base(command)
        {
            // The results object is always created, even if the reply holds no doors, so the
            // property is never null here.
            AccessControlDoorsSearchResults = new AccessControlDoorsSearchResults();
            // The door list comes from the items; the systems count comes separately from the
            // output parameters.
            AccessControlDoorsSearchResults.AccessControlDoors = VideoOS.Mobile.Portable.MetaChannel.CommEntries.SerializableAccessControl.GetAccessControlDoors(command.Items);
            var retval = command.GetDictionary(Command.ParamsType.Output);
            // Without the key the count keeps its default. Convert.ToInt32 throws on a non-numeric
            // value.
            if (retval.ContainsKey("AccessControlSystemsCount")) AccessControlDoorsSearchResults.AccessControlSystemsCount = System.Convert.ToInt32(retval["AccessControlSystemsCount"]);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessControlDoorsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
