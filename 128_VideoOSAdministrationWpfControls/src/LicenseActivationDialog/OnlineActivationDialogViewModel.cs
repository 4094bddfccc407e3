/*
 * Drives both the online license activation dialog and the credential editing dialog from one view
 * model, picking the window from a mode string. Start creates that window, gives it the Windows
 * Forms owner's handle, binds itself as DataContext and shows it; the window's commands then call
 * back here. OK validates the user name and password, disables the UI and passes the credentials
 * to the license activation model, and WorkerRunWorkerCompleted later restores the UI and either
 * saves and closes or shows the error. The password lives outside the bindable properties and
 * arrives through SetPassword from the windows' password boxes.
 */
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Common.Controls;
using System.Windows.Interop;
using VideoOS.Administration.WpfControls.Interop;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.LicenseActivationDialog
{
    public class OnlineActivationDialogViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Read back for validation, activation and saving, and handed to the window by Start as
        /// its initial password.
        /// </summary>
        private string _password;

        private bool _progressBarVisibility;
        private Mode _mode;

        System.Windows.Forms.IWin32Window _owner;

        /// <summary>
        /// Start creates only one of these two windows, depending on the mode; the methods below
        /// pick whichever is non-null, so commands and validation need Start to have run, because
        /// Win32Window rejects a null window.
        /// </summary>
        WindowEditCredentials windowEditCredentials;

        WindowLicenseActivation windowLicenseActivation;

        public enum Mode { ManualActivation, EditCredentials };

        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand PrivacyStatementCommand { get; set; }
        public ICommand CreateUserCommand { get; set; }

        public string UserName { get; set; }
        public string OnlineActivationCreateUser { get; set; }

        /// <summary>
        /// Called by the windows' password change handlers, because PasswordBox.Password cannot be
        /// data bound.
        /// </summary>
        public void SetPassword(string password)
        {
            _password = password;
        }
        public bool EnableAutomaticActivation { get; set; }
        public bool IsUIEnabled { get; set; }
        public bool IsDeleteEnabled { get; set; }
        public bool IsOemVisible { get; set; }

        /// <summary>
        /// Unlike the plain auto-properties, this raises PropertyChanged on each set, so the
        /// progress bar follows changes while the dialog is open.
        /// </summary>
        public bool ProgressBarVisibility
        {
            get { return this._progressBarVisibility; }
            set 
            { 
                this._progressBarVisibility = value;
                this.OnPropertyChanged("ProgressBarVisibility");
            }
        }

        private ILicenseActivationModel _licenseActivationModel
        {
            get;
            set;
        }

        public OnlineActivationDialogViewModel(System.Windows.Forms.IWin32Window owner, ILicenseActivationModel licenseActivationModel, string mode, bool enableAutomaticActivation)
        {
            _licenseActivationModel = licenseActivationModel;

            // Only the exact text EditCredentials selects credential editing; any other string,
            // including null or a differently cased value, gives manual activation.
            _mode = mode == Mode.EditCredentials.ToString() ? Mode.EditCredentials : Mode.ManualActivation;
            _owner = owner;

            // Credential editing always turns automatic activation on and ignores the argument;
            // manual activation keeps the caller's value, which ValidateAndSave later receives.
            if(_mode == Mode.EditCredentials)
            {
                EnableAutomaticActivation = true;
            }
            else
            {
                EnableAutomaticActivation = enableAutomaticActivation;
            }
     
            IsOemVisible = OemResources.Instance.Manager.ShowOnlineActivationUserPrivacyLink;
            OnlineActivationCreateUser = OemResources.Instance.Manager.OnlineActivationCreateUserUrl;

            OkCommand = new DelegateCommand(ExecuteOkCommand, CanExecuteOkCommand);
            // Cancel shares the OK predicate, so both are available exactly while IsUIEnabled is
            // true.
            CancelCommand = new DelegateCommand(ExecuteCancelCommand, CanExecuteOkCommand);
            DeleteCommand = new DelegateCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            PrivacyStatementCommand = new DelegateCommand(ExecutePrivacyStatementCommand);
            CreateUserCommand = new DelegateCommand(ExecuteCreateUserCommand);

            IsUIEnabled = true;
            _progressBarVisibility = false;
            IsDeleteEnabled = false;
        }

        /// <summary>
        /// A null user name or password leaves the default; a non-null password also sets
        /// IsDeleteEnabled, so Delete is offered only when a password was passed in.
        /// </summary>
        public OnlineActivationDialogViewModel(System.Windows.Forms.IWin32Window owner, ILicenseActivationModel licenseActivationModel, string mode, bool enableAutomaticActivation, string userName, string password) :
            this(owner, licenseActivationModel, mode, enableAutomaticActivation)
        {
            if(userName != null)
            {
                UserName = userName;
            }

            if(password != null)
                {
                SetPassword(password);
                IsDeleteEnabled = true;
            }
        }

        private void ExecuteCreateUserCommand(object obj)
        {
            _licenseActivationModel.OpenCreateUserLink();
        }

        private void ExecutePrivacyStatementCommand(object obj)
        {
            _licenseActivationModel.OpenPrivacyStatement();
        }

        private bool CanExecuteDeleteCommand(object arg)
        {
            return IsDeleteEnabled && IsUIEnabled;
        }

        private void ExecuteDeleteCommand(object obj)
        {
            // Only a Yes answer deletes the password through the model and closes the window; No
            // leaves everything unchanged.
            var window = ((Window)windowEditCredentials == null) ? (Window)windowLicenseActivation : (Window)windowEditCredentials;
            var win32Window = new Win32Window(window);

            var result = Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, LicenseActivationDialogStringRecources.MsgBoxConfirmDeletePassword, win32Window);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                _licenseActivationModel.DeletePassword();
                window.Close();
            }
        }

        private void ExecuteCancelCommand(object obj)
        {
            var window = (windowEditCredentials == null) ? (Window)windowLicenseActivation : (Window)windowEditCredentials;
            window.Close();
        }

        private bool CanExecuteOkCommand(object arg)
        {
            return IsUIEnabled;
        }

        private void ExecuteOkCommand(object obj)
        {
            // Validation shows its own warning and returns false, so no activation is started with
            // a blank user name or password.
            var isValid = ValidateExistingUserInformation();
            if (!isValid)
                return;

            // Wait cursor, disabled UI and visible progress bar remain until
            // WorkerRunWorkerCompleted resets them.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            IsUIEnabled = false;
            ProgressBarVisibility = true;
            _licenseActivationModel.ActivateLicense(UserName, _password);            
        }
        /// <summary>
        /// User name is checked first, so when both are blank only the user name warning appears;
        /// whitespace-only values count as blank.
        /// </summary>
        protected bool ValidateExistingUserInformation()
        {
            var valid = ValidateUsername(UserName);
            if (!valid)
                return false;

            valid = ValidatePassword(_password);

            return valid;
        }

        private bool ValidateUsername(string username)
        {
            var window = ((Window)windowEditCredentials == null) ? (Window)windowLicenseActivation : (Window)windowEditCredentials;
            var win32Window = new Win32Window(window);
            if (string.IsNullOrWhiteSpace(username))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, LicenseActivationDialogStringRecources.MsgBoxSpecifyUserName, win32Window);
                return false;
            }

            return true;
        }

        private bool ValidatePassword(string password)
        {
            if (string.IsNullOrWhiteSpace(password))
            {
                var window = ((Window)windowEditCredentials == null) ? (Window)windowLicenseActivation : (Window)windowEditCredentials;
                var win32Window = new Win32Window(window);
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, LicenseActivationDialogStringRecources.MsgBoxSpecifyPassword, win32Window);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Call once before any command runs; the owner handle set through WindowInteropHelper
        /// keeps the WPF dialog tied to the Windows Forms parent.
        /// </summary>
        public void Start()
        {
            if(_mode == Mode.EditCredentials)
            {
                windowEditCredentials = new WindowEditCredentials(_password);
            }
            else
            {
                windowLicenseActivation = new WindowLicenseActivation(_password);
            }

            var window = ((Window)windowEditCredentials == null) ? (Window)windowLicenseActivation : (Window)windowEditCredentials;
          
            WindowInteropHelper helper = new WindowInteropHelper(window);
            helper.Owner = _owner.Handle;

            // DataContext is set after the window's constructor has filled the password box, so
            // that initial assignment does not come back through SetPassword.
            window.DataContext = this;
            window.ShowDialogWithHelpSuppressed();
        }

        /// <summary>
        /// Restores the normal cursor in both outcomes; on success it saves the credentials and the
        /// automatic activation choice through the model and closes the window.
        /// </summary>
        public void WorkerRunWorkerCompleted(string statusHeader, string statusDescription1, string statusDescription2, bool success)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            var window = (windowEditCredentials == null) ? (Window)windowLicenseActivation : (Window)windowEditCredentials;

            if(success)
            {
                _licenseActivationModel.ValidateAndSave(UserName, _password, EnableAutomaticActivation);
                window.Close();             
                return;
            }
            else
            {
                // Failure re-enables the UI and hides the progress bar so the user can correct the
                // credentials and press OK again.
                var win32Window = new Win32Window(window);
                ProgressBarVisibility = false;
                IsUIEnabled = true;

                // Only show status description 2
                if (_mode == Mode.EditCredentials)
                    Common.Controls.Utils.ShowMessageAsError(statusHeader, statusDescription2, win32Window);
                // Otherwise show both status 1 and 2 so the user is aware that it is the connection itself that failed
                else
                    Common.Controls.Utils.ShowMessageAsError(statusHeader, statusDescription1 + "\n" + statusDescription2, win32Window);

                return;
            }
        }
    }
}
