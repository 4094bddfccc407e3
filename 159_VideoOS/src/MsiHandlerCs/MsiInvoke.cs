/*
 * Declares the msi.dll entry points the installer calls: installing, reconfiguring and removing
 * products, routing installer UI messages to managed callbacks, logging, and querying package
 * databases through views and records. The enums and constants carry the numeric values these
 * functions take and return, so callers cast between them and raw int or uint results. Database
 * reads follow a fixed order: open the database, open a view on a SQL query, execute it with a
 * parameter record, fetch result records, read fields, and release the handles with
 * MsiCloseHandle.
 */
#region

using System.Runtime.InteropServices;
using System.Text;

#endregion

namespace MsiHandlerCs
{
    internal class MsiInvoke
    {
        /// <summary>
        /// Signature msi.dll calls for each message that passes the external UI filter; msgType
        /// holds the INSTALLMESSAGE value and the text arrives already formatted. Returning 0
        /// leaves the message to the installer, while an INSTALLMESSAGERESULT such as IDCANCEL
        /// answers it.
        /// </summary>
        public delegate int ExternalUICallback(System.IntPtr pContext, uint msgType, StringBuilder message);
        /// <summary>
        /// Record-based variant: the message arrives as a record handle, which has to be turned
        /// into text, for example with MsiFormatRecord.
        /// </summary>
        public delegate int ExternalUIRecordCallback(System.IntPtr pContext, uint msgType, System.IntPtr record);

        /// <summary>
        /// Values for the installLevel argument of MsiConfigureProductEx.
        /// </summary>
        internal enum INSTALLLEVEL
        {
            INSTALLLEVEL_DEFAULT = 0,
            INSTALLLEVEL_MINIMUM = 1,
            INSTALLLEVEL_MAXIMUM = 0xFFFF
        }

        /// <summary>
        /// Bit flags for the last argument of MsiEnableLog; APPEND adds to an existing log file
        /// instead of replacing it.
        /// </summary>
        internal enum INSTALLLOGATTRIBUTES
        {
            INSTALLLOGATTRIBUTES_APPEND = 1,
            INSTALLLOGATTRIBUTES_FLUSHEACHLINE = 2
        }

        /// <summary>
        /// Bit flags used both as the message filter for the external UI handlers and as the log
        /// mode for MsiEnableLog. A message's bit is 1 shifted by the top byte of its
        /// INSTALLMESSAGE value, e.g. ACTIONSTART 0x08000000 has top byte 8, giving 1 &lt;&lt; 8.
        /// </summary>
        internal enum INSTALLLOGMODE
        {
            INSTALLLOGMODE_FATALEXIT = (1 << 0),
            INSTALLLOGMODE_ERROR = (1 << 1),
            INSTALLLOGMODE_WARNING = (1 << 2),
            INSTALLLOGMODE_USER = (1 << 3),
            INSTALLLOGMODE_INFO = (1 << 4),
            INSTALLLOGMODE_RESOLVESOURCE = (1 << 6),
            INSTALLLOGMODE_OUTOFDISKSPACE = (1 << 7),
            INSTALLLOGMODE_ACTIONSTART = (1 << 8),
            INSTALLLOGMODE_ACTIONDATA = (1 << 9),
            INSTALLLOGMODE_COMMONDATA = (1 << 11),
            INSTALLLOGMODE_PROPERTYDUMP = (1 << 10),
            INSTALLLOGMODE_VERBOSE = (1 << 12),
            INSTALLLOGMODE_EXTRADEBUG = (1 << 13),
            INSTALLLOGMODE_LOGONLYONERROR = (1 << 14),
            /// <summary>
            /// PROGRESS, INITIALIZE, TERMINATE and SHOWDIALOG reuse the bits of PROPERTYDUMP,
            /// VERBOSE, EXTRADEBUG and LOGONLYONERROR, so the meaning of a bit depends on whether
            /// it goes to a UI filter or to MsiEnableLog.
            /// </summary>
            INSTALLLOGMODE_PROGRESS = (1 << 10),
            INSTALLLOGMODE_INITIALIZE = (1 << 12),
            INSTALLLOGMODE_TERMINATE = (1 << 13),
            INSTALLLOGMODE_SHOWDIALOG = (1 << 14),
            INSTALLLOGMODE_FILESINUSE = (1 << 5),
        }

