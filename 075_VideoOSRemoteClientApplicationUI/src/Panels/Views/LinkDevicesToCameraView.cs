using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for LinkDevicesToCameraView.xaml
    /// </summary>
    public partial class LinkDevicesToCameraView : UserControl
    {
        /// <summary>
        /// Constructor for linking devices
        /// </summary>
        public LinkDevicesToCameraView()
        {
            // This only loads the XAML, and all linking behaviour is declared in the markup.
            InitializeComponent();
        }
    }
}
