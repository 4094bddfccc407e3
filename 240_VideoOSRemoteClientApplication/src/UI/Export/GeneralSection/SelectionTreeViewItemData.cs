/*
 * Tree item data that adds check and enable flags to the base item's identifier, header, sub-item
 * hint and parent.
 */
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    internal class SelectionTreeViewItemData : TreeViewItemData
    {
        public bool IsChecked { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Set only by the constructor; IsChecked is not set there, so it starts false.
        /// </summary>
        public bool CanBeChecked { get; private set; }

        internal SelectionTreeViewItemData(object identifier, object header, bool hasPossibleSubItems, TreeViewItemData parent, bool canBeChecked, bool isEnabled)
            : base(identifier, header, hasPossibleSubItems, parent)
        {
            CanBeChecked = canBeChecked;
            IsEnabled = isEnabled;
        }
    }
}