        /// <summary>
        /// Message type as delivered in msgType; the type sits in the top byte, so 0x0A000000 is
        /// type 10 and matches the filter bit 1 &lt;&lt; 10.
        /// </summary>
        internal enum INSTALLMESSAGE
        {
            INSTALLMESSAGE_FATALEXIT = unchecked((int) 0x00000000),
            INSTALLMESSAGE_ERROR = unchecked((int) 0x01000000),
            INSTALLMESSAGE_WARNING = unchecked((int) 0x02000000),
            INSTALLMESSAGE_USER = unchecked((int) 0x03000000),
            INSTALLMESSAGE_INFO = unchecked((int) 0x04000000),
            INSTALLMESSAGE_FILESINUSE = unchecked((int) 0x05000000),
            INSTALLMESSAGE_RESOLVESOURCE = unchecked((int) 0x06000000),
            INSTALLMESSAGE_OUTOFDISKSPACE = unchecked((int) 0x07000000),
            INSTALLMESSAGE_ACTIONSTART = unchecked((int) 0x08000000),
            INSTALLMESSAGE_ACTIONDATA = unchecked((int) 0x09000000),
            INSTALLMESSAGE_PROGRESS = unchecked((int) 0x0A000000),
            INSTALLMESSAGE_COMMONDATA = unchecked((int) 0x0B000000),
            INSTALLMESSAGE_INITIALIZE = unchecked((int) 0x0C000000),
            INSTALLMESSAGE_TERMINATE = unchecked((int) 0x0D000000),
            INSTALLMESSAGE_SHOWDIALOG = unchecked((int) 0x0E000000)
        }

        /// <summary>
        /// Answers a UI handler can return for a message, matching the standard dialog button IDs;
        /// IDCANCEL = 2 is what cancels an install from the progress handler.
        /// </summary>
        internal enum INSTALLMESSAGERESULT
        {
            IDOK = 1,
            IDCANCEL = 2,
            IDABORT = 3,
            IDRETRY = 4,
            IDIGNORE = 5,
            IDYES = 6,
            IDNO = 7,
            IDCLOSE = 8,
            IDHELP = 9,
            IDTRYAGAIN = 10,
            IDCONTINUE = 11,
            DTIMEOUT = 32000
        }

        /// <summary>
        /// Product or feature states; negative values report an error or an unknown product rather
        /// than a state.
        /// </summary>
        internal enum INSTALLSTATE
        {
            INSTALLSTATE_NOTUSED = -7,
            INSTALLSTATE_BADCONFIG = -6,
            INSTALLSTATE_INCOMPLETE = -5,
            INSTALLSTATE_SOURCEABSENT = -4,
            INSTALLSTATE_MOREDATA = -3,
            INSTALLSTATE_INVALIDARG = -2,
            INSTALLSTATE_UNKNOWN = -1,
            INSTALLSTATE_BROKEN = 0,
            INSTALLSTATE_ADVERTISED = 1,
            /// <summary>
            /// REMOVED has the same value 1 as ADVERTISED, so the two cannot be told apart once
            /// cast from an int.
            /// </summary>
            INSTALLSTATE_REMOVED = 1,
            INSTALLSTATE_ABSENT = 2,
            INSTALLSTATE_LOCAL = 3,
            INSTALLSTATE_SOURCE = 4,
            INSTALLSTATE_DEFAULT = 5
        }

        /// <summary>
        /// Values 0 to 5 choose a UI level, and the higher values are flags ORed onto a level, e.g.
        /// BASIC | PROGRESSONLY = 3 | 0x40 = 0x43.
        /// </summary>
        internal enum INSTALLUILEVEL
        {
            INSTALLUILEVEL_NOCHANGE = 0,
            INSTALLUILEVEL_DEFAULT = 1,
            INSTALLUILEVEL_NONE = 2,
            INSTALLUILEVEL_BASIC = 3,
            INSTALLUILEVEL_REDUCED = 4,
            INSTALLUILEVEL_FULL = 5,
            INSTALLUILEVEL_ENDDIALOG = unchecked((int) 0x0080),
            INSTALLUILEVEL_PROGRESSONLY = (1 << 6),
            INSTALLUILEVEL_HIDECANCEL = (1 << 5),
            INSTALLUILEVEL_SOURCERESONLY = (1 << 8)
        }

