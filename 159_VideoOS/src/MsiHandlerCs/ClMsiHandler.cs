using System;
using System.ComponentModel;
using System.Text;
using VideoOS.Installer.Logging;

namespace MsiHandlerCs
{
    public delegate void UpdateAction(string txt);
    public delegate void UpdateProgress(string txt);
    public delegate void UpdateActionStart(string txt);
    public delegate void UpdateActionData(string txt);
    /// <summary>
    /// Static wrapper around the Windows Installer API. All state is static, so callbacks, the
    /// cancel flag and the last error message are shared by every caller in the process.
    /// </summary>
    public class ClMsiHandler
    {
        /// <summary>
        /// Read by MessageHandler only on progress messages, so a cancel takes effect at the next
        /// progress message.
        /// </summary>
        private static bool _canceled = false;

        /// <summary>
        /// The delegates are kept in static fields so the garbage collector does not collect them
        /// while Windows Installer still holds the native callback pointers.
        /// </summary>
        private static MsiInvoke.ExternalUICallback _external;
        private static MsiInvoke.ExternalUIRecordCallback _externalRecord;
        /// <summary>
        /// Set only by UiRecordHandler. It keeps the last formatted record and is never reset.
        /// </summary>
        private static string _errorMessage = null;

        /// <summary>
        /// Gets the last custom error message if any.
        /// </summary>
        /// <value>
        /// The custom error message.
        /// </value>
        public static string CustomErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [canceled by user]. Default is false.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [canceled by user]; otherwise, <c>false</c>.
        /// </value>
        public static bool CanceledByUser
        {
            get { return _canceled; }
            set { _canceled = value; }
        }
        /// <summary>
        /// Enables the msi log.
        /// </summary>
        /// <param name="logfile">The name and path of the log file.</param>
        /// <param name="EnableExtendedMSILogging">Setting to enable dynamic MSI logging, which can be very large, and contain sensitive information. When false, MSI Logging contains only errors and is always enabled.</param>
        /// <returns></returns>
        public static bool EnableLog(string logfile, bool EnableExtendedMSILogging)
        {
            if (EnableExtendedMSILogging)
            {
                int n = 0;
                string filename = logfile;
                // Picks a file name that does not exist yet. If "setup.log" exists it tries
                // "setup0.log", then "setup1.log", and so on. The ".log" extension is added only
                // when checking and when enabling.
                while (System.IO.File.Exists(filename + ".log"))
                {
                    filename = logfile + n.ToString();
                    n++;
                }
                if (filename != logfile)
                    logfile = filename;
                // Verbose plus extra-debug logging, appended to the chosen file. True only when
                // MsiEnableLog returns 0.
                return 0 == MsiInvoke.MsiEnableLog((MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_VERBOSE | MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_EXTRADEBUG), logfile + ".log", MsiInvoke.INSTALLLOGATTRIBUTES.INSTALLLOGATTRIBUTES_APPEND);
            }
            else
            {
                // Error-only logging always uses the given name and appends to it, even if the
                // file already exists.
                return 0 == MsiInvoke.MsiEnableLog(MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_LOGONLYONERROR, logfile + ".log", MsiInvoke.INSTALLLOGATTRIBUTES.INSTALLLOGATTRIBUTES_APPEND);
            }
        }
        /// <summary>
        /// Installs the specified filename with the parameter string.
        /// </summary>
        /// <param name="filename">The name of the msi file.</param>
        /// <param name="par">The par list which must include INSTALLDIR=ABC plus any other install configuration.</param>
        /// <returns>0 for success, non-zero otherwise</returns>
        public static uint Install(string filename, string par)
        {
            // The result is the Windows Installer return code, passed through unchanged.
            return MsiInvoke.MsiInstallProduct(filename, par);
        }
        
        /// <summary>
        /// Intended as a way to deal to Upgrade items in MSI.
        /// Takes an optional commandline argument and adds REMOVE=ALL to remove the existing product.
        /// </summary>
        /// <returns></returns>
        public static uint RemoveWithParams(string fileName, string commandLine)
        {
            // A null command line becomes just "REMOVE=ALL". Otherwise it is appended after a
            // space, so an empty string gives " REMOVE=ALL".
            if (commandLine == null)
            {
                commandLine = "REMOVE=ALL";
            }
            else
            {
                commandLine += " REMOVE=ALL";
            }
            return MsiInvoke.MsiInstallProduct(fileName, commandLine);
        }

