using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Utils
{
    /// <summary>
    /// Impersonates the given user's credentials on the current thread until disposed; disposing
    /// must happen on the same thread.
    /// </summary>
    public class Impersonator : IDisposable
    {
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        private WindowsImpersonationContext impersonationContext;

        /// <summary>
        /// The Windows LogonUser function attempts to log a user onto the local computer. If the function succeeds it will return an access token (a handle) that represents the logged-on user.
        /// 
        /// This token can then be used with the Impersonate method to assume the identity of the logged-on user. Then, by calling Revert or Undo on the WindowsImpersonationContext class, 
        /// you can revert to the original operating system process token. This logon validity.
        /// </summary>
        /// <param name="lpszUserName">The user name to use for the log on. This parameter is required.</param>
        /// <param name="lpszDomain">The domain name to use for the logon. This parameter is required.</param>
        /// <param name="lpszPassword">The password to use for the logon. This parameter is required.</param>
        /// <param name="dwLogonType">The type of logon operation to perform.</param>
        /// <param name="dwLogonProvider">The logon provider. This parameter is required.</param>
        /// <param name="phToken">A Windows handle to an access token representing the logged-in user. This parameter is required.</param>
        /// <returns>True if the specified user name and password are valid.</returns>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int LogonUser(
            string lpszUserName,
            string lpszDomain,
            string lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            ref IntPtr phToken);

        /// <summary>
        /// The Windows DuplicateToken function creates a new access token that duplicates one already in existence.
        /// 
        /// This function lets you create an impersonation token from a primary token, or an impersonation token from another impersonation token. A primary token can be used to create a process 
        /// running on behalf of another user that may not have the necessary access rights to do so. The impersonation token allows the process to run; i.e., the process can use the authority 
        /// granted by the impersonation token.
        /// </summary>
        /// <param name="hToken">IN Handle - Original token that represents a logged-in user.</param>
        /// <param name="impersonationLevel">SecurityImpersonation for impersonation token, SecurityDelegation for primary token.</param>
        /// <param name="hNewToken">OUT Handle - New token that will contain impersonated user.</param>
        /// <returns>If the function succeeds, the return value is nonzero. If the function fails, the return value is zero.</returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        /// <summary>
        /// The Win32 API call Revert To Self ends the impersonation of a user.
        /// </summary>
        /// <returns>Returns nonzero on success.</returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool RevertToSelf();

        /// <summary>
        /// The Win32 API call close handle
        /// </summary>
        /// <param name="handle">The handle to close</param>
        /// <returns>true on sucess</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);
        /// <summary>
        /// Construct an impersonation object based on the given credentials
        /// </summary>
        /// <param name="credentials">The credentials of the user to impersonate</param>
        public Impersonator(Credentials credentials)
        {
            // CurrentUser credentials mean no impersonation, and Dispose then does nothing.
            if (credentials.CurrentUser)// no users available, so just have to run as current user
            {
                return;
            }
            ImpersonateValidUser(credentials.User, credentials.Domain, credentials.Password);
        }

        /// <summary>
        /// Implementation of the <see cref="IDisposable"/> interface.
        /// </summary>
        public void Dispose()
        {
            UndoImpersonation();
        }

        private void ImpersonateValidUser(string userName, string domain, string password)
        {
            WindowsIdentity tempWindowsIdentity = null;
            IntPtr tempToken = IntPtr.Zero;
            IntPtr dupeToken = IntPtr.Zero;
            try
            {
                // Drops any existing impersonation first so the logon runs under the process
                // identity; failure throws with the Win32 error.
                if (RevertToSelf())
                {
                    // Interactive logon with the default provider; bad credentials throw a
                    // Win32Exception carrying the system error.
                    if (LogonUser(userName, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref tempToken) != 0)
                    {
                        // Level 2 is SecurityImpersonation, giving the token WindowsIdentity needs
                        // to impersonate.
                        if (DuplicateToken(tempToken, 2, ref dupeToken) != 0)
                        {
                            tempWindowsIdentity = new WindowsIdentity(dupeToken);
                            impersonationContext = tempWindowsIdentity.Impersonate();
                        }
                        else
                        {
                            throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                    else
                    {
                        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                else
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                // Both raw handles are closed on every path; WindowsIdentity holds its own copy of
                // the token.
                if (tempToken != IntPtr.Zero) CloseHandle(tempToken);
                if (dupeToken != IntPtr.Zero) CloseHandle(dupeToken);
            }
        }

        private void UndoImpersonation()
        {
            if (impersonationContext != null)
            {
                impersonationContext.Undo();
            }
        }
    }
}
