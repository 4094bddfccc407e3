/*
 * WPF control that pushes each change of its password box, as a SecureString, into the view model.
 */
using System.Windows.Controls;

namespace VideoOS.Event.Server.TrayController.KeyManagement
{
    public partial class SystemConfigurationPasswordControl : UserControl
    {
        public SystemConfigurationPasswordControl()
        {
            InitializeComponent();
          
        }

        /// <summary>
        /// Requires DataContext to already hold a SystemConfigurationPasswordViewModel.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ((SystemConfigurationPasswordViewModel)DataContext).Password = passwordBox.SecurePassword;
        }
    }
}
