using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Interaction logic for PaneTreeViewStyle.xaml
    /// </summary>
    public partial class PaneTreeViewStyle : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for a XAML resource dictionary; its constructor only loads the markup
        /// through InitializeComponent.
        /// </summary>
        public PaneTreeViewStyle()
        {
            InitializeComponent();
        }
    }
}
