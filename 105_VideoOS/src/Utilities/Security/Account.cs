using System;
using System.ComponentModel;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Account activities on Windows: service logon users, account rights (LSA), logon checks and
    /// SID lookups. <see cref="AccountWrapper"/> offers them through <see cref="IAccount"/>.
    /// </summary>
    public static class Account
    {
        private const string ServiceLogonRight = "SeServiceLogonRight";
        private const uint PolicyCreateAccount = 0x00000010;
        private const uint PolicyLookupNames = 0x00000800;
        private const uint StatusObjectNameNotFound = 0xC0000034;
        private const int Logon32LogonNetwork = 3;
        private const int Logon32ProviderDefault = 0;

        /// <summary>
        /// The account the service runs as (its ObjectName), or null when there is no such service.
        /// </summary>
        public static string GetServiceLogOnUser(string serviceName)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName))
            {
                return key?.GetValue("ObjectName") as string;
            }
        }

        public static bool AddAccountRightToAccount(string systemName, string accountName, string accountRight, out string domainName)
        {
            var sid = LookupSidBytes(systemName, accountName, out domainName);
            if (sid == null) return false;

            using (var policy = new LsaPolicy(systemName, PolicyCreateAccount | PolicyLookupNames))
            {
                var right = new LsaUnicodeString(accountRight);
                try
                {
                    return LsaAddAccountRights(policy.Handle, sid, new[] { right }, 1) == 0;
                }
                finally
                {
                    right.Free();
                }
            }
        }

        public static bool HasAccountAccountRight(string systemName, string accountName, string accountRight)
        {
            var sid = LookupSidBytes(systemName, accountName, out _);
            if (sid == null) return false;

            using (var policy = new LsaPolicy(systemName, PolicyLookupNames))
            {
                var status = LsaEnumerateAccountRights(policy.Handle, sid, out var rights, out var count);
                // An account without any rights is reported as not found.
                if (status == StatusObjectNameNotFound) return false;
                if (status != 0) throw new Win32Exception((int)LsaNtStatusToWinError(status));
                try
                {
                    var size = Marshal.SizeOf(typeof(LsaUnicodeString));
                    for (var i = 0; i < count; i++)
                    {
                        var right = (LsaUnicodeString)Marshal.PtrToStructure(new IntPtr(rights.ToInt64() + i * size), typeof(LsaUnicodeString));
                        if (string.Equals(Marshal.PtrToStringUni(right.Buffer, right.Length / 2), accountRight, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                    return false;
                }
                finally
                {
                    LsaFreeMemory(rights);
                }
            }
        }

        public static bool IsAccountValid(string userName, string domain, string password)
        {
            if (!LogonUser(userName, domain, password, Logon32LogonNetwork, Logon32ProviderDefault, out var token))
                return false;
            CloseHandle(token);
            return true;
        }

        public static bool IsServiceAccountValid(string userName, string domain, string password)
        {
            return IsAccountValid(userName, domain, password)
                && HasAccountAccountRight(null, string.IsNullOrEmpty(domain) ? userName : domain + "\\" + userName, ServiceLogonRight);
        }

        public static bool IsCurrentUserAdministrator()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public static bool IsUserAdministrator(string userName)
        {
            using (var identity = new WindowsIdentity(userName))
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// The SID of the account as a string (S-1-...), or null when the account is unknown.
        /// </summary>
        public static string LookupAccountName(string systemName, string accountName)
        {
            var sid = LookupSidBytes(systemName, accountName, out _);
            return sid == null ? null : new SecurityIdentifier(sid, 0).Value;
        }

        public static string LookupSid(string systemName, string accountName)
        {
            return LookupAccountName(systemName, accountName);
        }

        /// <summary>
        /// DOMAIN\user of the process's owner, or null when the process or its owner is not found.
        /// </summary>
        public static string GetProcessOwner(int processId)
        {
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE ProcessId = " + processId))
            {
                foreach (ManagementObject process in searcher.Get())
                {
                    var owner = new string[2];
                    if (Convert.ToInt32(process.InvokeMethod("GetOwner", owner)) == 0)
                        return owner[1] + "\\" + owner[0];
                }
            }
            return null;
        }

        private static byte[] LookupSidBytes(string systemName, string accountName, out string domainName)
        {
            uint sidSize = 0, domainSize = 0;
            Win32Api.LookupAccountName(systemName, accountName, null, ref sidSize, null, ref domainSize, out _);
            var sid = new byte[sidSize];
            var domain = new StringBuilder((int)domainSize);
            if (sidSize == 0 || !Win32Api.LookupAccountName(systemName, accountName, sid, ref sidSize, domain, ref domainSize, out _))
            {
                domainName = null;
                return null;
            }
            domainName = domain.ToString();
            return sid;
        }

        private sealed class LsaPolicy : IDisposable
        {
            internal IntPtr Handle { get; }

            internal LsaPolicy(string systemName, uint access)
            {
                var system = new LsaUnicodeString(systemName);
                var attributes = new LsaObjectAttributes();
                try
                {
                    var status = LsaOpenPolicy(ref system, ref attributes, access, out var handle);
                    if (status != 0) throw new Win32Exception((int)LsaNtStatusToWinError(status));
                    Handle = handle;
                }
                finally
                {
                    system.Free();
                }
            }

            public void Dispose()
            {
                LsaClose(Handle);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LsaUnicodeString
        {
            internal ushort Length;
            internal ushort MaximumLength;
            internal IntPtr Buffer;

            internal LsaUnicodeString(string value)
            {
                Buffer = value == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(value);
                Length = (ushort)((value?.Length ?? 0) * 2);
                MaximumLength = (ushort)(Length + 2);
            }

            internal void Free()
            {
                if (Buffer != IntPtr.Zero) Marshal.FreeHGlobal(Buffer);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LsaObjectAttributes
        {
            internal int Length;
            internal IntPtr RootDirectory;
            internal IntPtr ObjectName;
            internal uint Attributes;
            internal IntPtr SecurityDescriptor;
            internal IntPtr SecurityQualityOfService;
        }

        [DllImport("advapi32.dll")]
        private static extern uint LsaOpenPolicy(ref LsaUnicodeString systemName, ref LsaObjectAttributes objectAttributes, uint desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaAddAccountRights(IntPtr policyHandle, byte[] accountSid, LsaUnicodeString[] userRights, uint countOfRights);

        [DllImport("advapi32.dll")]
        private static extern uint LsaEnumerateAccountRights(IntPtr policyHandle, byte[] accountSid, out IntPtr userRights, out uint countOfRights);

        [DllImport("advapi32.dll")]
        private static extern uint LsaFreeMemory(IntPtr buffer);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaNtStatusToWinError(uint status);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
