/*
 * Code-behind for the online activation window, matching the credential editor but clearing a
 * prefilled password on the first key press, so the user types a new password rather than
 * extending the old one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.LicenseActivationDialog
{
    public partial class WindowLicenseActivation : Window
    {
        private bool onFirstKeyPress;
        public WindowLicenseActivation(string password)
        {
            InitializeComponent();

            txtPassword.Password = password;

            // Set only here and cleared after the first KeyDown, so the box is emptied at most
            // once per window.
            onFirstKeyPress = true;
        }

        private void ExecuteHelp(object sender, RoutedEventArgs e)
        {
            Common.Controls.CorporateHelp.Instance.ShowHelpTopic("Activate licenses online");
        }

        private void CanExecuteHelp(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((OnlineActivationDialogViewModel)DataContext).SetPassword(((PasswordBox)sender).Password);
            }
        }

        private void TxtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Clearing the box also raises PasswordChanged, so the view model receives the empty
            // value as well.
            if(onFirstKeyPress)
            {
                (sender as PasswordBox).Password = string.Empty;
                onFirstKeyPress = false;
            }
        }
    }
}
