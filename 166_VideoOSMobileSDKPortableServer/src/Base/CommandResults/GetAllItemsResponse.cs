using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAllItemsCmd"/>.
    /// </summary>
    public class GetAllItemsResponse : BaseCommandResponse
    {
        /// <summary>
        /// The hierarchic view item structure under the <see cref="ViewGroupType.CameraGroup"/> <see cref="ViewGroupCategory.CameraGroup"/> corresponding to the requested <see cref="ItemCategory"/> <paramref name="format"/>.
        /// </summary>
        public ViewGroupTree AllSubItems { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAllItemsResponse(Command command)
            : base(command)
        {
            // Only the first item holds the tree; any further items are ignored.
            SerializableItem item = command.Items?.FirstOrDefault();
            // Without an item, AllSubItems stays null rather than becoming an empty tree.
            if (item != null)
            {
                // The tree is built from the single root item.
                AllSubItems = SerializableViewGroupTree.GetViewGroupTree(item);
            }
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAllItemsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
