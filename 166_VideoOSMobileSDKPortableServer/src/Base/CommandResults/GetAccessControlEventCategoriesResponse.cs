using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessControlEventCategoriesCmd"/>.
    /// </summary>
    public class GetAccessControlEventCategoriesResponse : BaseCommandResponse
    {
        /// <summary>
        /// The list of <see cref="AccessControlEventCategory"/>  for the defined system(s).
        /// </summary>
        public IEnumerable<AccessControlEventCategory> AccessControlEventCategories { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessControlEventCategoriesResponse(Command command)
            : base(command)
        {
            // Event categories are built from every reply item.
            AccessControlEventCategories = SerializableAccessControl.GetAccessControlEventCategories(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessControlEventCategoriesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
