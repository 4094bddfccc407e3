/*
 * Declares P/Invoke signatures, structures, enums and constants for Win32 calls in kernel32,
 * advapi32, netapi32 and httpapi. These cover the OS version query, account-name-to-SID lookup,
 * LSA policy handles and account rights, local group members, domain join status, logon, and
 * reserving HTTP URL prefixes. The class keeps no state. Native handles and buffers returned by
 * these calls belong to the caller, and several of the matching release functions (LsaClose,
 * LocalFree, NetApiBufferFree) are declared here. It also turns Win32 error codes into readable
 * messages by way of an HRESULT.
 */
using System;
using System.Runtime.InteropServices;
using VideoOS.Installer.Logging;
using System.Text;
using System.Security.Principal;
using System.Collections.Generic;

namespace VideoOS.Installer.Common.ServiceAccountHelper
{
    public static class Win32Api
    {
        #region C# Native wrappers

        /// <summary>
        /// The HTTP_SERVICE_CONFIG_ID value for URL ACL entries, passed as configID to the set and
        /// delete configuration calls.
        /// </summary>
        public const int HttpServiceConfigUrlAclInfo = 2;
        // used for HttpInitialize values that occur only on the first function from http.sys called per process
        public const int HTTP_INITIALIZE_CONFIG = 2;

        #region WIN32 required by this class

        //http://msdn.microsoft.com/en-us/library/ms724833(v=vs.85).aspx
        //http://www.pinvoke.net/default.aspx/kernel32.getversionex
        [DllImport("kernel32", SetLastError = true)]
        public static extern bool GetVersionEx(ref OSVERSIONINFOEX osvi);

        /// <summary>
        /// Before GetVersionEx, dwOSVersionInfoSize must hold Marshal.SizeOf of this struct, or the
        /// call fails. The import uses the default ANSI charset, so szCSDVersion is marshalled as
        /// 128 inline single-byte characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct OSVERSIONINFOEX
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public UInt16 wServicePackMajor;
            public UInt16 wServicePackMinor;
            public UInt16 wSuiteMask;

            /// <summary>
            /// A one-byte enum, so wProductType takes exactly one byte in the layout, as the native
            /// field does.
            /// </summary>
            public ProductType wProductType;
            public byte wReserved;

            public enum ProductType : byte
            {
                VER_NT_WORKSTATION = 1,
                VER_NT_DOMAIN_CONTROLLER = 2,
                VER_NT_SERVER = 3
            }
        }

