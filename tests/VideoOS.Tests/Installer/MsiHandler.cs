// Test double for Windows Installer (msi.dll) behind the installer's IClMsiHandler (the program
// uses 159's ClMsiHandler, which only runs on Windows): it installs nothing. It records, in order,
// each package it is asked to install and each product or package it is asked to remove. A package
// file that does not exist cannot be installed: the call ends as a failed installation (1603) with
// the error text in CustomErrorMessage, as Windows Installer reports it through its error record. It
// has no product database, so it knows of no installed product, version, upgrade code or related
// product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;

namespace WindowsInstaller
{
    public class MsiHandler : IClMsiHandler
    {
        public const uint ErrorSuccess = 0;
        public const uint ErrorInstallFailure = 1603;
        public const uint ErrorUnknownProduct = 1605;

        private readonly List<string> _calls = new List<string>();
        private readonly HashSet<string> _installed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// "install PATH PROPERTIES", "remove PATH PROPERTIES" or "remove-product CODE PROPERTIES",
        /// in the order of the calls.
        /// </summary>
        public IReadOnlyList<string> Calls => _calls;

        public string LogFile { get; private set; }

        public bool CanceledByUser { get; set; }

        public string CustomErrorMessage { get; private set; }

        public bool EnableLog(string logfile, bool enableExtendedMsiLogging)
        {
            LogFile = logfile + ".log";
            return true;
        }

        public uint Install(string filename, string par)
        {
            _calls.Add("install " + filename + " " + par);
            if (!File.Exists(filename))
            {
                CustomErrorMessage = "The installation package '" + filename + "' could not be opened.";
                return ErrorInstallFailure;
            }
            _installed.Add(Path.GetFullPath(filename));
            return ErrorSuccess;
        }

        public uint RemoveWithParams(string fileName, string commandLine)
        {
            _calls.Add("remove " + fileName + " " + commandLine);
            return _installed.Remove(Path.GetFullPath(fileName)) ? ErrorSuccess : ErrorUnknownProduct;
        }

        public uint Remove(string productCode, string commandLine)
        {
            _calls.Add("remove-product " + productCode + " " + commandLine);
            return ErrorUnknownProduct;
        }

        public void SetUI(ClMsiHandlerDelegates.UpdateProgress updateProgress, ClMsiHandlerDelegates.UpdateActionStart updateActionStart,
            ClMsiHandlerDelegates.UpdateActionData updateActionData)
        {
        }

        public int UiRecordHandler(IntPtr pContext, uint uiMessageType, IntPtr hRecord)
        {
            return 0;
        }

        public bool FindProductAndUpgradeCode(string pFileName, StringBuilder pProductId, int dwIdLen, StringBuilder pUpgradeCode, int dwUpgradeLen)
        {
            return false;
        }

        public string GetProductName(string fileName)
        {
            return null;
        }

        public string GetProductVersion(string fileName)
        {
            return null;
        }

        public string GetPreviousInstalledProductVersion(string fileName)
        {
            return null;
        }

        public string GetPropertyFromMsi(string fileName, string property)
        {
            return null;
        }

        public Exception GetLastError()
        {
            return null;
        }

        public StringBuilder EnumRelatedProducts(StringBuilder UpgradeCode, uint index)
        {
            return null;
        }

        public int MessageHandler(IntPtr pContext, uint msgType, StringBuilder message)
        {
            return 0;
        }

        /// <summary>
        /// INSTALLSTATE_UNKNOWN: the product is neither advertised nor installed.
        /// </summary>
        public int MsiQueryProductState(string product)
        {
            return -1;
        }

        public string GetProductInfo(string prodCode, string property)
        {
            return null;
        }
    }
}
