/*
 * View model for a dialog that collects the system configuration password, checks it against the
 * stored encryption key and saves it for the account. The view binds Password and DoNotUsePassword
 * and runs ApplyCommand, which stores the result of ValidateAndEnterPassword in IsSuccess;
 * failures are reported through ErrorMessage. One shared empty SecureString stands for "no
 * password" and is put in place whenever the opt-out flag is set.
 */
using System;
using System.Security;
using System.Windows.Input;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Event.Server.TrayController.KeyManagement.Log;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Security;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.TrayController.KeyManagement
{
    public class SystemConfigurationPasswordViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Shared empty value assigned to Password at start and whenever the password is cleared or
        /// suppressed.
        /// </summary>
        private readonly SecureString _emptySecureString = new SecureString();

        [NotNull]
        private readonly ILogExt _logger;

        [NotNull]
        private readonly IKeyStorage _keyStorage;

        [NotNull]
        private readonly string _accountName;

        private bool _isSuccess;

        private string _errorMessage;

        private SecureString _password;
        private bool _doNotUsePassword;

        public SystemConfigurationPasswordViewModel([NotNull]IKeyStorage keyStorage, [NotNull]string accountName, [NotNull]ILogExt logger)
        {
            keyStorage.NullCheck();
            accountName.NullCheck();
            logger.NullCheck();

            _keyStorage = keyStorage;
            _accountName = accountName;
            _logger = logger;
            _password = _emptySecureString;

            // Every run overwrites IsSuccess, so a failed attempt after a success sets it back to
            // false.
            ApplyCommand = new DelegateCommand(_ => IsSuccess = ValidateAndEnterPassword());
        }

        public bool IsSuccess
        {
            get { return _isSuccess; }
            set { SetProperty(ref _isSuccess, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        public SecureString Password
        {
            get { return _password; }
            set
            {
                // While the opt-out is set, any typed value is replaced by the empty value.
                // Editing also clears a stale error.
                var newValue = DoNotUsePassword ? _emptySecureString : value;
                SetProperty(ref _password, newValue);
                ErrorMessage = string.Empty;
            }
        }

        public bool DoNotUsePassword
        {
            get { return _doNotUsePassword; }
            set
            {
                // The password is cleared before the flag changes, so an earlier entry cannot be
                // submitted after opting out.
                if (value)
                {
                    ClearPasswordEntries();
                }

                SetProperty(ref _doNotUsePassword, value);
                ErrorMessage = string.Empty;
            }
        }

        public ICommand ApplyCommand { get; }

        /// <summary>
        /// Performs validation on the entered password and then enters it into the secure password framework.
        /// Dependent services must be restarted as a manual step.
        /// </summary>
        /// <returns>True if password validation success and entered. False if there is an error or the validation fails.</returns>
        private bool ValidateAndEnterPassword()
        {
            // An empty password is accepted only when the opt-out is set. In that case the empty
            // value is what gets checked against the key and saved.
            if (Password.Length == 0 && !_doNotUsePassword)
            {
                ErrorMessage = Resources.Strings.DialogSystemConfigurationEmptyPassword;
                return false;
            }

            try
            {
                // Without a stored key the password cannot be checked, so nothing is saved and the
                // generic message pointing to the log is shown.
                if (_keyStorage.HasKey())
                {
                    var key = _keyStorage.GetKey();
                    // The plain text is taken out of the SecureString and must pass CanDecrypt
                    // against the stored key before SavePassword records it under the account
                    // name.
                    if (_keyStorage.CanDecrypt(SecureStringUtil.DecryptSecureString(Password), key))
                    {
                        _keyStorage.SavePassword(SecureStringUtil.DecryptSecureString(Password), _accountName);
                        _logger.LogInfo($"Successfully entered system configuration password.");
                        return true;
                    }

                    _logger.LogError($"Failed to set password. Password is invalid");
                    ErrorMessage = Resources.Strings.DialogSystemConfigurationIncorrectPassword;
                    return false;
                }

                _logger.LogError($"Failed to set password. Could not find the encryption key in the database in order to validate password.");
                ErrorMessage = GenericErrorMessage;
                return false;
            }
            catch (KeyStorageException e)
            {
                // Only KeyStorageException is handled here: its error type and full text go to the
                // log, while the user sees the generic message. Other exceptions escape to the
                // command's caller.
                _logger.LogError(FormattableString.Invariant($"Failed to set password: {e.ErrorType}{Environment.NewLine}{e}"));
                ErrorMessage = GenericErrorMessage;
                return false;
            }
        }

        /// <summary>
        /// Tells the user where the log file is by placing its path into a localized resource
        /// string.
        /// </summary>
        private string GenericErrorMessage => string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Strings.DialogSystemConfigurationLogDetails, _logger.LogFilePath);

        private void ClearPasswordEntries()
        {
            Password = _emptySecureString;
        }

        #region IDisposable Support
        private bool _disposedValue;

        /// <summary>
        /// Disposes both the shared empty value and the current password, then marks the instance
        /// disposed so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue && disposing)
            {
                _emptySecureString?.Dispose();
                _password?.Dispose();

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
