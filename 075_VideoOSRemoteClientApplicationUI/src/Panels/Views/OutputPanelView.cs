using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for OutputPanelView.xaml
    /// </summary>
    public partial class OutputPanelView : UserControl
    {
        /// <summary>
        /// Constructor for Outputpanelview
        /// </summary>
        public OutputPanelView()
        {
            // The output panel has no code-behind state or handlers; everything comes from the
            // XAML and its bindings.
            InitializeComponent();
        }
    }
}
