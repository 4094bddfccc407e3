using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.AddIn.PlatformAddIn.Environment
{
    /// <summary>
    /// Used to create TopLevelItems of the tree. (None of these have parent items since they are top level).
    /// 
    /// This class builds an element that takes the output from item nodes of an AddIn - very easy to see what
    /// type of items the user wants to have.
    /// </summary>
    public class PlugInItemNodeTopItem : Item
    {
        private ItemNode _itemNode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plugIn">Which plugIn it belongs to.</param>
        /// <param name="itemNode">itemNode from the AddIn</param>
        public PlugInItemNodeTopItem(PluginDefinition plugIn, ItemNode itemNode)
            : base(new FQID(new ServerId("N/A", "localhost", 80, plugIn.Id), 
                        Guid.Empty, 
                        itemNode.ItemKind, 
                        FolderType.UserDefined, 
                        itemNode.ItemKind), itemNode.NameMultiple)
        {
            _itemNode = itemNode;
        }

        /// <summary>
        /// Gets the child items in a tree like structure
        /// </summary>
        /// <returns>List of Items</returns>
        public override List<Item> GetChildren()
        {
            // Children come straight from the plug-in's item manager, on every call.
            return _itemNode.ItemManager.GetItems();
        }

        /// <summary>
        /// TopLevelItems have no parent since they are top level.
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            return null; // This is a TopLevelItem
        }

        #region Overridden properties

        /// <summary>
        /// This class always indicates that it has related info, not top level Item.
        /// </summary>
        public override HasRelated HasRelated
        {
            get
            {
                // Always reports related items, and the setter ignores any assigned value.
                return HasRelated.Yes;
            }
            set
            {
                ; // Do nothing
            }
        }

        #endregion
    }
}
