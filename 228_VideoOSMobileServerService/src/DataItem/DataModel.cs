/*
 * Builds the list of views served to clients by walking the tree stored in the static
 * DataModelHelper.ViewTree, which must be assigned before any DataModel is constructed.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.Server.Service.DataItem
{
    public class DataModelHelper
    {
        public static ViewGroupTree ViewTree;
    }

    public class DataModel
    {
        private List<ViewModel> _listItems = new List<ViewModel>();

        public DataModel()
        {
            IterateInViewTrees(DataModelHelper.ViewTree);

            Views = _listItems.AsQueryable();
        }

        /// <summary>
        /// Walks the tree depth first, and also descends below View nodes, so a view nested inside
        /// another view is listed too, after its parent.
        /// </summary>
        private void IterateInViewTrees(IViewGroupTree tree)
        {
                if (tree.ItemType == ViewItemType.View)
                {
                    _listItems.Add(new ViewModel(tree));
                }
                foreach (var viewTree in tree.GetMembersList())
                {
                    IterateInViewTrees(viewTree);
                }
        }

        public IQueryable<ViewModel> Views { get; private set; }
    }
}