        /// <summary>
        /// Installs from a package path; commandLine carries PROPERTY=value pairs, and the result
        /// is a Windows Installer error code, 0 on success.
        /// </summary>
        [DllImport("msi.dll", EntryPoint = "MsiInstallProduct",
            CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint MsiInstallProduct(string packagePath, string commandLine);

        /// <summary>
        /// Changes the install state of a product named by its product code; INSTALLSTATE_ABSENT
        /// removes it.
        /// </summary>
        [DllImport("msi.dll", EntryPoint = "MsiConfigureProductEx",
            CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint MsiConfigureProductEx(string productCode, INSTALLLEVEL installLevel, INSTALLSTATE installState, string commandLine);

        /// <summary>
        /// Sets the installer's own UI level for later calls in this process and returns the
        /// previous level; phWnd names the owner window and receives the previous one.
        /// </summary>
        [DllImport("msi.dll", SetLastError = true, EntryPoint = "MsiSetInternalUI")]
        public static extern int MsiSetInternalUI(INSTALLUILEVEL dwUILevel, ref System.IntPtr phWnd);

        /// <summary>
        /// Registers a managed handler for the message types in msgFilter. Native code keeps only a
        /// function pointer, so the caller must hold a reference to the delegate for as long as the
        /// installer may call it.
        /// </summary>
        [DllImport("msi.dll", SetLastError = true, EntryPoint = "MsiSetExternalUI")]
        public static extern int MsiSetExternalUI(ExternalUICallback callback, INSTALLLOGMODE msgFilter, System.IntPtr pContext);

        /// <summary>
        /// Starts logging for later installer calls in this process to szLogFile, recording the
        /// message kinds in dwLogMode; 0 means success.
        /// </summary>
        [DllImport("msi.dll", SetLastError = true,
            CharSet = CharSet.Auto, EntryPoint = "MsiEnableLog")]
        public static extern uint MsiEnableLog(INSTALLLOGMODE dwLogMode, string szLogFile, INSTALLLOGATTRIBUTES dwLogAttributes);

        /// <summary>
        /// Formats a record's template into text; pcchResultBuf is the buffer size in characters on
        /// entry and the text length on return, and a buffer that is too small yields
        /// ERROR_MORE_DATA.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiFormatRecord")]
        public static extern uint MsiFormatRecord(System.IntPtr hInstall, System.IntPtr hRecord,
            StringBuilder szResultBuf, ref int pcchResultBuf);

        /// <summary>
        /// pvContext comes back as the first argument of each callback; IntPtr.Zero for
        /// ppuiPrevHandler means the previous handler is not returned.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiSetExternalUIRecord")]
        public static extern uint MsiSetExternalUIRecord(ExternalUIRecordCallback puiHandler,
            INSTALLLOGMODE dwMessageFilter, System.IntPtr pvContext,
            System.IntPtr ppuiPrevHandler);

        [DllImport("msi.dll", EntryPoint = "MsiOpenPackage",
            CharSet = CharSet.Unicode)]
        public static extern uint MsiOpenPackage(string szPackagePath, System.IntPtr hProduct);

        /// <summary>
        /// Reads a property of an installed product; len is in and out as in MsiFormatRecord.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiGetProductInfo")]
        internal static extern int MsiGetProductInfo(string product, string property, [Out] StringBuilder valueBuf, ref int len);

        /// <summary>
        /// Returns an INSTALLSTATE value for the product code, e.g. 5 (DEFAULT) when the product is
        /// installed for the current user.
        /// </summary>
        [DllImport("msi.dll", SetLastError = true, EntryPoint = "MsiQueryProductState")]
        public static extern int MsiQueryProductState(string szProductCode);

        /// <summary>
        /// Opens a package file as a database; phPersist takes one of the MSIDBOPEN constants below
        /// and phDatabase receives the handle to close later.
        /// </summary>
        [DllImport("msi.dll", SetLastError = true, EntryPoint = "MsiOpenDatabase")]
        public static extern uint MsiOpenDatabase(string szDatabasePath, int phPersist,
            out System.IntPtr phDatabase);

        /// <summary>
        /// Prepares a SQL query; each ? in it is filled, in order, from the parameter record later
        /// given to MsiViewExecute.
        /// </summary>
        [DllImport("msi", EntryPoint = "MsiDatabaseOpenView")]
        public static extern int MsiDatabaseOpenView(System.IntPtr handle, string query,
            ref System.IntPtr viewhandle);

        /// <summary>
        /// Creates a record with cParams fields, numbered from 1.
        /// </summary>
        [DllImport("msi.dll", ExactSpelling = true, EntryPoint = "MsiCreateRecord")]
        public static extern System.IntPtr MsiCreateRecord(uint cParams);

        [DllImport("msi.dll", EntryPoint = "MsiRecordSetString",
            CharSet = CharSet.Unicode)]
        public static extern int MsiRecordSetString(System.IntPtr hRecord, int iField, string szValue);

        [DllImport("msi.dll", EntryPoint = "MsiViewExecute", CharSet = CharSet.Unicode)]
        public static extern int MsiViewExecute(System.IntPtr hView, System.IntPtr hRecord);

        /// <summary>
        /// Releases the result set of an executed view so the view can be executed again.
        /// </summary>
        [DllImport("msi.dll", ExactSpelling = true, EntryPoint = "MsiViewClose")]
        public static extern uint MsiViewClose(System.IntPtr hView);

        /// <summary>
        /// Copies a string field into value; bufferSize is the capacity in characters on entry,
        /// with room for the terminator, and the string length on return.
        /// </summary>
        [DllImport("msi.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "MsiRecordGetStringW")]
        public static extern uint MsiRecordGetString(System.IntPtr record, uint field,
            StringBuilder value, ref int bufferSize);

        [DllImport("msi.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "MsiCloseHandle")]
        public static extern uint MsiCloseHandle(System.IntPtr handle);

        //UINT MsiViewFetch(MSIHANDLE hView,MSIHANDLE *phRecord)
        //This function retrieves a record from the view’s result set, where hView is the view handle. 
        //The fetched record is stored in phRecord and must be separately released using MsiCloseHandle. 
        //MsiViewFetch will return ERROR_NO_MORE_ITEMS when the end of the result set is reached.
        [DllImport("msi.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "MsiViewFetch")]
        public static extern uint MsiViewFetch(System.IntPtr view, out System.IntPtr record);

        /// <summary>
        /// Writes the product code of the related product at lProductIndex for an upgrade code;
        /// lpProductBuf needs room for a 38-character GUID plus terminator, and an index past the
        /// last product returns ERROR_NO_MORE_ITEMS.
        /// </summary>
        [DllImport("msi.dll", EntryPoint = "MsiEnumRelatedProducts")]
        public static extern uint MsiEnumRelatedProducts(
            StringBuilder lpUpgradeCode,
            uint dwReserved,
            uint lProductIndex,
            StringBuilder lpProductBuf
        );

        /// <summary>
        /// Win32 and Windows Installer return codes; the uint results above are cast to this enum
        /// to compare them by name.
        /// </summary>
        public enum WINDOWS_MESSAGE_CODES
        {
            ERROR_SUCCESS = 0,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_NO_MORE_ITEMS = 259,
            ERROR_INSTALL_USEREXIT = 1602,
            ERROR_INSTALL_FAILURE = 1603,
            ERROR_BAD_CONFIGURATION = 1610,
            ERROR_INSTALL_IN_PROGRESS = 1618,
            ERROR_INSTALL_SOURCE_ABSENT = 1612,
            ERROR_UNKNOWN_PRODUCT = 1605,
            ERROR_FUNCTION_FAILED = 1627,
            ERROR_INVALID_HANDLE_STATE = 1609,
            ERROR_MORE_DATA = 234,
            ERROR_UNKNOWN_PROPERTY = 1608,
            ERROR_CREATE_FAILED = 1631,
            ERROR_OPEN_FAILED = 110,
            ERROR_BAD_QUERY_SYNTAX = 1615,
        }

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public static extern uint GetLastError();

        /// <summary>
        /// Persist modes for the phPersist argument of MsiOpenDatabase; READONLY opens the package
        /// without allowing changes.
        /// </summary>
        public const int MSIDBOPEN_READONLY = 0;
        public const int MSIDBOPEN_TRANSACT = 1;
        public const int MSIDBOPEN_DIRECT = 2;
        public const int MSIDBOPEN_CREATE = 3;
        public const int MSIDBOPEN_CREATEDIRECT = 4;
    }
}
