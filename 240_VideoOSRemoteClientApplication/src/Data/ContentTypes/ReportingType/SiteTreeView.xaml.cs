/*
 * Wraps a load-and-grow tree view in a WPF user control. As each item's stack panel loads, it
 * copies that item's tooltip text onto the panel, so every tree item can show its own hover text.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ImageData;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.ApplicationState;
using VideoOS.RemoteClient.Application.Tree;
using VideoOS.RemoteClient.Application.Tree.TreeFolders;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.RemoteClient.Application.Utility.Polling;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType
{
    /// <summary>
    /// SiteTreeView
    /// </summary>
    public partial class SiteTreeView : UserControl
    {
        /// <summary>
        /// Exposes the tree element so other classes in the assembly can fill and query it
        /// directly.
        /// </summary>
        internal LoadAndGrowTreeView GrowingTreeView
        {
            get { return _growingTreeView; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteTreeView" /> class.
        /// </summary>
        public SiteTreeView()
        {
            InitializeComponent();
        }

        private void StackPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the element that raised the event; a source that is not a
            // StackPanel is ignored.
            StackPanel stackPanel = e.OriginalSource as StackPanel;
            if (stackPanel != null)
            {
                SiteTreeViewItemData itemData = stackPanel.DataContext as SiteTreeViewItemData;
                // A tooltip is set only when the item data has non-empty text, so items without
                // text show no empty popup.
                if (itemData != null && !string.IsNullOrEmpty(itemData.ToolTip))
                {
                    stackPanel.ToolTip = itemData.ToolTip;
                }
            }
        }
    }
}
