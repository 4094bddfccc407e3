using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.UI.Common.WPF.IO
{
    /// <summary>
    /// A node of the <see cref="FolderBrowserTreeView"/>'s tree; its identifier is a <see cref="DisplayInfo"/>.
    /// </summary>
    public class FileStructureTreeViewItemData : TreeViewItemData
    {
        public FileStructureTreeViewItemData(object identifier, string header, bool hasPossibleSubitems, TreeViewItemData parent)
            : base(identifier, header, hasPossibleSubitems, parent)
        {
        }
    }
}
