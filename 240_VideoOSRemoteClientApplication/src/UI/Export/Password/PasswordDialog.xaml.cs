/*
 * A modal WPF dialog that collects a password twice. It copies each PasswordBox value into a view
 * model as the user types, because PasswordBox.Password cannot be data-bound. The password is
 * returned only when the dialog was closed with OK.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Export.resources;

namespace VideoOS.RemoteClient.Application.UI.Export.Password
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    internal partial class PasswordDialog : Window
    {
        public PasswordDialogViewModel ViewModel { get; private set; }

        public string Password
        {
            get
            {
                // DialogResult is bool?, and it is null or false after Cancel or a close from the
                // window frame, so those cases yield an empty string.
                if (DialogResult == true)
                    return ViewModel.Password1;
                else
                    return "";
            }
        }

        public PasswordDialog()
        {
            // Both fields start as empty strings, so the view model never holds null before the
            // user types.
            ViewModel = new PasswordDialogViewModel { Password1 = "", Password2 = "" };
            DataContext = ViewModel;
            InitializeComponent();

            // The description resource is a format string, filled with the product name from the
            // OEM resources in the current UI culture.
            _descriptionTextBlock.Text = string.Format(CultureInfo.CurrentUICulture,
                           Strings.PasswordDialog_Description,
                           Controllers.OemResourceController.Instance.ProductNameOfflineString);
        }

        /// <summary>
        /// Pre-fills both boxes with the same value, so the two entries match from the start.
        /// </summary>
        public PasswordDialog(string initialPassword)
            : this()
        {
            InitializeComponent();
            _passwordBox1.Password = initialPassword;
            _passwordBox2.Password = initialPassword;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // OK is the only path that sets DialogResult to true, and that is what makes Password
            // return ViewModel.Password1.
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void _passwordBox1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.Password1 = _passwordBox1.Password;
        }

        private void _passwordBox2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.Password2 = _passwordBox2.Password;
        }
    }
}
