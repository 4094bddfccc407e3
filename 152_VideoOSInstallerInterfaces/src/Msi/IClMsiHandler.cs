using System;
using System.Text;

namespace VideoOS.Installer.Interfaces.Msi
{
    public interface IClMsiHandler
    {
        /// <summary>
        /// Dto user pressed cancel
        /// </summary>
        bool CanceledByUser { get; set; }

        /// <summary>
        /// Return value from FL installation on error 
        /// </summary>
        string CustomErrorMessage { get; }
        bool EnableLog(string logfile, bool enableExtendedMsiLogging);
        /// <summary>
        /// Returns the Windows Installer result code as an unsigned value; zero means success.
        /// </summary>
        uint Install(string filename, string par);

        uint RemoveWithParams(string fileName, string commandLine);

        /// <summary>
        /// Takes a product code, while RemoveWithParams takes a package file name.
        /// </summary>
        uint Remove(string productCode, string commandLine);



        void SetUI(ClMsiHandlerDelegates.UpdateProgress updateProgress, ClMsiHandlerDelegates.UpdateActionStart updateActionStart, ClMsiHandlerDelegates.UpdateActionData updateActionData);

        /// <summary>
        /// The signature matches a native installer UI callback that receives a context pointer, a
        /// message type and a record handle.
        /// </summary>
        int UiRecordHandler(IntPtr pContext, uint uiMessageType, IntPtr hRecord);

        /// <summary>
        /// Results are written into caller-supplied buffers, so each StringBuilder must have at
        /// least the capacity passed in the matching length argument.
        /// </summary>
        bool FindProductAndUpgradeCode(string pFileName, StringBuilder pProductId, int dwIdLen, StringBuilder pUpgradeCode, int dwUpgradeLen);

        /// <summary>
        /// Gets the product name of a package.
        /// </summary>
        /// <param name="fileName">The package file to get the name from.</param>
        /// <returns></returns>
        string GetProductName(string fileName);

        string GetProductVersion(string fileName);

        string GetPreviousInstalledProductVersion(string fileName);

        string GetPropertyFromMsi(string fileName, string property);

        Exception GetLastError();

        /// <summary>
        /// Index is zero-based and is advanced by the caller to enumerate related products one at a
        /// time.
        /// </summary>
        StringBuilder EnumRelatedProducts(StringBuilder UpgradeCode, uint index);

        int MessageHandler(IntPtr pContext, uint msgType, StringBuilder message);

        /// <summary>
        /// Returns the raw installer state code as an int rather than an enum.
        /// </summary>
        int MsiQueryProductState(string product);

        string GetProductInfo(string prodCode, string property);
    }
}
