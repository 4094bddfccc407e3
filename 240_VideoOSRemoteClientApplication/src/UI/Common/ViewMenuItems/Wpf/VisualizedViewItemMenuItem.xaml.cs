using System.Windows.Controls;
using System.Windows;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Sizing;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Wpf
{
    /// <summary>
    /// Interaction logic for VisualizedViewItemMenuItem.xaml
    /// </summary>
    internal partial class VisualizedViewItemMenuItem : MenuItem
    {
        /// <summary>
        /// The canvas of numbered tiles shown for a view. It is supplied at construction.
        /// </summary>
        private Canvas _content;
        public Canvas Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public VisualizedViewItemMenuItem(Canvas content)
        {
            // Set before InitializeComponent: the markup's Header binds Content once, and Content
            // raises no change.
            _content = content;
            InitializeComponent();
            // Tile positions are absolute canvas coordinates that do not depend on language.
            // Forcing left-to-right keeps a right-to-left UI from mirroring the layout.
            FlowDirection = FlowDirection.LeftToRight;           // Force LeftToRight in case other languages has different. It works because we gets a Canvas independent of language setting.

        }

    }
}
