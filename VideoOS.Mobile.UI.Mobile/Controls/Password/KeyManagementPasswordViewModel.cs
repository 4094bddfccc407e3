using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Practices.Prism.Mvvm;
using VideoOS.Mobile.UI.Mobile.Resources;

namespace VideoOS.Mobile.UI.Mobile.Controls.Password
{
    /// <summary>
    /// The password that protects the mobile server's stored keys, entered twice, or no password at all
    /// (DoNotUsePassword). Validate refuses an empty password and two entries that differ.
    /// </summary>
    public class KeyManagementPasswordViewModel : BindableBase
    {
        private string _messageDialogText;
        private string _pageInfoText;
        private string _passwordLabelText;
        private string _confirmPasswordLabelText;
        private SecureString _password = new SecureString();
        private SecureString _confirmPassword = new SecureString();
        private bool _doNotUsePassword;
        private string _errorMessage;

        public string MessageDialogText
        {
            get => _messageDialogText;
            set => SetProperty(ref _messageDialogText, value);
        }

        public string PageInfoText
        {
            get => _pageInfoText;
            set => SetProperty(ref _pageInfoText, value);
        }

        public string PasswordLabelText
        {
            get => _passwordLabelText;
            set => SetProperty(ref _passwordLabelText, value);
        }

        public string ConfirmPasswordLabelText
        {
            get => _confirmPasswordLabelText;
            set => SetProperty(ref _confirmPasswordLabelText, value);
        }

        public SecureString Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value ?? new SecureString());
                ErrorMessage = string.Empty;
            }
        }

        public SecureString ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                SetProperty(ref _confirmPassword, value ?? new SecureString());
                ErrorMessage = string.Empty;
            }
        }

        public bool DoNotUsePassword
        {
            get => _doNotUsePassword;
            set
            {
                SetProperty(ref _doNotUsePassword, value);
                ErrorMessage = string.Empty;
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        /// <summary>True where no password is used, or the password is not empty and both entries are equal;
        /// else false, with the reason in ErrorMessage.</summary>
        public bool Validate()
        {
            if (DoNotUsePassword)
            {
                ErrorMessage = string.Empty;
                return true;
            }
            if (Password.Length == 0)
            {
                ErrorMessage = Strings.PasswordEmpty;
                return false;
            }
            if (!AreEqual(Password, ConfirmPassword))
            {
                ErrorMessage = Strings.PasswordsDoNotMatch;
                return false;
            }
            ErrorMessage = string.Empty;
            return true;
        }

        private static bool AreEqual(SecureString first, SecureString second)
        {
            if (first.Length != second.Length) return false;
            var firstPointer = Marshal.SecureStringToBSTR(first);
            var secondPointer = Marshal.SecureStringToBSTR(second);
            try
            {
                for (var offset = 0; offset < first.Length * 2; offset += 2)
                {
                    if (Marshal.ReadInt16(firstPointer, offset) != Marshal.ReadInt16(secondPointer, offset)) return false;
                }
                return true;
            }
            finally
            {
                Marshal.ZeroFreeBSTR(firstPointer);
                Marshal.ZeroFreeBSTR(secondPointer);
            }
        }
    }
}
