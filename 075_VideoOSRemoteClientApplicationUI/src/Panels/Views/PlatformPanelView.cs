using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for PlatformPanelView.xaml
    /// </summary>
    public partial class PlatformPanelView : UserControl
    {
        /// <summary>
        /// Constructor for Platformpanelview
        /// </summary>
        public PlatformPanelView()
        {
            // The platform panel's constructor only loads the XAML and adds no code-behind state
            // or handlers.
            InitializeComponent();
        }
    }
}
