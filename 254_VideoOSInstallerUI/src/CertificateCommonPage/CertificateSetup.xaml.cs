/*
 * Code-behind for the certificate setup user control; the constructor only loads the XAML-defined
 * interface through InitializeComponent.
 */
using System.Windows.Controls;

namespace VideoOS.Installer.UI.CertificateCommonPage
{
    /// <summary>
    /// Interaction logic for CertificateSetup.xaml
    /// </summary>
    public partial class CertificateSetup : UserControl
    {
        public CertificateSetup()
        {
            InitializeComponent();
        }
    }
}
