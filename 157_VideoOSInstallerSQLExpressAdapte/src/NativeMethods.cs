/*
 * Declares the Win32 and ODBC entry points and constants that the adapter calls through P/Invoke.
 * The advapi32 functions convert between account names, binary SIDs and string SIDs.
 * SqlServerInstaller pairs ConvertStringSidToSidW with two LookupAccountSidW calls, the first of
 * which only learns the buffer sizes. The reverse path uses LookupAccountNameW and then
 * ConvertSidToStringSidW. IsWow64Process backs the 64-bit OS check, and the odbc32 functions and
 * SQL_ constants follow the ODBC handle and connection-browsing API.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace VideoOS.Installer.SQLExpressAdapter
{
    //
    // FUNCTIONS
    // --------------------------------------------------------------------------------------
    //
    internal static class NativeMethods
    {
        /// <summary>
        /// ODBC handle types for SQLAllocHandle and SQLFreeHandle: 1 is an environment handle and 2
        /// is a connection handle.
        /// </summary>
        internal const Int16 SQL_HANDLE_ENV = 1;
        internal const Int16 SQL_HANDLE_DBC = 2;
        /// <summary>
        /// Attribute and value passed to SQLSetEnvAttr to select ODBC 3 behaviour on an environment
        /// handle.
        /// </summary>
        internal const Int32 SQL_ATTR_ODBC_VERSION = 200;
        internal const Int32 SQL_OV_ODBC3 = 3;
        internal const Int16 SQL_SUCCESS = 0;
        /// <summary>
        /// SQLBrowseConnect returns SQL_NEED_DATA while the connection string still lacks
        /// attributes, and SQL_SUCCESS once it can connect.
        /// </summary>
        internal const Int16 SQL_NEED_DATA = 99;
        internal const Int16 DEFAULT_RESULT_SIZE = 1024;
        /// <summary>
        /// Connection string prefix that names the SQL Server ODBC driver.
        /// </summary>
        internal const string SQL_DRIVER_STR = "DRIVER=SQL SERVER";
        internal const int NO_ERROR = 0;
        /// <summary>
        /// Win32 error that the sizing call of the account lookups is expected to set when it is
        /// given zero-length buffers.
        /// </summary>
        internal const int ERROR_INSUFFICIENT_BUFFER = 122;
        internal const int ERROR_INVALID_FLAGS = 1004;
        /// <summary>
        /// Values start at 1 so the members match the Windows SID_NAME_USE values that the lookups
        /// return through their use parameter.
        /// </summary>
        internal enum SID_NAME_USE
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

        [DllImport("odbc32.dll")]
        internal static extern short SQLAllocHandle(
           short hType,
           IntPtr inputHandle,
           out IntPtr outputHandle);

        [DllImport("odbc32.dll")]
        internal static extern short SQLSetEnvAttr(
            IntPtr henv,
            Int32 attribute,
            IntPtr valuePtr,
            Int32 strLength);

        [DllImport("odbc32.dll")]
        internal static extern short SQLFreeHandle(
            short hType,
            IntPtr handle);

        /// <summary>
        /// ANSI marshaling; each buffer length is passed separately, and outLengthNeeded reports
        /// the full length of the output string.
        /// </summary>
        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        internal static extern short SQLBrowseConnect(
            IntPtr hconn,
            StringBuilder inString,
            short inStringLength,
            StringBuilder outString,
            short outStringLength,
            out short outLengthNeeded);

        /// <summary>
        /// name and referencedDomainName are output buffers; cbName and cbReferencedDomainName pass
        /// their capacities in characters and come back with the required or written lengths.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LookupAccountSidW(
            [In, MarshalAs(UnmanagedType.LPTStr)] string systemName,
            IntPtr sid,
            [Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder name,
            ref int cbName, StringBuilder referencedDomainName,
            ref int cbReferencedDomainName, out int use);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool LookupAccountNameW(
            [In, MarshalAs(UnmanagedType.LPTStr)] string systemName,
            [In, MarshalAs(UnmanagedType.LPTStr)] string accountName,
            IntPtr sid,
            ref int cbSid,
            StringBuilder referencedDomainName,
            ref int cbReferencedDomainName,
            out int use);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool ConvertSidToStringSidW(
           IntPtr sid,
           [In, Out, MarshalAs(UnmanagedType.LPTStr)] ref string pStringSid);

        /// <summary>
        /// On success, sid points to a SID that the system allocates.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool ConvertStringSidToSidW(
            [In, MarshalAs(UnmanagedType.LPTStr)] string pStringSid,
            ref IntPtr sid);

        /// <summary>
        /// Declared StdCall to match the calling convention of kernel32 exports, so the callee
        /// pops the arguments on x86.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool IsWow64Process
            (IntPtr hProcess, out bool Wow64Process);
    }
}
