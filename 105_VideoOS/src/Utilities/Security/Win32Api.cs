using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// The Win32 functions and structures (netapi32, advapi32, kernel32) that the security helpers
    /// call. Off Windows the calls fail with <see cref="DllNotFoundException"/> or
    /// <see cref="EntryPointNotFoundException"/>.
    /// </summary>
    public static class Win32Api
    {
        public enum NET_API_STATUS : uint
        {
            NERR_Success = 0
        }

        public enum NET_VALIDATE_PASSWORD_TYPE
        {
            NetValidateAuthentication = 1,
            NetValidatePasswordChange,
            NetValidatePasswordReset
        }

        public enum NetJoinStatus
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined,
            NetSetupWorkgroupName,
            NetSetupDomainName
        }

        public enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        public enum WindowsError
        {
            ERROR_SUCCESS = 0,
            ERROR_INSUFFICIENT_BUFFER = 122
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_VALIDATE_PASSWORD_HASH
        {
            public uint Length;
            public IntPtr Hash;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_VALIDATE_PERSISTED_FIELDS
        {
            public uint PresentFields;
            public System.Runtime.InteropServices.ComTypes.FILETIME PasswordLastSet;
            public System.Runtime.InteropServices.ComTypes.FILETIME BadPasswordTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LockoutTime;
            public uint BadPasswordCount;
            public uint PasswordHistoryLength;
            public IntPtr PasswordHistory;
        }

        /// <summary>
        /// ClearPassword is a pointer (a BSTR), so that the caller decides when the text is zeroed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NET_VALIDATE_PASSWORD_CHANGE_INPUT_ARG
        {
            public NET_VALIDATE_PERSISTED_FIELDS InputPersistedFields;
            public IntPtr ClearPassword;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string UserAccountName;
            public NET_VALIDATE_PASSWORD_HASH HashedPassword;
            [MarshalAs(UnmanagedType.U1)]
            public bool PasswordMatched;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_VALIDATE_OUTPUT_ARG
        {
            public NET_VALIDATE_PERSISTED_FIELDS ChangedPersistedFields;
            public NET_API_STATUS ValidationStatus;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct OSVERSIONINFOEX
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            public ushort wSuiteMask;
            public ProductType wProductType;
            public byte wReserved;

            public enum ProductType : byte
            {
                VER_NT_WORKSTATION = 1,
                VER_NT_DOMAIN_CONTROLLER = 2,
                VER_NT_SERVER = 3
            }
        }

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern NET_API_STATUS NetValidatePasswordPolicy(string ServerName, IntPtr Qualifier, NET_VALIDATE_PASSWORD_TYPE ValidationType, IntPtr InputArg, ref IntPtr OutputArg);

        [DllImport("netapi32.dll")]
        public static extern NET_API_STATUS NetValidatePasswordPolicyFree(ref IntPtr OutputArg);

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int NetGetJoinInformation(string server, out IntPtr domain, out NetJoinStatus status);

        [DllImport("netapi32.dll")]
        public static extern int NetApiBufferFree(IntPtr buffer);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool LookupAccountName(string lpSystemName, string lpAccountName, [MarshalAs(UnmanagedType.LPArray)] byte[] Sid, ref uint cbSid, StringBuilder ReferencedDomainName, ref uint cchReferencedDomainName, out SID_NAME_USE peUse);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool ConvertSidToStringSid([MarshalAs(UnmanagedType.LPArray)] byte[] pSID, out IntPtr ptrSid);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr hMem);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetVersionEx(ref OSVERSIONINFOEX osvi);
    }
}
