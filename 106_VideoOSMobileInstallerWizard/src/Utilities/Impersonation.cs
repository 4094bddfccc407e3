using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;

namespace VideoOS.Mobile.InstallerWizard.Utilities
{
    /// <summary>
    /// The kinds of Windows logon (LogonUser's dwLogonType).
    /// </summary>
    public enum LogonType
    {
        Interactive = 2,
        Network = 3,
        Batch = 4,
        Service = 5
    }

    /// <summary>
    /// Logs a Windows account on (LogonUser) and lets the current thread act as it from Impersonate
    /// until the object is disposed. A failed logon throws Win32Exception.
    /// </summary>
    public sealed class Impersonation : IDisposable
    {
        private const int LogonProviderDefault = 0;
        private readonly IntPtr _token;
        private WindowsImpersonationContext _context;

        public Impersonation(string username, string domain, SecureString password, LogonType logonType)
        {
            var passwordPointer = password == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                if (!NativeMethods.LogonUser(username, domain, passwordPointer, (int)logonType, LogonProviderDefault, out _token))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                if (passwordPointer != IntPtr.Zero)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(passwordPointer);
                }
            }
        }

        public void Impersonate()
        {
            _context = WindowsIdentity.Impersonate(_token);
        }

        public void Dispose()
        {
            _context?.Undo();
            _context = null;
            NativeMethods.CloseHandle(_token);
        }
    }

    /// <summary>
    /// Lets the current thread act as the LocalSystem account, whose token it takes from the
    /// winlogon process (the caller must be an administrator), so that built-in service accounts can
    /// be logged on; StopImpersonation ends it.
    /// </summary>
    public static class SystemImpersonsation
    {
        private const uint TokenDuplicate = 0x0002;
        private const int SecurityImpersonation = 2;

        [ThreadStatic]
        private static WindowsImpersonationContext _context;

        public static void ImpersonateSystem()
        {
            var winlogon = System.Diagnostics.Process.GetProcessesByName("winlogon");
            if (winlogon.Length == 0)
            {
                throw new InvalidOperationException("No winlogon process to take the LocalSystem token from.");
            }
            if (!NativeMethods.OpenProcessToken(winlogon[0].Handle, TokenDuplicate, out var processToken))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                if (!NativeMethods.DuplicateToken(processToken, SecurityImpersonation, out var systemToken))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                try
                {
                    _context = WindowsIdentity.Impersonate(systemToken);
                }
                finally
                {
                    NativeMethods.CloseHandle(systemToken);
                }
            }
            finally
            {
                NativeMethods.CloseHandle(processToken);
            }
        }

        public static void StopImpersonation()
        {
            _context?.Undo();
            _context = null;
        }
    }

    internal static class NativeMethods
    {
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool LogonUser(string username, string domain, IntPtr password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool DuplicateToken(IntPtr existingToken, int impersonationLevel, out IntPtr duplicateToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);
    }
}