        //http://msdn.microsoft.com/en-us/library/aa379601(VS.85).aspx
        //http://www.pinvoke.net/default.aspx/advapi32.lookupaccountname
        [DllImport(@"advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LookupAccountName(string lpSystemName, string lpAccountName, [MarshalAs(UnmanagedType.LPArray)] Byte[] Sid, ref uint cbSid, System.Text.StringBuilder ReferencedDomainName, ref uint cchReferencedDomainName, out SID_NAME_USE peUse);

        //http://msdn.microsoft.com/en-us/library/aa376399.aspx
        //http://www.pinvoke.net/default.aspx/advapi32.ConvertSidToStringSid
        [DllImport(@"advapi32", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool ConvertSidToStringSid([MarshalAs(UnmanagedType.LPArray)] Byte[] pSID, out IntPtr ptrSid);

        /// <summary>
        /// Numbering starts at 1, so the implicit values run up to SidTypeComputer = 9.
        /// </summary>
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

        //http://msdn.microsoft.com/en-us/library/bb545671(VS.85).aspx
        //http://www.pinvoke.net/default.aspx/advapi32.LsaOpenPolicy
        [DllImport("advapi32.dll", SetLastError = true, PreserveSig = true)]
        public static extern uint LsaOpenPolicy(ref LSA_UNICODE_STRING SystemName, ref LSA_OBJECT_ATTRIBUTES ObjectAttributes, uint DesiredAccess, out IntPtr PolicyHandle);

        /// <summary>
        /// Passed by reference to LsaOpenPolicy. Its fields are reserved by that API and are
        /// normally left zeroed.
        /// </summary>
        public struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public LSA_UNICODE_STRING ObjectName;
            public uint Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        //http://msdn.microsoft.com/en-us/library/aa378297%28VS.85%29.aspx
        public enum LSA_AccessPolicy : long
        {
            /// <summary>
            /// These flags are ORed together and cast to uint for LsaOpenPolicy's DesiredAccess.
            /// For example, POLICY_CREATE_ACCOUNT | POLICY_LOOKUP_NAMES gives 0x810.
            /// </summary>
            POLICY_VIEW_LOCAL_INFORMATION = 0x00000001L,
            POLICY_VIEW_AUDIT_INFORMATION = 0x00000002L,
            POLICY_GET_PRIVATE_INFORMATION = 0x00000004L,
            POLICY_TRUST_ADMIN = 0x00000008L,
            POLICY_CREATE_ACCOUNT = 0x00000010L,
            POLICY_CREATE_SECRET = 0x00000020L,
            POLICY_CREATE_PRIVILEGE = 0x00000040L,
            POLICY_SET_DEFAULT_QUOTA_LIMITS = 0x00000080L,
            POLICY_SET_AUDIT_REQUIREMENTS = 0x00000100L,
            POLICY_AUDIT_LOG_ADMIN = 0x00000200L,
            POLICY_SERVER_ADMIN = 0x00000400L,
            POLICY_LOOKUP_NAMES = 0x00000800L,
            POLICY_NOTIFICATION = 0x00001000L
        }

        /// <summary>
        /// Length and MaximumLength count bytes, not characters. Buffer points to unmanaged memory
        /// allocated by SetTo that only Clean releases.
        /// </summary>
        public struct LSA_UNICODE_STRING
        {
            public UInt16 Length;
            public UInt16 MaximumLength;
            public IntPtr Buffer;

            public void SetTo(string str)
            {
                Buffer = Marshal.StringToHGlobalUni(str);
                // Leaves out the terminator; for example "SeServiceLogonRight" has 19
                // characters, giving 19 * 2 = 38 bytes.
                Length = (UInt16)(str.Length * 2);
                MaximumLength = Length;
            }

            /// <summary>
            /// PtrToStringUni reads up to the null terminator that StringToHGlobalUni appended, not
            /// up to Length.
            /// </summary>
            public override string ToString()
            {
                string value = Marshal.PtrToStringUni(Buffer);
                return value;
            }

            /// <summary>
            /// Buffer is zeroed after freeing, so a second Clean call skips FreeHGlobal instead of
            /// freeing the same memory twice.
            /// </summary>
            public void Clean()
            {
                if (Buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(Buffer);
                }

                Buffer = IntPtr.Zero;
                Length = 0;
                MaximumLength = 0;
            }
        }

        //http://msdn.microsoft.com/en-us/library/aa378299.aspx
        //http://www.pinvoke.net/default.aspx/advapi32.LsaAddAccountRights
        [DllImport("advapi32.dll", SetLastError = true, PreserveSig = true)]
        public static extern uint LsaAddAccountRights(IntPtr PolicyHandle, [MarshalAs(UnmanagedType.LPArray)] byte[] AccountSid, LSA_UNICODE_STRING[] UserRights, uint CountOfRights);

        //http://msdn.microsoft.com/en-us/library/aa378275.aspx
        //http://www.pinvoke.net/default.aspx/advapi32.LsaEnumerateAccountRights
        [DllImport("advapi32.dll", SetLastError = true, PreserveSig = true)]
        public static extern uint LsaEnumerateAccountRights(IntPtr PolicyHandle, [MarshalAs(UnmanagedType.LPArray)] byte[] AccountSid, out IntPtr UserRights, out uint CountOfRights);

        //http://msdn.microsoft.com/en-us/library/aa370371.aspx
        //http://www.pinvoke.net/default.aspx/netapi32/NetLocalGroupGetMembers.html
        [DllImport("netapi32.dll")]
        public static extern uint NetLocalGroupGetMembers(IntPtr ServerName, [MarshalAs(UnmanagedType.LPWStr)] string GrouprName, uint level, ref IntPtr siPtr, uint prefmaxlen, ref uint entriesread, ref uint totalentries, IntPtr resumeHandle);

        /// <summary>
        /// Layout of level 2 entries returned by NetLocalGroupGetMembers. The buffer holding the
        /// array of these entries is released with NetApiBufferFree.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct LOCALGROUP_MEMBERS_INFO_2
        {
            public IntPtr lgrmi2_sid;
            public IntPtr lgrmi2_sidusage;
            public IntPtr lgrmi2_domainandname;
        }

        //http://msdn.microsoft.com/en-us/library/aa378298.aspx
        //http://www.pinvoke.net/default.aspx/advapi32.LsaNtStatusToWinError
        [DllImport("advapi32.dll")]
        public static extern uint LsaNtStatusToWinError(uint status);

        //http://msdn.microsoft.com/en-us/library/aa378265.aspx
        //http://www.pinvoke.net/default.aspx/advapi32.LsaClose
        [DllImport("advapi32.dll")]
        public static extern long LsaClose(IntPtr ObjectHandle);

        /// <summary>
        /// Releases the string that ConvertSidToStringSid allocates and returns through ptrSid.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Releases buffers that netapi32 allocates, such as group member lists and the domain name
        /// from NetGetJoinInformation.
        /// </summary>
        [DllImport("netapi32.dll")]
        public static extern void NetApiBufferFree(IntPtr bufptr);

        //http://msdn.microsoft.com/en-us/library/aa370401.aspx
        //http://pinvoke.net/default.aspx/netapi32.NetGetJoinInformation List
        [DllImport("Netapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int NetGetJoinInformation([MarshalAs(UnmanagedType.LPWStr), In] string server, out IntPtr domain, out NetJoinStatus status);

        /// <summary>
        /// Implicit values follow from 0, so NetSetupDomainName is 3, meaning the machine is joined
        /// to a domain.
        /// </summary>
        public enum NetJoinStatus
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined,
            NetSetupWorkgroupName,
            NetSetupDomainName
        }

        //http://msdn.microsoft.com/en-us/library/aa378184.aspx
        //LogonUserW, CharSet=Unicode if you want Unicode version, otherwise CharSet=Ansi
        [DllImport("advapi32.dll", EntryPoint = "LogonUserW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LogonUser(String lpszUsername, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// Logon types and the provider constant share one enum. Implicit values give NETWORK 3,
        /// BATCH 4, NETWORK_CLEARTEXT 8 and NEW_CREDENTIALS 9, while LOGON32_PROVIDER_DEFAULT 0 is
        /// meant for dwLogonProvider.
        /// </summary>
        public enum LogonTypes
        {
            LOGON32_LOGON_INTERACTIVE = 2,
            LOGON32_LOGON_NETWORK,
            LOGON32_LOGON_BATCH,
            LOGON32_LOGON_SERVICE = 5,
            LOGON32_LOGON_UNLOCK = 7,
            LOGON32_LOGON_NETWORK_CLEARTEXT,
            LOGON32_LOGON_NEW_CREDENTIALS,
            LOGON32_PROVIDER_DEFAULT = 0
        }

        #region HTTP API

        // this is a small subset of the http API required for reserving url prefixes

        //http://msdn.microsoft.com/en-us/library/ms687560%28v=vs.85%29.aspx
        //http://pinvoke.net/default.aspx/httpapi.HttpSetServiceConfiguration
        [DllImport("httpapi.dll", EntryPoint = "HttpSetServiceConfiguration", ExactSpelling = true)]
        public static extern int HttpSetServiceConfigurationAcl(
          IntPtr mustBeZero,
          int configID,
          [In]
          ref HTTP_SERVICE_CONFIG_URLACL_SET configInfo,
          int configInfoLength,
          IntPtr mustBeZero2
        );

        /// <summary>
        /// Key must come before Param in sequential layout to match the native set structure.
        /// Callers pass Marshal.SizeOf of this struct as configInfoLength.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct HTTP_SERVICE_CONFIG_URLACL_SET
        {
            public HTTP_SERVICE_CONFIG_URLACL_KEY Key;
            public HTTP_SERVICE_CONFIG_URLACL_PARAM Param;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct HTTP_SERVICE_CONFIG_URLACL_KEY
        {
            /// <summary>
            /// Marshalled as a pointer to a null-terminated wide string holding the URL prefix to
            /// reserve or release.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string UrlPrefix;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct HTTP_SERVICE_CONFIG_URLACL_PARAM
        {
            /// <summary>
            /// SDDL string that grants access to the reserved prefix; it is marshalled as a wide
            /// string pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Sddl;
        }

        //http://msdn.microsoft.com/en-us/library/ms687609%28v=vs.85%29.aspx
        //http://pinvoke.net/default.aspx/httpapi.HttpDeleteServiceConfiguration
        [DllImport("httpapi.dll", EntryPoint = "HttpDeleteServiceConfiguration", ExactSpelling = true)]
        public static extern int HttpDeleteServiceConfigurationAcl(
          IntPtr mustBeZero,
          int configID,
          [In]
          ref HTTP_SERVICE_CONFIG_URLACL_SET configInfo,
          int configInfoLength,
          IntPtr mustBeZero2
        );

        //http://msdn.microsoft.com/en-us/library/ms723611%28v=vs.85%29.aspx
        //http://pinvoke.net/default.aspx/httpapi.HttpInitialize
        [DllImport("httpapi.dll")]
        public static extern int HttpInitialize(HTTPAPI_VERSION version, int flags, IntPtr mustBeZero);

        //http://msdn.microsoft.com/en-gb/library/ms723848%28v=vs.85%29.aspx
        //http://pinvoke.net/default.aspx/httpapi.HttpTerminate
        [DllImport("httpapi.dll")]
        public static extern int HttpTerminate(int flags, IntPtr mustBeZero);

        /// <summary>
        /// Passed by value to HttpInitialize. Its fields are private and can only be set through
        /// the constructor, for example (1, 0) for API version 1.0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct HTTPAPI_VERSION
        {
            Int16 Major;
            Int16 Minor;

            public HTTPAPI_VERSION(Int16 maj, Int16 min)
            {
                Major = maj;
                Minor = min;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Codes to compare with Marshal.GetLastWin32Error or with the output of
        /// LsaNtStatusToWinError. ERROR_INSUFFICIENT_BUFFER is the usual signal to retry a lookup
        /// with the sizes it returned.
        /// </summary>
        public static class Win32ErrorCodes
        {
            public const int NO_ERROR = 0;
            public const int ERROR_FILE_NOT_FOUND = 2; //The system cannot find the file specified.
            public const int ERROR_ACCESS_DENIED = 5; //Access is denied
            public const int ERROR_INSUFFICIENT_BUFFER = 122; //The data area passed to a system call is too small
            public const int ERROR_NONE_MAPPED = 1332; //No mapping between account names and security IDs was done.
        }

        /// <summary>
        /// Builds an HRESULT from a positive Win32 code and takes the message of the matching .NET
        /// exception.
        /// </summary>
        public static string getWin32ErrorMessage(int errorCode)
        {
            return Marshal.GetExceptionForHR(HRESULT_FROM_WIN32(errorCode)).Message;
        }

        /// <summary>
        /// Keeps the low 16 bits, sets facility 7 (Win32) and the failure bit. For example, 5
        /// becomes 0x80070005, while 0 and negative values are returned unchanged.
        /// </summary>
        private static int HRESULT_FROM_WIN32(int errorCode)
        {
            return errorCode <= 0 ? errorCode : ((errorCode & 0x0000FFFF) | (7 << 16) | int.MinValue);
        }

        #endregion
    }
}