        /// <summary>
        /// Removes the product with the specified productCode. This should be of the form {GUID}.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="commandLine">Command Line Params.</param>
        /// <returns></returns>
        public static uint Remove(string productCode, string commandLine)
        {
            // Setting the state to absent removes the product. The install level has no effect on
            // a removal.
            return MsiInvoke.MsiConfigureProductEx(productCode, MsiInvoke.INSTALLLEVEL.INSTALLLEVEL_MINIMUM, MsiInvoke.INSTALLSTATE.INSTALLSTATE_ABSENT, commandLine);
        }

        /// <summary>
        /// These are called from MessageHandler without null checks, so SetUI must have set all
        /// three before any install or removal runs.
        /// </summary>
        public static UpdateProgress _callbackPro = null;
        public static UpdateActionData _callbackActionData = null;
        public static UpdateActionStart _callbackActionStart = null;

        /// <summary>
        /// Sets message handler call backs and sets so all informatio goes to external handler.
        /// </summary>
        /// <param name="updateProgress">Progress callback.</param>
        /// <param name="updateActionStart">Action start callback.</param>
        /// <param name="updateActionData">Action data callback.</param>
        public static void SetUI(UpdateProgress updateProgress,
                                               UpdateActionStart updateActionStart,
                                               UpdateActionData updateActionData)
        {
            // The callbacks are assigned before the external handler is registered, so messages
            // never arrive while these fields still hold old values.
            _callbackPro = updateProgress;          //assign the callback for progress
            _callbackActionData = updateActionData; //assign the callback for action data
            _callbackActionStart = updateActionStart;//assign the callback for action start

            // The handler delegate is created only once and reused on later calls, so the
            // registered pointer stays backed by a live delegate.
            if (_external == null)
            {
                _external = new MsiInvoke.ExternalUICallback(MessageHandler);
            }

            IntPtr _nullptr = new IntPtr(0);

            //Run in none mode and pick up the messages externally
            //INSTALLUILEVEL_FULL = All dialog boxes;
            //INSTALLUILEVEL_NONE = Install no UI; 
            MsiInvoke.MsiSetInternalUI(MsiInvoke.INSTALLUILEVEL.INSTALLUILEVEL_NONE, ref _nullptr);
            MsiInvoke.MsiSetExternalUI(_external,
                MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_FATALEXIT |
                MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ERROR |
                MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ACTIONSTART | MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ACTIONDATA |
                MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_PROGRESS,
                                 IntPtr.Zero);

            IntPtr productHandle = IntPtr.Zero;


            // The record-based error handler is registered only when this call does not return
            // success.
            int err = (int)MsiInvoke.MsiOpenPackage("", productHandle);
            if (err != (int)MsiInvoke.WINDOWS_MESSAGE_CODES.ERROR_SUCCESS)
            {
                MsiInvoke.INSTALLLOGMODE modeSet = (MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_FATALEXIT |
                MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ERROR |
                MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_WARNING);
                // Kept in a static field for the same garbage collection reason as _external.
                _externalRecord = new MsiInvoke.ExternalUIRecordCallback(UiRecordHandler);
                err = (int)MsiInvoke.MsiSetExternalUIRecord(_externalRecord,
                                         modeSet,
                                         productHandle, IntPtr.Zero);

            }

        }

        /// <summary>
        /// Records the handler.
        /// </summary>
        /// <param name="pContext">The context.</param>
        /// <param name="uiMessageType">Type of the UI message.</param>
        /// <param name="hRecord">The h record.</param>
        /// <returns></returns>
        public static int UiRecordHandler(IntPtr pContext, uint uiMessageType, IntPtr hRecord)
        {
            // The buffer holds 1024 characters. The length is passed by reference so the API can
            // report the size it actually needs.
            StringBuilder stringBuiler = new StringBuilder(1024);
            int stringBuilerLength = 1024;

            MsiInvoke.MsiFormatRecord(pContext, hRecord, stringBuiler, ref stringBuilerLength);
            _errorMessage = stringBuiler.ToString();
            LogManager.Write(_errorMessage);
            // Returning 0 tells Windows Installer that the handler took no action on the message.
            return 0;
        }

