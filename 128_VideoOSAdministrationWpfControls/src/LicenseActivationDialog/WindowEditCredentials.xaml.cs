/*
 * Code-behind for the credential editing window: it prefills the password box, offers a help
 * topic, and copies each password change into the OnlineActivationDialogViewModel that is its
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.LicenseActivationDialog
{
    public partial class WindowEditCredentials : Window
    {
        public WindowEditCredentials(string password)
        {
            InitializeComponent();
            txtPassword.Password = password;
        }

        private void ExecuteHelp(object sender, RoutedEventArgs e)
        {
            Common.Controls.CorporateHelp.Instance.ShowHelpTopic("About automatic license activation");
        }

        private void CanExecuteHelp(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // DataContext is still null while the constructor sets the initial password, so that
            // change is skipped; later edits reach the view model.
            if (DataContext != null)
            {
                ((OnlineActivationDialogViewModel)DataContext).SetPassword(((PasswordBox)sender).Password);
            }
        }
    }
}
