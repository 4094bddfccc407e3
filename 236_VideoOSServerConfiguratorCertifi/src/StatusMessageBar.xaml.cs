/*
 * Code-behind for the status message bar user control; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// Interaction logic for StatusMessageBar.xaml
    /// </summary>
    public partial class StatusMessageBar : UserControl
    {
        public StatusMessageBar()
        {
            InitializeComponent();
        }
    }
}