        /// <summary>
        /// Finds the product and upgrade code.
        /// </summary>
        /// <param name="pFileName">Name of the msi p file.</param>
        /// <param name="pProductId">The p product id.</param>
        /// <param name="dwIdLen">Length of the dw id.</param>
        /// <param name="pUpgradeCode">The p upgrade code.</param>
        /// <param name="dwUpgradeLen">Length of the dw upgrade.</param>
        /// <returns></returns>
        public static bool FindProductAndUpgradeCode(string pFileName, StringBuilder pProductId, int dwIdLen, StringBuilder pUpgradeCode, int dwUpgradeLen)
        {
            // er always holds the code of the last step that ran, so the result is true only if
            // every step in the chain succeeded.
            MsiInvoke.WINDOWS_MESSAGE_CODES er = 0;
            IntPtr dBhandle;
            IntPtr qHandle = IntPtr.Zero;
            IntPtr rHandle = IntPtr.Zero;
            //open the Msi file
            UInt32 ret = MsiInvoke.MsiOpenDatabase(pFileName, 0, out dBhandle);
            er = (MsiInvoke.WINDOWS_MESSAGE_CODES)ret;

            if (ret == 0)
            {
                //create the select query
                int n = MsiInvoke.MsiDatabaseOpenView(dBhandle, "SELECT `Value` FROM `Property` WHERE `Property`=?", ref qHandle);
                er = (MsiInvoke.WINDOWS_MESSAGE_CODES)n;
                if (n == 0)
                {
                    // A one-field record supplies the value for the "?" parameter in the query.
                    rHandle = MsiInvoke.MsiCreateRecord(1);		//create a new record with field count 1 to pass the property column name as part of query execution
                                                                   //Pass the Selection Criteria(ProductCode or UpgradeCode) in the record handle created
                    int h = MsiInvoke.MsiRecordSetString(rHandle, 1, "ProductCode");
                    er = (MsiInvoke.WINDOWS_MESSAGE_CODES)h;

                    if (h == 0)
                    {
                        //We are finally ready to setup the select query to read the ProductCode, so execute the query
                        int ui = MsiInvoke.MsiViewExecute(qHandle, rHandle);
                        er = (MsiInvoke.WINDOWS_MESSAGE_CODES)ui;

                        if (ui == 0)
                        {
                            //We are finally ready to read the ProductCode, fetch the result record
                            uint i = MsiInvoke.MsiViewFetch(qHandle, out rHandle);
                            er = (MsiInvoke.WINDOWS_MESSAGE_CODES)i;

                            if (i == 0)
                            {
                                //Read the ProductCode
                                uint ri = MsiInvoke.MsiRecordGetString(rHandle, 1, pProductId, ref dwIdLen);
                                er = (MsiInvoke.WINDOWS_MESSAGE_CODES)ri;

                                if (ri == 0)
                                {
                                    //Read the Upgrade Code only if ProductCode is Read Successfully
                                    int hi = MsiInvoke.MsiRecordSetString(rHandle, 1, "UpgradeCode");
                                    er = (MsiInvoke.WINDOWS_MESSAGE_CODES)hi;

                                    if (hi == 0)
                                    {
                                        //We are finally ready to setup the select query to read the Upgrade Code, so execute the query
                                        MsiInvoke.MsiViewClose(qHandle);
                                        int c = MsiInvoke.MsiViewExecute(qHandle, rHandle);
                                        er = (MsiInvoke.WINDOWS_MESSAGE_CODES)c;

                                        if (c == 0)
                                        {
                                            //We are finally ready to read the UpgradeCode, fetch the result record
                                            uint iu = MsiInvoke.MsiViewFetch(qHandle, out rHandle);
                                            er = (MsiInvoke.WINDOWS_MESSAGE_CODES)iu;

                                            if (iu == 0)
                                            {
                                                //Read the UpgradeCode
                                                er = (MsiInvoke.WINDOWS_MESSAGE_CODES)MsiInvoke.MsiRecordGetString(rHandle, 1, pUpgradeCode, ref dwUpgradeLen);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //We can close all handles here
            MsiInvoke.MsiCloseHandle(rHandle);
            MsiInvoke.MsiCloseHandle(qHandle);
            MsiInvoke.MsiCloseHandle(dBhandle);
            return er == MsiInvoke.WINDOWS_MESSAGE_CODES.ERROR_SUCCESS;
        }

        /// <summary>
        /// recommended method for getting and inspecting msis is using tools included in windows installer xml
        /// in order to avoid the license restrictions (and the small memory leak in the function).
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetProductName(string fileName)
        {
            return GetPropertyFromMsi(fileName, "ProductName");
        }

        /// <summary>
        /// recommended method for getting and inspecting msis is using tools included in windows installer xml
        /// in order to avoid the license restrictions (and the small memory leak in the function).
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetProductVersion(string fileName)
        {
            return GetPropertyFromMsi(fileName, "ProductVersion");
        }

        /// <summary>
        /// recommended method for getting and inspecting msis is using tools included in windows installer xml
        /// in order to avoid the license restrictions (and the small memory leak in the function).
        /// </summary>
        private static string GetPropertyFromMsi(string fileName, string property)
        {
            // The property value is read into a 512-character buffer. The method returns null if
            // any step in the chain fails.
            int len = 512;
            StringBuilder sb = new StringBuilder(len);
            IntPtr dBhandle;
            IntPtr qHandle = IntPtr.Zero;
            IntPtr rHandle = IntPtr.Zero;
            //open the Msi file
            if (MsiInvoke.MsiOpenDatabase(fileName, 0, out dBhandle) == 0)
            {
                //create the select query
                if (MsiInvoke.MsiDatabaseOpenView(dBhandle, "SELECT `Value` FROM `Property` WHERE `Property`=?", ref qHandle) == 0)
                {		
                    rHandle = MsiInvoke.MsiCreateRecord(1);                                                          
                    if (MsiInvoke.MsiRecordSetString(rHandle, 1, property) == 0)                    
                        if (MsiInvoke.MsiViewExecute(qHandle, rHandle) == 0)                    
                            if (MsiInvoke.MsiViewFetch(qHandle, out rHandle) == 0)                    
                                if (MsiInvoke.MsiRecordGetString(rHandle, 1, sb, ref len) == 0)
                                    return sb.ToString();
                }
            }
            //close handles in reverse order
            MsiInvoke.MsiCloseHandle(rHandle);
            MsiInvoke.MsiCloseHandle(qHandle);
            MsiInvoke.MsiCloseHandle(dBhandle);
			return null;
        }

        /// <summary>
        /// Gets the last Win32 error as an exception.
        /// </summary>
        /// <returns></returns>
        public static Exception GetLastError()
        {
            // Wraps the thread's last Win32 error code so the caller gets its system message text.
            return new Win32Exception((int)MsiInvoke.GetLastError());
        }

        /// <summary>
        /// Enumerates the related products.
        /// </summary>
        /// <param name="UpgradeCode">The upgrade code.</param>
        /// <param name="index">index.</param>
        /// <returns></returns>
        public static StringBuilder EnumRelatedProducts(StringBuilder UpgradeCode, uint index)
        {
            // Receives one product code per call.
            StringBuilder material_sb = new StringBuilder(512);

            // index is zero-based. Callers step it up from 0 until null comes back, which happens
            // when there are no more products or any other non-zero code is returned.
            UInt32 ret = MsiInvoke.MsiEnumRelatedProducts(UpgradeCode, 0, index, material_sb);
            if (ret != 0)
                return null;
            return material_sb;
        }

        #region UI Handling
        internal static int MessageHandler(IntPtr pContext, uint msgType, StringBuilder message)
        {
            switch (msgType)
            {
                // Progress is reported first. The cancel flag is checked afterwards, so the final
                // progress text still reaches the caller.
                case (uint)MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS:
                    _callbackPro(message.ToString());
                    if (_canceled)
					{
						// Returning 2 (IDCANCEL) makes Windows Installer stop the installation.
						return 2; // IDCANCEL means cancel installation. INSTALLUILEVEL_NONE,  only the OK and CANCEL buttons work on message box created by this method.  
					}
                    break;
                case (uint)MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_ACTIONSTART:
                    _callbackActionStart(message.ToString());
                    break;
                case (uint)MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_ACTIONDATA:
                    _callbackActionData(message.ToString());
                    break;
                // Fatal and error messages are logged only. They are not forwarded to the caller's
                // callbacks.
                case (uint)MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_FATALEXIT:
                case (uint)MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_ERROR:
                    LogManager.Write(message.ToString());
                    break;
                default:
                    break;
            }
            // 0 is returned for every message that is not cancelled, leaving any further handling
            // to Windows Installer.
            return 0;
        }
        #endregion        


        public static int MsiQueryProductState(string product)
        {
            // The result is the raw INSTALLSTATE value, returned as an int.
            return MsiInvoke.MsiQueryProductState(product);
        }

        public static string GetProductInfo(string prodCode, string property)
        {            
            // The value is read into a 1024-character buffer. The method returns null on any
            // non-zero result, including a value longer than the buffer.
            int len = 1024;
            StringBuilder sb = new StringBuilder(len);
            if (MsiInvoke.MsiGetProductInfo(prodCode, property, sb, ref len) == 0)
                return sb.ToString();
            return null;
        }
    }
}
