using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace EventServerDbUpdate
{
    /// <summary>
    /// P/Invoke declarations plus managed wrappers for computer names, HTTP.sys URL reservations
    /// and ODBC server browsing.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The application maintains an environment handle.
        /// </summary>
        internal const short SQL_HANDLE_ENV = 1;

        /// <summary>
        /// The application maintains a connection handle.
        /// </summary>
        internal const short SQL_HANDLE_DBC = 2;

        /// <summary>
        /// Specifies the attribute to use to set the ODBC version.
        /// </summary>
        internal const int SQL_ATTR_ODBC_VERSION = 200;

        /// <summary>
        /// Compatible with ODBC 3.x version.
        /// </summary>
        internal const int SQL_OV_ODBC3 = 3;

        /// <summary>
        /// Allocation succeeded.
        /// </summary>
        internal const short SQL_SUCCESS = 0;

        /// <summary>
        /// Need connection string, argument was a stem.
        /// </summary>
        internal const short SQL_NEED_DATA = 99;

        /// <summary>
        /// Default result buffer size.
        /// </summary>
        internal const short DEFAULT_RESULT_SIZE = 1024;

        /// <summary>
        /// Out Argument.
        /// </summary>
        internal const string SQL_DRIVER_STR = "DRIVER=SQL SERVER";

        /// <summary>
        /// Config ID passed to HttpSetServiceConfiguration and HttpDeleteServiceConfiguration to
        /// select URL ACL entries.
        /// </summary>
        private const int HttpServiceConfigUrlAclInfo = 2;

        /// <summary>
        /// Used for both HttpInitialize and HttpTerminate so that the terminate call matches the
        /// initialize call.
        /// </summary>
        private const int HTTP_INITIALIZE_CONFIG = 2;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Returns nonzero on success; lpnSize is in characters and on return holds the length
        /// written.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetComputerNameEx(
            [In] COMPUTER_NAME_FORMAT NameType,
            [Out] StringBuilder lpBuffer,
            ref uint lpnSize
            );

        /// <summary>
        /// nSize is in characters and is updated by the call.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool DnsHostnameToComputerName(
            [In] string Hostname,
            StringBuilder ComputerName,
            [In, Out] ref int nSize
            );

        [DllImport("httpapi.dll")]
        public static extern int HttpInitialize(HTTPAPI_VERSION version, int flags, IntPtr mustBeZero);
        [DllImport("httpapi.dll")]
        public static extern int HttpTerminate(int flags, IntPtr mustBeZero);
        /// <summary>
        /// Bound to HttpSetServiceConfiguration under a separate managed name, so the URL ACL
        /// struct can be passed by ref instead of an IntPtr.
        /// </summary>
        [DllImport("httpapi.dll", EntryPoint = "HttpSetServiceConfiguration", ExactSpelling = true)]
        public static extern int HttpSetServiceConfigurationAcl(IntPtr mustBeZero, int configID,
                                     [In] ref HTTP_SERVICE_CONFIG_URLACL_SET configInfo,
                                     int configInfoLength, IntPtr mustBeZero2);
        [DllImport("httpapi.dll")]
        public static extern int HttpSetServiceConfiguration(IntPtr ServiceHandle,
                                     int ConfigId, IntPtr pConfigInformation,
                                     uint ConfigInformationLength, IntPtr pOverlapped);

        [DllImport("httpapi.dll", EntryPoint = "HttpDeleteServiceConfiguration", ExactSpelling = true)]
        public static extern int HttpDeleteServiceConfigurationAcl(IntPtr mustBeZero, int configID,
                                     [In] ref HTTP_SERVICE_CONFIG_URLACL_SET configInfo,
                                     int configInfoLength, IntPtr mustBeZero2);

        /// <summary>
        /// The Cdecl calling convention here differs from the other imports, which use the platform
        /// default.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool IsWow64Process(
            [In] IntPtr hProcess,
            [Out, MarshalAs(UnmanagedType.Bool)] out bool Wow64Process
            );

        /// <summary>
        /// Returns handles for environment and connection.
        /// </summary>
        [DllImport("odbc32.dll")]
        internal static extern short SQLAllocHandle(
            short hType,
            IntPtr inputHandle,
            out IntPtr outputHandle
            );

        /// <summary>
        /// Sets ODBC configuration attributes.
        /// </summary>
        [DllImport("odbc32.dll")]
        internal static extern short SQLSetEnvAttr(
            IntPtr henv,
            int attribute,
            IntPtr valuePtr,
            int strLength
            );

        /// <summary>
        /// Returns SQL Server databases for a given connection.
        /// </summary>
        /// <param name="hconn">The connect handle.</param>
        /// <param name="inString">ODBC connection string.</param>
        /// <param name="inStringLength">Input string length.</param>
        /// <param name="outString">Output string.</param>
        /// <param name="outStringLength">Output string length.</param>
        /// <param name="outLengthNeeded">Receives the total number of bytes (not characters) available to return in the buffer pointed by outString. 
        /// If this is greater than or equal to cbConnStrOutMax, the output connection string was truncated.</param>
        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        internal static extern short SQLBrowseConnect(
            IntPtr hconn,
            StringBuilder inString,
            short inStringLength,
            StringBuilder outString,
            short outStringLength,
            out short outLengthNeeded
            );

        /// <summary>
        /// Frees an environment, connection.
        /// </summary>
        [DllImport("odbc32.dll")]
        internal static extern short SQLFreeHandle(
            short hType,
            IntPtr handle
            );

        #region Public static functions

        /// <summary>
        /// Returns null when the native call fails; the last Win32 error is read but not reported.
        /// </summary>
        public static string GetComputerNameEx(COMPUTER_NAME_FORMAT format)
        {
            // The 1024-character capacity is passed as the buffer size, so longer names make the
            // call fail and return null.
            StringBuilder buf = new StringBuilder(1024);
            uint u = (uint)buf.Capacity;

            // The Win32 error must be read right after the call, before any other interop call can
            // overwrite it.
            int rc = GetComputerNameEx(format, buf, ref u);
            int lastErr = Marshal.GetLastWin32Error();

            if (rc != 0)
            {
                return buf.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null on failure, including when the 1024-character buffer is too small.
        /// </summary>
        public static string DnsHostnameToComputerName(String hostname)
        {
            StringBuilder buf = new StringBuilder(1024);
            int bufSize = buf.Capacity;

            bool codes = DnsHostnameToComputerName(
                hostname,
                buf,
                ref bufSize
                );
            if (codes)
            {
                return buf.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds or removes a URLPrefix reservation for the specified user account.
        /// </summary>
        /// <param name="urlPrefix">URL reservation to add or remove</param>
        /// <param name="accountName">User account context for the reservation</param>
        /// <param name="removeReservation">Flag indicates whether the reservation should be added or removed</param>
        public static void ModifyReservation(string urlPrefix, string accountName, bool removeReservation)
        {
            // Build an SDDL string representing the user account 
            string sddl = CreateSddl(accountName);

            // Both strings are marshalled as LPWStr pointers inside the struct, so Marshal.SizeOf
            // covers two pointers, not the string contents.
            HTTP_SERVICE_CONFIG_URLACL_SET inputConfigInfoSet = new HTTP_SERVICE_CONFIG_URLACL_SET();

            inputConfigInfoSet.Key.UrlPrefix = urlPrefix;
            inputConfigInfoSet.Param.Sddl = sddl;
            // Version 1.0 pairs with the HTTP_INITIALIZE_CONFIG flag for configuration-only use of
            // the HTTP API.
            HTTPAPI_VERSION httpApiVersion = new HTTPAPI_VERSION(1, 0); // Current version is 1.0 - note docs incorrectly state this is a string

            // HttpInitialize must succeed before any configuration call; on failure nothing is
            // initialized, so no terminate is needed.
            int retVal = HttpInitialize(httpApiVersion, HTTP_INITIALIZE_CONFIG, System.IntPtr.Zero);

            if (retVal != 0)
            {
                throw GetException("HttpInitialize", retVal);
            }

            // Any existing reservation is deleted first, even when adding, because setting one
            // that already exists fails.
            try
            {
                // First, try to delete an existing reservation.  If we get error 2 (file not found)
                // then there isn't one - we've been asked to remove the reservation anyway so continue.

                retVal = HttpDeleteServiceConfigurationAcl(System.IntPtr.Zero, HttpServiceConfigUrlAclInfo,
                    ref inputConfigInfoSet, Marshal.SizeOf(typeof(HTTP_SERVICE_CONFIG_URLACL_SET)), System.IntPtr.Zero);

                // Removing a reservation that does not exist throws here, because any nonzero
                // delete result counts as an error.
                if (removeReservation)
                {
                    // If we are here, we've been asked to remove the reservation.  
                    // If the original delete call succeeded we can just return, otherwise throw an exception
                    if (retVal != 0)
                    {
                        throw GetException("HttpDeleteServiceConfigurationAcl", retVal);
                    }

                    return; // We've successfully deleted the reservation
                }

                // If we are here, we've been asked to add the reservation.  
                // Use the input Url prefix and account name and add the reservation
                retVal = HttpSetServiceConfigurationAcl(System.IntPtr.Zero, HttpServiceConfigUrlAclInfo,
                    ref inputConfigInfoSet, Marshal.SizeOf(typeof(HTTP_SERVICE_CONFIG_URLACL_SET)), System.IntPtr.Zero);

                if (retVal != 0)
                {
                    throw GetException("HttpSetServiceConfigurationAcl", retVal);
                }
            }
            finally
            {
                // An exception thrown here replaces any exception already propagating from the try
                // block.
                retVal = HttpTerminate(HTTP_INITIALIZE_CONFIG, System.IntPtr.Zero);
                if (retVal != 0)
                {
                    throw GetException("HttpTerminate", retVal);
                }
            }
        }

        #endregion Public static functions

        #region Helper methods

        /// <summary>
        /// Throws IdentityNotMappedException when the account name cannot be translated to a SID.
        /// </summary>
        public static string CreateSddl(string account)
        {
            NTAccount ntAccount = new NTAccount(account);
            SecurityIdentifier sid = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
            string strSid = sid.ToString();

            // Create the SDDL string.  Here we grant generic access rights (GX) on the 
            // URLNamespace object to the SID of the user account.
            return String.Format("D:(A;;GX;;;{0})", strSid);
        }

        /// <summary>
        /// Converts a Win32 error code into an exception.
        /// </summary>
        /// <param name="fcn">The name of the function generating the error</param>
        /// <param name="errorCode">The error code returned by the function call</param>
        public static Exception GetException(string fcn, int errorCode)
        {
            // Wraps the failure in a plain Exception whose message names the failing function and
            // the system text for the code.
            return new Exception(String.Format("{0} failed: {1}", fcn, GetWin32ErrorMessage(errorCode)));
        }

        /// <summary>
        /// Returns a string associated with a windows error code.
        /// </summary>
        /// <param name="errorCode">The Win32 error code to look up.</param>        
        public static string GetWin32ErrorMessage(int errorCode)
        {
            // The Win32 code is converted to an HRESULT so the framework can supply the system
            // message text.
            Exception e = Marshal.GetExceptionForHR(HRESULT_FROM_WIN32(errorCode));

            return e.Message;
        }

        /// <summary>
        /// Maps a Win32 code to an HRESULT in the Win32 facility; zero and negative values pass
        /// through unchanged. Example: 5 becomes 0x80070005.
        /// </summary>
        public static int HRESULT_FROM_WIN32(int errorCode)
        {
            return errorCode <= 0 ?
                errorCode :
                (int)(((uint)errorCode & 0x0000FFFF) |
                (7U << 16) |                 // FACILITY_WIN32 
                0x80000000);                 // highest bit
        }
        #endregion Helper methods

        #region Unmanaged structures

        /// <summary>
        /// The order matches the native enum, because the values are passed by position.
        /// </summary>
        public enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified,
            ComputerNameMax
        }

        // Used for HttpInitialize API call
        public struct HTTPAPI_VERSION
        {
            private short Major;
            private short Minor;
            public HTTPAPI_VERSION(short maj, short min)
            {
                Major = maj;
                Minor = min;
            }
        }

        // Used in the HTTP_SERVICE_CONFIG_URLACL_SET structure
        public struct HTTP_SERVICE_CONFIG_URLACL_KEY
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string UrlPrefix;
        }

        // Used in the HTTP_SERVICE_CONFIG_URLACL_SET structure
        public struct HTTP_SERVICE_CONFIG_URLACL_PARAM
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Sddl;
        }

        // Used in the HttpSetUrlAcl and HttpDeleteUrlAdl APIs
        public struct HTTP_SERVICE_CONFIG_URLACL_SET
        {
            public HTTP_SERVICE_CONFIG_URLACL_KEY Key;
            public HTTP_SERVICE_CONFIG_URLACL_PARAM Param;
        }

        #endregion Unmanaged structures
    }
}
