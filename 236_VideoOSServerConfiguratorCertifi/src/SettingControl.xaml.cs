/*
 * Code-behind for the settings user control; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// Interaction logic for SettingsControl.xaml
    /// </summary>
    public partial class SettingControl : UserControl
    {
        public SettingControl()
        {
            InitializeComponent();
        }
    }
}
