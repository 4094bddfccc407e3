/*
 * A TabItem holding sequence explorer state: its Mode, a preview element and a loop flag, set and
 * read through internal properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    /// <summary>
    /// Interaction logic for SequenceExplorerTabItem.xaml
    /// </summary>
    internal partial class SequenceExplorerTabItem : TabItem
    {
        private Mode _mode;
        private UIElement _previewContent;

        internal UIElement PreviewContent { get { return _previewContent; } set { _previewContent = value; } }
        internal Mode TabMode { get { return _mode; } set { _mode = value; } }
        internal bool LoopEnable { get; set; }

        public SequenceExplorerTabItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The values count up from 0, so Sequences is 1 and Bookmarks is 2.
        /// </summary>
        internal enum Mode
        {
            TimeInterval = 0,
            Sequences,
            Bookmarks
        }
    }
}
