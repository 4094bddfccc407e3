using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace VideoOS.Mobile.Utilities.Zip
{
    /// <summary>
    /// A file to put into a zip package: its path on disk, the folder it goes to inside the package
    /// and how it is stored.
    /// </summary>
    public class SharpZipFiles
    {
        public string FilePathName { get; set; }

        public string FilePathInZip { get; set; }

        public CompressionMethod CompressionMethod { get; set; }
    }

    /// <summary>
    /// Writes zip packages with SharpZipLib.
    /// </summary>
    public static class SharpZipWrapper
    {
        /// <summary>
        /// Creates the package at zipFilePath (replacing a file there) holding the files, each under
        /// its folder in the package; with a password the entries are encrypted.
        /// </summary>
        public static void AddFilesToZipPackage(string zipFilePath, IEnumerable<SharpZipFiles> files, string password = null)
        {
            using (var zipStream = new ZipOutputStream(File.Create(zipFilePath)))
            {
                if (!string.IsNullOrEmpty(password))
                    zipStream.Password = password;

                foreach (var file in files)
                {
                    var content = File.ReadAllBytes(file.FilePathName);
                    var crc = new Crc32();
                    crc.Update(content);
                    var entryName = ZipEntry.CleanName(Path.Combine(file.FilePathInZip ?? string.Empty, Path.GetFileName(file.FilePathName)));
                    var entry = new ZipEntry(entryName)
                    {
                        DateTime = File.GetLastWriteTime(file.FilePathName),
                        CompressionMethod = file.CompressionMethod,
                        Size = content.Length,
                        Crc = crc.Value
                    };
                    zipStream.PutNextEntry(entry);
                    zipStream.Write(content, 0, content.Length);
                    zipStream.CloseEntry();
                }
            }
        }
    }
}
