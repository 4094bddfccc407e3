using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class UserAccountViewModel : ViewModelBase
    {
        private string _userName;
        private string _domainName;
        private string _accountName;

        public string UserName
        {
            get => _userName;
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    OnPropertyChanged(nameof(UserName));
                }
            }
        }
        
        public Action MoveToPasswordBox { get; set; }
        /// <summary>
        /// Write-only from outside; the view assigns these from its password boxes whenever either
        /// one changes.
        /// </summary>
        public SecureString SecurePassword { private get; set; }
        public SecureString ConfirmPassword { private get; set; }
        
        public string DomainName
        {
            get => _domainName;
            set
            {
                if (_domainName != value)
                {
                    _domainName = value;
                    OnPropertyChanged(nameof(DomainName));
                }
            }
        }

        public string AccountName
        {
            get => _accountName;
            set
            {
                if (_accountName != value)
                {
                    _accountName = value;

                    _domainName = _accountName.Split('\\').FirstOrDefault() ?? string.Empty;
                    _userName = _accountName.Split('\\').Skip(1).FirstOrDefault() ?? string.Empty;
                    
                    OnPropertyChanged(nameof(AccountName));
                }
            }
        }

        public MyCommand SubmitCommand { get; }
        public MyCommand BrowseActiveDirectoryCommand { get; }

        public UserAccountViewModel() : base(ViewTypes.UserAccountView)
        {
            HideMainButtons = true;

            SubmitCommand = new MyCommand(() =>
            {
                IntPtr valuePtr = IntPtr.Zero;

                string plainTextPassword;
                
                // Each password is copied to an unmanaged Unicode buffer and read into a string.
                // The buffer is zeroed and freed in finally even when the read fails.
                try
                {
                    valuePtr = Marshal.SecureStringToGlobalAllocUnicode(SecurePassword);
                    plainTextPassword = Marshal.PtrToStringUni(valuePtr);
                }
                finally
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
                }
                
                string confirmedPlainTextPassword;

                try
                {
                    valuePtr = Marshal.SecureStringToGlobalAllocUnicode(ConfirmPassword);
                    confirmedPlainTextPassword = Marshal.PtrToStringUni(valuePtr);
                }
                finally
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
                }
                
                // A mismatch shows a message and stops before any account check.
                if (confirmedPlainTextPassword != plainTextPassword)
                {
                    MessageBox.Show("Passwords does not match!");
                    return;
                }
                
                if (Win32ApiHelper.IsAccountValid(_userName, _domainName, confirmedPlainTextPassword))
                {
                    ApplicationService.ServiceAccountInfo =
                        new(@$"{_domainName}\{_userName}", confirmedPlainTextPassword);
                    
                    ViewNavigationService.Instance.Map.MoveToNext();
                }
            });

            BrowseActiveDirectoryCommand = new MyCommand(() =>
            {
                var selectedUsers =
                    DirectorySearchPickerService.ShowUserObjectPicker(ViewNavigationService.Instance.MainWindowHandle);
                
                // Returns when the picker gives back null or an empty array; otherwise only the
                // first selected user is used.
                if (selectedUsers is not (not null and {Length: > 0}))
                {
                    return;
                }

                var selectedUser = selectedUsers.First();
                var adPathCollection = selectedUser.ADPath.Split('/');

                // The last two '/'-separated parts of the path are taken as domain and user, so a
                // path ending in /DOMAIN/user1 gives DOMAIN and user1. AccountName then re-derives
                // both fields from the joined string.
                _domainName = adPathCollection[^2];
                _userName = adPathCollection[^1];
                AccountName = $"{_domainName}\\{_userName}";

                // Moves focus to the password box through the callback the view installs, if one
                // is set.
                MoveToPasswordBox?.Invoke();
            });
        }
    }
}
