using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The 'ConfigurationItemListNode' node
    /// </summary>
    public abstract class ConfigurationItemListNode : TreeNodeBase
    {
        private readonly ConfigurationItemList _configurationItemList;

        internal ConfigurationItemListNode(TreeViewModel parentTree, ITreeNodeFactory factory, object header, ConfigurationItemList configurationItemList)
            : base(parentTree, factory, header, true)
        {
            _configurationItemList = configurationItemList;
        }

        /// <inheritdoc />
        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            // Hidden view groups are skipped.
            foreach (ConfigurationItemBase configurationItem in _configurationItemList)
            {
                ViewGroup vg = configurationItem as ViewGroup;
                if (vg != null && vg.Visible)
                {
                    // An item that is not a view group is skipped here;
                    // the list is expected to hold only view groups.
                    yield return NodeFactory.CreateViewGroupNode(ParentTree, vg.DisplayName, vg);
                }
            }
        }
    }
}
