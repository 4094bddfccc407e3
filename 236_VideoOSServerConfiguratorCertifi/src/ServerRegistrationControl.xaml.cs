/*
 * Code-behind for the server registration user control; its constructor only loads the
 * XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// Interaction logic for ServerRegistrationControl.xaml
    /// </summary>
    public partial class ServerRegistrationControl : UserControl
    {
        public ServerRegistrationControl()
        {
            InitializeComponent();
        }
    }
}
