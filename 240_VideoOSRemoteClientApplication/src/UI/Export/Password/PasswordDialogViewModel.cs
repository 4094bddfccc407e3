using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export.Password
{
    /// <summary>
    /// A view model for updating/changing the export password.
    /// </summary>
    public class PasswordDialogViewModel : ViewModelBase, IDialogViewModel
    {
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _closeCommand;
        private string _password1;
        private string _password2;
        private bool _passwordIsOk;
        private string _validationResultText = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDialogViewModel"/> class.
        /// </summary>
        internal PasswordDialogViewModel()
        {
            _okCommand = new DelegateCommand(_ => OnOk());
            _cancelCommand = new DelegateCommand(_ => OnCancel());
            _closeCommand = new DelegateCommand(_ => OnClose());
            // Requirements is assigned here, so ValidatePassword can read MinimumLength without a
            // null check unless a caller later sets Requirements to null.
            Requirements = new PasswordRequirements() { MinimumLength = 8 };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDialogViewModel"/> class.
        /// </summary>
        /// <param name="initialPassword">The initial (valid) password.</param>
        internal PasswordDialogViewModel(string initialPassword) : this()
        {
            // Fields are set directly rather than through the properties, so no validation runs
            // and PasswordIsOk stays false and ValidationResultText stays empty until the user
            // edits either field.
            _password1 = initialPassword;
            _password2 = initialPassword;
        }

        /// <summary>
        /// An event that can be subscribed to for indicating when the dialog close has been requested.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested = (a,b) => {};

        /// <summary>
        /// Gets the OK command.
        /// </summary>
        public DelegateCommand OkCommand => _okCommand;

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public DelegateCommand CancelCommand => _cancelCommand;

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand;

        /// <summary>
        /// Gets or sets the password requirements.
        /// </summary>
        public PasswordRequirements Requirements { get; set; }

        /// <summary>
        /// Gets or sets the (first) password that the user has entered.
        /// </summary>
        public string Password1
        {
            get => _password1;
            set
            {
                // SetProperty returns true only when the value actually changes, so assigning the
                // same text again does not revalidate.
                if (SetProperty(ref _password1, value))
                {
                    ValidatePassword();
                }
            }
        }

        /// <summary>
        /// Gets or sets the second password that the user have entered for verification.
        /// </summary>
        public string Password2
        {
            get => _password2;
            set
            {
                if (SetProperty(ref _password2, value))
                {
                    ValidatePassword();
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating that the password is okay.
        /// </summary>
        public bool PasswordIsOk
        {
            get => _passwordIsOk;
            set => SetProperty(ref _passwordIsOk, value);
        }

        /// <summary>
        /// Gets or sets the text indicating the result of the password validation. This can be error
        /// messages to the user of video export.
        /// </summary>
        public string ValidationResultText
        {
            get => _validationResultText;
            set => SetProperty(ref _validationResultText, value);
        }

        /// <summary>
        /// Called when the underlying window is activated.
        /// </summary>
        /// <param name="windowContext">The window context.</param>
        public void OnActivated(IWindowContext windowContext) { }

        /// <summary>
        /// Callback for the underlying window when it is closing.
        /// </summary>
        /// <param name="dialogResult">The requested dialog result.</param>
        /// <param name="e">An argument for indicating whether the window should be closed.</param>
        /// <returns></returns>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e) => dialogResult;

        /// <summary>
        /// Validate the passwords so that only valid passwords will be regarded as valid.
        /// This will update any controls that are supposed to reflect if the passwords are valid.
        /// </summary>
        private void ValidatePassword()
        {
            // Equality is checked first, so a mismatch message wins over a length message; two
            // nulls compare equal and fall through to the length check.
            if (_password1 != _password2)
            {
                PasswordIsOk = false;
                ValidationResultText = Strings.PasswordValidation_Mismatch;
                return;
            }

            // With the default of 8, "abcdefg" and "abcdefg" match but fail because length 7 is
            // less than 8; "abcdefgh" passes.
            var minLength = Requirements.MinimumLength;
            // If both passwords are null they count as equal, so this line throws when the Length
            // of null is read.
            if (_password1.Length < minLength)
            {
                PasswordIsOk = false;
                ValidationResultText = String.Format(CultureInfo.CurrentCulture, Strings.PasswordValidation_TooShort, minLength);
                return;
            }

            PasswordIsOk = true;
            ValidationResultText = Strings.PasswordValidation_Ok;
        }

        private void OnClose()
        {
            // Close and Cancel both raise ClosingRequested with false; only OK raises it with
            // true.
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnCancel()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnOk()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(true));
        }
    }
}
