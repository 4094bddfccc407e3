/*
 * Backs the matrix connection settings dialog by holding its port and password. Port keystrokes
 * are filtered to digits. On OK the port must lie between 1 and 65535 before the dialog closes
 * with a true result; an out-of-range port shows a message and leaves the dialog open.
 */
using System;
using System.Globalization;
using System.Security;

using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Plugin.Matrix.resources;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Security;

namespace VideoOS.RemoteClient.Plugin.Matrix.MatrixViewModels
{
    /// <summary>
    /// Connection settings view model
    /// </summary>
    internal class ConnectionSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Inclusive bounds, checked only when OK is clicked and not while typing.
        /// </summary>
        private const int MinPortValue = 1;
        private const int MaxPortValue = 65535;

        private DelegateCommand _okButtonClickCommand;
        private DelegateCommand _helpCommand;
        /// <summary>
        /// Same default port as MatrixViewItem.
        /// </summary>
        private int _port = 12345;
        private SecureString _password;

        /// <summary>
        /// Port
        /// </summary>
        public int Port
        {
            get => _port;
            set => SetProperty(ref _port, value, nameof(Port));
        }

        /// <summary>
        /// Password
        /// </summary>
        public SecureString Password
        {
            get
            {
                var decrypt = SecureStringUtil.DecryptSecureString(_password);
                return _password;
            }

            set
            {
                var decrypt = SecureStringUtil.DecryptSecureString(value);
                SetProperty(ref _password, value, nameof(Password));
            }
        }

        /// <summary>
        /// Command for ButtonClickCommand
        /// </summary>
        public DelegateCommand OkButtonClickCommand => _okButtonClickCommand ?? (_okButtonClickCommand = new DelegateCommand(param => { OkButtonClick(param as System.Windows.Window); }));

        /// <summary>
        /// Click for HelpCommand
        /// </summary>
        public DelegateCommand HelpCommand => _helpCommand ?? (_helpCommand = new DelegateCommand(param => { ApplicationController.ShowHelp(18); }));

        /// <summary>
        /// Validate port entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ValidatePortEntry(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Only the last character of the composed text is checked, and a non-digit marks the
            // event handled so the input is dropped. Digits alone can still form 0 or 99999, which
            // OkButtonClick rejects.
            if (!Char.IsDigit(e.Text, e.Text.Length - 1))
                e.Handled = true;
        }

        private void OkButtonClick(System.Windows.Window window)
        {
            // For example, port 0 or 70000 shows the message and returns without closing.
            if (Port < MinPortValue || Port > MaxPortValue)
            {
                var errorMessage = string.Format(CultureInfo.CurrentCulture, Strings.InvalidPortMessageBoxText, MinPortValue, MaxPortValue);
                WpfMessageBox.Show(null, errorMessage, Strings.InvalidInputMessageBoxTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Information);
                return;
            }

            // Needs a non-null window; a DialogResult of true tells the ShowDialog caller that the
            // settings were accepted.
            window.DialogResult = true;
            window.Close();
        }
    }
}
