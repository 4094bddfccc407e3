using System.IO;
using System.Linq;
using VideoOS.Mobile.CommonUtilities;

namespace VideoOS.Mobile.Server.Service.Utilities
{
    /// <summary>
    /// The mobile server's folders below the common application data folder (vendor, then product), and
    /// the sizes that the export limits count.
    /// </summary>
    internal static class DirectoryHelper
    {
        public static string BuildCommonAppDataPathMobileServer(string fileOrFolderName)
        {
            return BuildCommonApplicationDataFilePath(fileOrFolderName, OemResources.Instance.MobileServerFullProductName,
                OemResources.Instance.OemVendorProgramDataFolderName);
        }

        public static string BuildCommonApplicationDataFilePath(string fileOrFolderName, string productName, string vendorName)
        {
            return VideoOS.Mobile.Helpers.DirectoryHelper.BuildCommonApplicationDataFilePath(fileOrFolderName, productName, vendorName);
        }

        public static long MegaBytesToBytes(long megaBytes)
        {
            return megaBytes * 1024 * 1024;
        }

        /// <summary>
        /// The bytes of all files below the folder; 0 when it does not exist.
        /// </summary>
        public static long GetAllFilesSize(string folderPath)
        {
            return Directory.Exists(folderPath)
                ? new DirectoryInfo(folderPath).EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length)
                : 0;
        }
    }
}
