/*
 * Backs a two-box password dialog. Each change to either password runs ValidatePassword, which
 * sets a validity flag and an error text for each box, and ArePasswordsValid combines the two
 * flags. The error texts come from resource strings, and the too-short message is filled in with
 * the minimum length from the PasswordRequirements instance.
 */
using System;
using System.Globalization;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using OemResourceController = VideoOS.RemoteClient.Application.Controllers.OemResourceController;

namespace VideoOS.RemoteClient.Plugin.Export.Password
{
    /// <summary>
    ///   ViewModel for PasswordDialog.
    /// </summary>
    /// <remarks>
    ///   ValidationErrorPassword1 and ValidationErrorPassword2 are used to display messages below password 1 and password 2 text boxes. Use ArePasswordsValid for determining if password to be used for export is valid by confirming if the passwords match and is of sufficient length.
    /// </remarks>
    public class PasswordDialogViewModel : ViewModelBase
    {
        #region LabelStrings

        public string ValidationErrorPassNotLongEnough
        {
            // Formatted on every read, so it shows the current MinimumLength of the shared
            // requirements object; with MinimumLength 8, the placeholder becomes "8".
            get { return string.Format(CultureInfo.CurrentCulture, Strings.PasswordValidation_TooShort, _passwordRequirements.MinimumLength); }
        }

        public string ValidationErrorPassNotMatching
        {
            get { return Strings.PasswordValidation_Mismatch; }
        }

        public string Description
        {
            get { return string.Format(CultureInfo.CurrentCulture, Strings.PasswordDialog_Description, OemResourceController.Instance.ProductNameOfflineString); }
        }

        public string ValidationErrorPassword1
        {
            get { return _validationErrorPassword1; }
            set { SetProperty(ref _validationErrorPassword1, value); }
        }

        public string ValidationErrorPassword2
        {
            get { return _validationErrorPassword2; }
            set { SetProperty(ref _validationErrorPassword2, value); }
        }
        #endregion

        #region Fields

        private string _password1;
        private string _password2;
        private readonly PasswordRequirements _passwordRequirements;
        private string _validationErrorPassword1;
        private string _validationErrorPassword2;
        /// <summary>
        /// Both flags start true, so no error shows and ArePasswordsValid is true until the first
        /// validation runs, even with empty passwords.
        /// </summary>
        private bool _isPassword1Valid = true;
        private bool _isPassword2Valid = true;

        #endregion

        #region Constructor

        internal PasswordDialogViewModel(PasswordRequirements passwordRequirements)
        {
            // Rejecting null here lets ValidatePassword read MinimumLength without a null check.
            _passwordRequirements = passwordRequirements ?? throw new ArgumentNullException(nameof(passwordRequirements));
        }

        internal PasswordDialogViewModel(string initialPassword, PasswordRequirements passwordRequirements)
            : this(passwordRequirements)
        {
            // Sets the fields directly instead of the properties, so no validation runs here and
            // the flags stay true until the user edits a box.
            _password1 = initialPassword;
            _password2 = initialPassword;
        }

        #endregion
        #region Properties

        public string Password1
        {
            get { return _password1; }
            set
            {
                // Validation runs only when SetProperty returns true, so setting an unchanged
                // value does not re-validate.
                if (SetProperty(ref _password1, value))
                {
                    ValidatePassword();
                }
            }
        }

        public string Password2
        {
            get { return _password2; }
            set 
            {
                if (SetProperty(ref _password2, value))
                {
                    ValidatePassword();
                }
            }
        }

        public bool IsPassword1Valid
        {
            get
            {
                return _isPassword1Valid;
            }

            private set
            {
                // ArePasswordsValid has no backing field, so its change notice is raised here
                // whenever either flag changes.
                if (SetProperty(ref _isPassword1Valid, value))
                {
                    OnPropertyChanged(nameof(ArePasswordsValid));
                }
            }
        }

        public bool IsPassword2Valid
        {
            get
            {
                return _isPassword2Valid;
            }

            private set
            {
                if (SetProperty(ref _isPassword2Valid, value))
                {
                    OnPropertyChanged(nameof(ArePasswordsValid));
                }
            }
        }

        public bool ArePasswordsValid
        {
            get
            {
                return IsPassword1Valid && IsPassword2Valid;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        ///   Update warning labels with validation result
        /// </summary>
        /// <remarks>
        ///   Updates both ValidationErrorPassword1 and ValidationErrorPassword2, because updating password 1 also validates password 2. Validation includes checking min length requirement.
        /// </remarks>
        public void ValidatePassword()
        {
            // Password1 is checked first. An empty or null value always fails, even with
            // MinimumLength 0. With MinimumLength 8, "abc" has length 3 and fails. On failure,
            // Password2 is marked valid so that only the first box shows an error.
            if ((string.IsNullOrEmpty(Password1) || Password1.Length < _passwordRequirements.MinimumLength))
            {
                IsPassword1Valid = false;
                IsPassword2Valid = true;
                ValidationErrorPassword1 = ValidationErrorPassNotLongEnough;

                return;
            }

            IsPassword1Valid = true;
            ValidationErrorPassword1 = string.Empty;

            // The == operator compares strings ordinally, so "Secret1" and "secret1" count as a
            // mismatch. Password1 is non-empty here, so a null Password2 also fails this check.
            if (Password1 != Password2)
            {
                IsPassword2Valid = false;
                ValidationErrorPassword2 = ValidationErrorPassNotMatching;

                return;
            }

            IsPassword2Valid = true;
            ValidationErrorPassword2 = string.Empty;
        }
        #endregion
    }
}
