/*
 * Wraps the msi.dll calls behind IClMsiHandler: installing and removing packages, enabling the
 * installer log, routing installer messages to progress callbacks, and reading properties from
 * package files or installed products. SetUI stores the caller's delegates in static fields and
 * registers MessageHandler, so it has to run before Install or Remove for their messages to reach
 * those delegates. MessageHandler reads CanceledByUser on each progress message and answers
 * IDCANCEL once it is set, while UiRecordHandler keeps the latest formatted record text in
 * CustomErrorMessage.
 */
#region

using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using Microsoft.Extensions.Logging;
using MsiHandlerCs;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;

#endregion

namespace VideoOS.Installer.MSI
{
    public class ClMsiHandler : IClMsiHandler
    {
        /// <summary>
        /// Static so the delegates handed to msi.dll stay reachable while the installer may still
        /// call them.
        /// </summary>
        private static MsiInvoke.ExternalUICallback _external;
        private static MsiInvoke.ExternalUIRecordCallback _externalRecord;
        /// <summary>
        /// Targets MessageHandler forwards to; replaced on each SetUI call and shared by all
        /// instances.
        /// </summary>
        public static ClMsiHandlerDelegates.UpdateProgress _callbackPro;
        public static ClMsiHandlerDelegates.UpdateActionData _callbackActionData;
        public static ClMsiHandlerDelegates.UpdateActionStart _callbackActionStart;

        /// <summary>
        /// Set through CanceledByUser and read by MessageHandler on each progress message.
        /// </summary>
        private bool _canceled;
        /// <summary>
        /// Last text formatted by UiRecordHandler; null until that handler has run.
        /// </summary>
        private string _errorMessage;

        private static readonly ClMsiHandler _instance = new ClMsiHandler();

        public static ClMsiHandler Instance
        {
            get { return _instance; }
        }

        public bool CanceledByUser
        {
            get { return _canceled; }
            set { _canceled = value; }
        }

        public string CustomErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Returns true when MsiEnableLog reports 0; ".log" is added to logfile in both branches,
        /// so callers pass the name without an extension.
        /// </summary>
        public bool EnableLog(string logfile, bool enableExtendedMsiLogging)
        {
            if (enableExtendedMsiLogging)
            {
                int i = 0;
                var fileExists = logfile;
                // Picks the first free name: if setup.log and setup0.log exist, the loop tries
                // setup0, then setup1, and logging goes to setup1.log.
                while (File.Exists(fileExists + ".log"))
                {
                    fileExists = logfile + (i);
                    i++;
                }
                if (fileExists != logfile)
                {
                    logfile = fileExists;
                }
                return MsiInvoke.MsiEnableLog(MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_VERBOSE
                                              | MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_EXTRADEBUG,
                    logfile + ".log", MsiInvoke.INSTALLLOGATTRIBUTES.INSTALLLOGATTRIBUTES_APPEND) == 0;
            }
            // Without extended logging the log is kept only when the install fails, and it always
            // goes to logfile + ".log", appended to any existing file.
            return
                (MsiInvoke.MsiEnableLog(
                    (MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_LOGONLYONERROR), logfile + ".log",
                    MsiInvoke.INSTALLLOGATTRIBUTES.INSTALLLOGATTRIBUTES_APPEND) == 0);
        }

        public uint Install(string filename, string par)
        {
            return MsiInvoke.MsiInstallProduct(filename, par);
        }

