using System.Windows.Forms;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Util
{
    /// <summary>
    /// The tag of a navigation tree node: the item that the node stands for, and the context menu
    /// that the tree shows for it.
    /// </summary>
    public class TagInfo
    {
        public ItemID itemID;
        public ContextMenu nodeMenu;

        public TagInfo(ItemID itemID)
        {
            this.itemID = itemID;
        }

        public TagInfo(ItemID itemID, ContextMenu nodeMenu)
        {
            this.itemID = itemID;
            this.nodeMenu = nodeMenu;
        }

        /// <summary>
        /// A node for a kind of item (a folder or a settings node) rather than one item.
        /// </summary>
        public TagInfo(ItemType itemType, ContextMenu nodeMenu) : this(new ItemID(itemType, ""), nodeMenu)
        {
        }
    }
}
