using System;
using System.IO;

namespace VideoOS.Mobile.Helpers
{
    /// <summary>
    /// Paths below the machine's common application data folder, where the vendor's products keep their data.
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// The path of <paramref name="fileOrFolderName"/> under the vendor's and then the product's folder of
        /// the common application data folder; with <paramref name="createFolders"/> the folders that lead to
        /// it are created.
        /// </summary>
        public static string BuildCommonApplicationDataFilePath(string fileOrFolderName, string productName, string vendorName, bool createFolders = false)
        {
            var productFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), vendorName, productName);
            if (createFolders)
            {
                Directory.CreateDirectory(productFolder);
            }
            return Path.Combine(productFolder, fileOrFolderName);
        }
    }
}
