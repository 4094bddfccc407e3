using System;
using System.Security;
using System.Windows;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Services;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    /// <summary>
    /// Interaction logic for FTPCredentialsWindow.xaml
    /// </summary>
    public partial class FTPCredentialsWindow
    {
        /// <summary>
        /// Can close the window
        /// </summary>
        private bool _canClose;

        /// <summary>
        /// Indicates if the username is not empty
        /// </summary>
        private bool _validuserName;

        /// <summary>
        /// Indicates if the password is not empty
        /// </summary>
        private bool _validPassword;

        /// <summary>
        /// Indicates if the ftp address is valid
        /// </summary>
        private bool _validFtpAddress;

        /// <summary>
        /// Indicates if a valid msc number was entered
        /// </summary>
        private bool _validMsc;

        /// <summary>
        /// Creates a new instance of the <see cref="FTPCredentialsWindow"/> class.
        /// </summary>
        /// <param name="appMainWindow"></param>
        public FTPCredentialsWindow(Window appMainWindow)
        {
            // Owner is set before InitializeComponent so that CenterOwner placement in the XAML
            // has a window to center on.
            Owner = appMainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Saves the username, password, FTP address and case number input to the <see cref="FTPManager"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void okButton_Click(object sender, RoutedEventArgs e)
        {
            var passwordString = ValueManager.SecureStringToString(passwordBox.SecurePassword);
            string selectedAddress = FTPManager.GetFtpAddress(ftpComboBox.SelectedIndex);

            // The username only counts as valid when a password is also present, so a missing
            // password is reported as "Missing username" instead.
            if (!string.IsNullOrEmpty(usernameBox.Text) && !string.IsNullOrEmpty(passwordString))
            {
                _validuserName = true;
                FTPManager.Instance.Username = usernameBox.Text;
            }
            if (!string.IsNullOrEmpty(passwordString))
            {
                _validPassword = true;
                FTPManager.Instance.Password = passwordBox.SecurePassword;
            }
            // An empty address from FTPManager.GetFtpAddress, for example with no item chosen
            // (SelectedIndex -1), leaves the address flag unset.
            if (!string.IsNullOrEmpty(selectedAddress))
            {          
                // RelativeOrAbsolute means almost any non-empty string parses, so this check
                // rejects very little.
                if (Uri.TryCreate(selectedAddress, UriKind.RelativeOrAbsolute, out Uri ftpAddress))
                {
                    _validFtpAddress = true;
                    FTPManager.Instance.FtpAddress = ftpAddress;                
                }
            }

            if (FTPManager.ValidateMSCNumber(mscNumber.Text))
            {          
                FTPManager.Instance.MSCNumber = mscNumber.Text.Trim();
                _validMsc = true;
            }

            // The flags are never reset to false, so a value that passed on an earlier click stays
            // valid even if the box is later cleared.
            ValidateFtpUserData();
        }

        // Validates if the Username, password, FTP address and case number were valid.
        private void ValidateFtpUserData()
        {
            // Only this branch and Cancel set _canClose; otherwise the dialog stays open and shows
            // the first failing field, in the order username, password, address, case number.
            if (_validuserName && _validPassword && _validFtpAddress && _validMsc)
            {            
                // The upload-started notification is sent before DialogResult closes the window.
                NotificationService.Instance.NewMessage("", "", MessageType.UploadStarted, null);
                _canClose = true;
                DialogResult = true;
            }
            else if (!_validuserName && !_validPassword && !_validFtpAddress && !_validMsc)
            {
                errorMessage.Content = "No information has been entered";
            }
            else
            {
                if (!_validuserName)
                {
                    errorMessage.Content = "Missing username";
                }
                else if (!_validPassword)
                {
                    errorMessage.Content = "Missing password";
                }
                else if (!_validFtpAddress)
                {
                    errorMessage.Content = "Invalid FTP address";
                }
                else if (!_validMsc)
                {
                    errorMessage.Content = "Invalid case number (MCS) format";
                } 
            } 
        }

        // Cancels and closes the window
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            _canClose = true;
            DialogResult = false;
        }

        // Prevents the window from closing unless OK or Cancel was used
        private void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Without this, the title bar close button or Alt+F4 would dismiss the dialog without
            // OK or Cancel.
            if (!_canClose)
            {
                e.Cancel = true;
            }
        }

        private void mscNumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // The first group of conditions adds nothing, since !_validMsc alone already covers
            // it. The error text is cleared only while this field has not yet been accepted.
            if ((!_validuserName && !_validPassword && !_validFtpAddress && !_validMsc) || !_validMsc)
            {
                errorMessage.Content = string.Empty;
            }
        }

        /// <summary>
        /// No control in the XAML wires this handler, so changing the combo box selection never
        /// clears the error.
        /// </summary>
        private void ftpBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if ((!_validuserName && !_validPassword && !_validFtpAddress && !_validMsc) || !_validFtpAddress)
            {
                errorMessage.Content = string.Empty;
            }
        }

        private void usernameBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if ((!_validuserName && !_validPassword && !_validFtpAddress && !_validMsc) || !_validuserName)
            {
                errorMessage.Content = string.Empty;
            }
        }

        private void passwordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if ((!_validuserName && !_validPassword && !_validFtpAddress && !_validMsc) || !_validPassword)
            {
                errorMessage.Content = string.Empty;
            }
        }
    }
}
