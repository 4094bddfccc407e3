using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.Utils;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for PropertiesPanelView.xaml
    /// </summary>
    public partial class PropertiesPanelView : UserControl
    {
        /// <summary>
        /// Constructor for Propertiespanelview
        /// </summary>
        public PropertiesPanelView()
        {
            // This only loads the XAML. The properties panel's content and bindings are all
            // defined in the markup.
            InitializeComponent();
        }
    }
}
