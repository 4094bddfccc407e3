using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.Application.Data.Extended;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// Interaction logic for CarouselCameraTreeView.xaml
    /// </summary>
    public partial class CarouselCameraTreeView : UserControl
    {

        /// <summary>
        /// Create treeview
        /// </summary>
        public CarouselCameraTreeView()
        {
            // Must run first; until it does, the tree view field is null.
            InitializeComponent();
        }

        /// <summary>
        /// Access to the tree view object
        /// </summary>
        internal VideoOS.UI.Common.WPF.LoadAndGrowTreeView.LoadAndGrowTreeView TreeView
        {
            // The field is generated from the XAML name and is private there, so this internal
            // getter is the only way other plugin classes reach the tree.
            get { return _treeView; }
        }
    }
}
