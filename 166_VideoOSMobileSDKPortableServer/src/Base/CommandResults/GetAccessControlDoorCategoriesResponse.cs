using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessControlDoorCategoriesCmd"/>.
    /// </summary>
    public class GetAccessControlDoorCategoriesResponse : BaseCommandResponse
    {
        /// <summary>
        /// The list of <see cref="AccessControlDoorCategory"/> for the defined system(s).
        /// </summary>
        public IEnumerable<AccessControlDoorCategory> AccessControlDoorCategories { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessControlDoorCategoriesResponse(Command command)
            : base(command)
        {
            // The category list is built entirely from the reply items; this wrapper applies no
            // filtering of its own.
            AccessControlDoorCategories = SerializableAccessControl.GetAccessControlDoorCategories(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessControlDoorCategoriesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
