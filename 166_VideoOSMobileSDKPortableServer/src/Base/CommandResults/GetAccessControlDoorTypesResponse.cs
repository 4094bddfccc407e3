using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAccessControlDoorTypesCmd"/>.
    /// </summary>
    public class GetAccessControlDoorTypesResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="Door"/> types.
        /// </summary>
        public IEnumerable<AccessControlDoorType> AccessControlDoorTypes { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="Portable.MetaChannel.Command"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAccessControlDoorTypesResponse(Command command)
            : base(command)
        {
            // Door types are read from the whole item list.
            AccessControlDoorTypes = SerializableAccessControl.GetAccessControlDoorTypes(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAccessControlDoorTypesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
