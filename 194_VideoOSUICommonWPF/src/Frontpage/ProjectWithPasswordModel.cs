/*
 * Handles opening a project that needs a password. Connect decrypts the entered SecureString into
 * ProjectInfo, disables the inputs and hands off to the base class's Connect. The overridden
 * callbacks clear IsConnecting. On cancel or error they re-enable the inputs and return focus to
 * the password box. A wrong-password error shows WrongPasswordMessage, which the next password
 * change hides again. Database errors carried in an OpenProjectResult open the project error
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Frontpage.resources;
using VideoOS.Utilities.Security;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    ///     Handles connection for projects that need a password.
    /// </summary>
    public class ProjectWithPasswordModel : OfflineLoginModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Initial state: every input enabled, the password box focused and the wrong-password
        /// message hidden.
        /// </summary>
        private bool _cancelEnabled = true;
        private bool _connectEnabled = true;
        private SecureString _password;
        private bool _passwordEnabled = true;
        private bool _passwordIsFocused = true;
        private Visibility _wrongPasswordMessage = Visibility.Collapsed;

        public ProjectWithPasswordModel(IOfflineConnectionInfo projectInfo) : base(projectInfo)
        {
        }

        public override bool AutoLogin => false;

        public override UserControl View => new ProjectWithPasswordControl {DataContext = this};

        public SecureString Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    // Any new password hides the wrong-password message shown by
                    // LoginErrorOccurred.
                    WrongPasswordMessage = Visibility.Collapsed;
                    FirePropertyChanged("Password");
                }
            }
        }

        public bool PasswordEnabled
        {
            get { return _passwordEnabled; }
            set
            {
                if (_passwordEnabled != value)
                {
                    _passwordEnabled = value;
                    FirePropertyChanged("PasswordEnabled");
                }
            }
        }

        public bool PasswordIsFocused
        {
            get { return _passwordIsFocused; }
            set
            {
                if (_passwordIsFocused != value)
                {
                    _passwordIsFocused = value;
                    FirePropertyChanged("PasswordIsFocused");
                }
            }
        }

        public Visibility WrongPasswordMessage
        {
            get { return _wrongPasswordMessage; }
            set
            {
                if (_wrongPasswordMessage != value)
                {
                    _wrongPasswordMessage = value;
                    FirePropertyChanged("WrongPasswordMessage");
                }
            }
        }

        public bool ConnectEnabled
        {
            get { return _connectEnabled; }
            set
            {
                if (_connectEnabled != value)
                {
                    _connectEnabled = value;
                    FirePropertyChanged("ConnectEnabled");
                }
            }
        }

        public bool CancelEnabled
        {
            get { return _cancelEnabled; }
            set
            {
                if (_cancelEnabled != value)
                {
                    _cancelEnabled = value;
                    FirePropertyChanged("CancelEnabled");
                }
            }
        }

        /// <summary>
        ///     Executes the process where project basic information and password are sent to the server,
        ///     and the project is opened.
        /// </summary>
        public override void Connect()
        {
            // Copied before base.Connect, so the attempt carries the entered password.
            ProjectInfo.ProjectPassword = SecureStringUtil.DecryptSecureString(Password);
            PasswordIsFocused = false;
            // DisableControls leaves Cancel enabled, so the user can still abort the attempt.
            DisableControls();
            base.Connect();
        }

        public override void Cancel()
        {
            // During an attempt Cancel is disabled to block repeated requests; EnableControls
            // turns it back on after the cancel or error callback.
            if (IsConnecting)
            {
                CancelEnabled = false;
            }

            base.Cancel();
        }

        internal override void LoginConnectedCompleted(object sender, ConnectEventArgs e)
        {
            IsConnecting = false;

            // Database errors are shown even though the open succeeded, and the completion event
            // is still raised afterwards.
            if (e.DialogLoginResult is OpenProjectResult dialogLoginResult && dialogLoginResult.DatabaseErrors.Count > 0)
            {
                ShowProjectErrorDialog(dialogLoginResult);
            }

            FireConnectedCompletedEvent(e);
        }

        internal override void LoginCancelledCompleted(object sender, EventArgs e)
        {
            IsConnecting = false;
            EnableControls();
            PasswordIsFocused = true;
        }

        internal override void LoginErrorOccurred(object sender, ConnectionErrorEventArgs e)
        {
            IsConnecting = false;
            EnableControls();
            // Only ProjectPasswordWrongException shows the message. OpenProjectFailedException
            // opens the dialog only when database errors exist. Any other exception only
            // re-enables the inputs.
            if (e.Exception is ProjectPasswordWrongException)
            {
                WrongPasswordMessage = Visibility.Visible;
            }
            else if (e.Exception is OpenProjectFailedException)
            {
                if (e.DialogLoginResult is OpenProjectResult dialogLoginResult && dialogLoginResult.DatabaseErrors.Count > 0)
                {
                    ShowProjectErrorDialog(dialogLoginResult);
                }
            }

            // Focus returns to the password box so the user can retype it.
            PasswordIsFocused = true;
        }

        private void EnableControls()
        {
            PasswordEnabled = true;
            ConnectEnabled = true;
            CancelEnabled = true;
        }

        /// <summary>
        /// Cancel is not disabled here; it remains available while connecting.
        /// </summary>
        private void DisableControls()
        {
            PasswordEnabled = false;
            ConnectEnabled = false;
        }
    }
}
