/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;
using System.Windows.Threading;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header
{
    /// <summary>
    /// Interaction logic for HeaderControl.xaml
    /// </summary>
    public partial class HeaderControl : UserControl
    {
        public HeaderControl() => InitializeComponent();
    }
}