        /// <summary>
        /// Runs the package with REMOVE=ALL appended to the caller's properties, e.g. "A=1" becomes
        /// "A=1 REMOVE=ALL"; a null command line becomes just "REMOVE=ALL".
        /// </summary>
        public uint RemoveWithParams(string fileName, string commandLine)
        {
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
        /// Removes an installed product by its product code rather than by package path, by setting
        /// its state to ABSENT.
        /// </summary>
        public uint Remove(string productCode, string commandLine)
        {
            return MsiInvoke.MsiConfigureProductEx(productCode, MsiInvoke.INSTALLLEVEL.INSTALLLEVEL_MINIMUM, MsiInvoke.INSTALLSTATE.INSTALLSTATE_ABSENT, commandLine);
        }

        public void SetUI(ClMsiHandlerDelegates.UpdateProgress updateProgress, ClMsiHandlerDelegates.UpdateActionStart updateActionStart, ClMsiHandlerDelegates.UpdateActionData updateActionData)
        {
            _callbackPro = updateProgress;
            _callbackActionData = updateActionData;
            _callbackActionStart = updateActionStart;

            // MessageHandler is bound only on the first call, so later calls keep that delegate
            // and only swap the static callbacks it forwards to.
            if (_external == null)
            {
                _external = MessageHandler;
            }

            var ptr = System.IntPtr.Zero;
            // Switches off the installer's own dialogs so the messages go to the external handlers
            // instead.
            MsiInvoke.MsiSetInternalUI(MsiInvoke.INSTALLUILEVEL.INSTALLUILEVEL_NONE, ref ptr);
            // Only progress, action start, action data, fatal exit and error messages reach
            // MessageHandler.
            MsiInvoke.MsiSetExternalUI(_external,
                (MsiInvoke.INSTALLLOGMODE) ((int) MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_PROGRESS |
                                            (int) MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ACTIONSTART |
                                            (int) MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ACTIONDATA |
                                            (int) MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_FATALEXIT |
                                            (int) MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ERROR),
                System.IntPtr.Zero);

            var ptrPro = System.IntPtr.Zero;
            // The record handler is registered only when this call returns an error code; ptrPro,
            // still IntPtr.Zero, becomes the context handed to UiRecordHandler.
            var result = MsiInvoke.MsiOpenPackage(String.Empty, ptrPro);
            if (result != ((uint)(MsiInvoke.WINDOWS_MESSAGE_CODES.ERROR_SUCCESS)))
            {
                var m_External = MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_FATALEXIT
                                 | MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_ERROR
                                 | MsiInvoke.INSTALLLOGMODE.INSTALLLOGMODE_WARNING;
                _externalRecord = UiRecordHandler;
                MsiInvoke.MsiSetExternalUIRecord(_externalRecord, m_External, ptrPro,
                    System.IntPtr.Zero);
            }
        }

        /// <summary>
        /// Handles fatal, error and warning records: formats the record, stores the text as
        /// CustomErrorMessage, overwriting any earlier one, and writes it to the log.
        /// </summary>
        public int UiRecordHandler(System.IntPtr pContext, uint uiMessageType, System.IntPtr hRecord)
        {
            var record = new StringBuilder(1024);
            var result = 1024;
            // pContext, the context given at registration, is passed as the install handle; the
            // buffer holds up to 1024 characters and the returned code is not used.
            MsiInvoke.MsiFormatRecord(pContext, hRecord, record, ref result);

            _errorMessage = record.ToString();
            LogManager.Write(_errorMessage);

            // Returning 0 tells the installer the message was not handled here.
            return 0;
        }

        /// <summary>
        /// Reads ProductCode and then UpgradeCode from a package's Property table into the caller's
        /// buffers, each step running only if the one before returned 0. dwIdLen and dwUpgradeLen
        /// are the buffer capacities in characters; the lengths written back stay local to this
        /// method.
        /// </summary>
        public bool FindProductAndUpgradeCode(string pFileName, StringBuilder pProductId, int dwIdLen, StringBuilder pUpgradeCode, int dwUpgradeLen)
        {
            MsiInvoke.WINDOWS_MESSAGE_CODES uiStatus;
            IntPtr productHandle;
            var viewHandle = new IntPtr();
            var pRecord = IntPtr.Zero;
            var hrecord = IntPtr.Zero;
            var hPrimaryKeys = MsiInvoke.MsiCreateRecord(1);


            //Open the MSI file for reading (not transacted editing), MsiOpenDatabase relates MSI file with 
            //ntPtr productHandle which is used as handle of package to query on it 
            var openReturn = MsiInvoke.MsiOpenDatabase(pFileName, MsiInvoke.MSIDBOPEN_READONLY,
                out productHandle);

            // uiStatus always holds the latest step's result, so the method returns true only when
            // the chain reached the final read and it returned 0.
            uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) openReturn;

            if(openReturn == 0)
            {
                //Create the query string and run it, also passing in the hPrimaryKeys record which is used for parameter substitution.
                //The handle of viewHandle is assigned. 
                var viewReturn = MsiInvoke.MsiDatabaseOpenView(productHandle,
                    "SELECT `Value` FROM `Property` WHERE `Property`=?",
                    ref viewHandle);

                uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) viewReturn;

                if(viewReturn == 0)
                {
                    //Substitute the property "ProductCode"
                    var setStringReturn = MsiInvoke.MsiRecordSetString(hPrimaryKeys, 1, "ProductCode");

                    uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) setStringReturn;

                    if(setStringReturn == 0)
                    {
                        //Execute the view which has been updated with the parameter value .
                        viewReturn = MsiInvoke.MsiViewExecute(viewHandle, hPrimaryKeys);

                        uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) viewReturn;

                        if(viewReturn == 0)
                        {
                            //Fetch the returned record 
                            var fetchReturn = MsiInvoke.MsiViewFetch(viewHandle, out pRecord);

                            uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) fetchReturn;

                            if(fetchReturn == 0)
                            {
                                //Query the information from the  returned record
                                var getStringReturn = MsiInvoke.MsiRecordGetString(pRecord, 1, pProductId, ref dwIdLen);

                                uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) getStringReturn;

                                if(getStringReturn == 0)
                                {
                                    //Substitute the property "UpgradeCode"
                                    setStringReturn = MsiInvoke.MsiRecordSetString(pRecord, 1, "UpgradeCode");
                                    uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) setStringReturn;

                                    if(setStringReturn == 0)
                                    {
                                        // Releasing the first result set is needed before the same
                                        // view can be executed again.
                                        MsiInvoke.MsiViewClose(viewHandle);
                                        viewReturn = MsiInvoke.MsiViewExecute(viewHandle, pRecord);
                                        uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) viewReturn;

                                        if(viewReturn == 0)
                                        {
                                            fetchReturn = MsiInvoke.MsiViewFetch(viewHandle, out hrecord);
                                            uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) fetchReturn;

                                            if(fetchReturn == 0)
                                            {
                                                getStringReturn = MsiInvoke.MsiRecordGetString(hrecord, 1, pUpgradeCode,
                                                    ref dwUpgradeLen);

                                                uiStatus = (MsiInvoke.WINDOWS_MESSAGE_CODES) getStringReturn;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Handles are closed on every path, including ones still IntPtr.Zero because the chain
            // stopped early.
            MsiInvoke.MsiCloseHandle(hPrimaryKeys);
            MsiInvoke.MsiCloseHandle(pRecord);
            MsiInvoke.MsiCloseHandle(hrecord);
            MsiInvoke.MsiCloseHandle(viewHandle);
            MsiInvoke.MsiCloseHandle(productHandle);

            return uiStatus == MsiInvoke.WINDOWS_MESSAGE_CODES.ERROR_SUCCESS;
        }

        public string GetProductName(string fileName)
        {
            return GetPropertyFromMsi(fileName, "ProductName");
        }

        public string GetProductVersion(string fileName)
        {
            return GetPropertyFromMsi(fileName, "ProductVersion");
        }

        /// <summary>
        /// Finds the installed version of a product sharing this package's upgrade code, by way of
        /// the related product's code and its Uninstall registry entry; returns null when no
        /// related product is found.
        /// </summary>
        public string GetPreviousInstalledProductVersion(string fileName)
        {
            var pUpgradeCode = new StringBuilder(1024);

            var pProductId = new StringBuilder(1024);
            // The result is not checked; a failed read leaves pUpgradeCode as it is, and the
            // lookup below then finds no product.
            FindProductAndUpgradeCode(fileName, pProductId, 1024, pUpgradeCode, 1024);

            // Index 0 takes only the first related product, even if several are installed.
            var productCode = EnumRelatedProducts(pUpgradeCode, 0);

            if (productCode != null && productCode.Length > 0)
            {
                return GetProductVersionFromRegistry(productCode.ToString());
            }
            return null;
        }

        /// <summary>
        /// Throws ArgumentNullException for null, empty or whitespace codes; otherwise asks
        /// RegistryKeyHelper for DisplayVersion under Uninstall\&lt;productCode&gt; in the local
        /// machine hive.
        /// </summary>
        public static string GetProductVersionFromRegistry(string productCode)
        {
            if (String.IsNullOrWhiteSpace(productCode))
            {
                throw new ArgumentNullException("productCode");
            }

            return RegistryKeyHelper.GetLocalMachineValue(
                Path.Combine("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall", productCode.ToString()),
                "DisplayVersion");
        }

        /// <summary>
        /// Reads one property value from a package's Property table; returns null when the file
        /// cannot be opened, the property is absent or any step returns non-zero.
        /// </summary>
        public string GetPropertyFromMsi(string fileName, string property)
        {
            var uiBufferSize = 512;
            var buffer = new StringBuilder(uiBufferSize);

            IntPtr productHandle;
            var viewHandle = new IntPtr();
            var hPrimaryKeys = MsiInvoke.MsiCreateRecord(1);
            var record = new IntPtr();
            if (MsiInvoke.MsiOpenDatabase(fileName, MsiInvoke.MSIDBOPEN_READONLY,
                    out productHandle) == 0 &&
                MsiInvoke.MsiDatabaseOpenView(productHandle, "SELECT `Value` FROM `Property` WHERE `Property`=?",
                    ref viewHandle) == 0)
            {
                if (MsiInvoke.MsiRecordSetString(hPrimaryKeys, 1, property) == 0 &&
                    MsiInvoke.MsiViewExecute(viewHandle, hPrimaryKeys) == 0)
                {
                    if (MsiInvoke.MsiViewFetch(viewHandle, out record) == 0)
                    {
                        // uiBufferSize starts as the 512-character capacity; a longer value makes
                        // MsiRecordGetString return ERROR_MORE_DATA and the method returns null.
                        if (MsiInvoke.MsiRecordGetString(record, 1, buffer, ref uiBufferSize) == 0)
                        {
                            return buffer.ToString();
                        }
                    }
                }
            }
            MsiInvoke.MsiCloseHandle(hPrimaryKeys);
            MsiInvoke.MsiCloseHandle(record);
            MsiInvoke.MsiCloseHandle(viewHandle);
            MsiInvoke.MsiCloseHandle(productHandle);
            return null;
        }

        /// <summary>
        /// Wraps the thread's last Win32 error code in a Win32Exception, whose message is the
        /// system text for that code; the exception is returned, not thrown.
        /// </summary>
        public Exception GetLastError()
        {
            return new Win32Exception((int) MsiInvoke.GetLastError());
        }

        /// <summary>
        /// Returns the product code at position index among products installed with this upgrade
        /// code, or null on any non-zero result, such as 259 once index passes the last product.
        /// </summary>
        public StringBuilder EnumRelatedProducts(StringBuilder UpgradeCode, uint index)
        {
            var pMsi = new StringBuilder(512);
            var result = MsiInvoke.MsiEnumRelatedProducts(UpgradeCode, 0, index, pMsi);

            if (result != 0)
            {
                return null;
            }

            return pMsi;
        }

        /// <summary>
        /// Forwards each message type to its static callback and returns 0 so the installer goes
        /// on; error and fatal-exit text is only logged.
        /// </summary>
        public int MessageHandler(System.IntPtr pContext, uint msgType, StringBuilder message)
        {
            if (msgType == (uint) MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS)
            {
                _callbackPro(message.ToString());
                if (_canceled)
                {
                    // After CanceledByUser is set, the next progress message returns 2, which
                    // makes the installer stop, e.g. with 1602 (ERROR_INSTALL_USEREXIT) from
                    // Install.
                    return (int) MsiInvoke.INSTALLMESSAGERESULT.IDCANCEL;
                }
            }
            else if (msgType == (uint) MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_ACTIONSTART)
            {
                _callbackActionStart(message.ToString());
            }
            else if (msgType == (uint) MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_ACTIONDATA)
            {
                _callbackActionData(message.ToString());
            }
            else if (msgType == (uint) MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_ERROR
                     || msgType == (uint) MsiInvoke.INSTALLMESSAGE.INSTALLMESSAGE_FATALEXIT)
            {
                // This is the callback that we capture errors [from MSI] through.
                LogManager.Write(message.ToString());
            }
            return 0;
        }

        public int MsiQueryProductState(string product)
        {
            // The int is an INSTALLSTATE value, e.g. -1 for an unknown product.
            return MsiInvoke.MsiQueryProductState(product);
        }

        /// <summary>
        /// Returns a property of an installed product, or null on any non-zero code, such as 1605
        /// for an unknown product, 1608 for an unknown property or 234 when the value exceeds 1024
        /// characters.
        /// </summary>
        public string GetProductInfo(string prodCode, string property)
        {
            var len = 1024;
            var buf = new StringBuilder(len);
            if (MsiInvoke.MsiGetProductInfo(prodCode, property, buf, ref len) == 0)
            {
                return buf.ToString();
            }
            return null;
        }
    }
}
