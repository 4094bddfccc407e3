/*
 * Zips a built client folder into a destination folder beside it, reusing a cached zip from common
 * application data when one matches. The cache key is a file name built from the zip base name,
 * the product version and the total byte size of the source tree. On a miss, every old cached zip
 * is deleted, a fresh zip is built and then copied into the cache. Unless cancelled, the unzip
 * helper is copied next to the zip. ProgressChanged is only ever raised with 100, and Compress
 * returns false when zip creation or any unguarded step throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;

using VideoOS.Common.Telemetry;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    internal class ViewerCompressor
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        private string _rootPath;
        /// <summary>
        /// Set only when building the zip throws and never cleared, so later Compress calls on the
        /// same instance also return false.
        /// </summary>
        private bool _failed;
        /// <summary>
        /// Set from another thread by Cancel; it is read only after the zip is built, so it does
        /// not stop ZipFile.CreateFromDirectory once started.
        /// </summary>
        private volatile bool _cancel;

        internal string SourcePath
        {
            get
            {
                return Path.Combine(_rootPath, ViewerConstants.ClientFolderName);
            }
        }

        internal string DestinationFolder
        {
            get
            {
                return Path.Combine(_rootPath, ViewerConstants.DestinationFolderName);
            }
        }

        private string ZipFilePath
        {
            get
            {
                return Path.Combine(DestinationFolder, ViewerConstants.ZipFileName);
            }
        }

        /// <summary>
        /// File.Copy resolves these bare names against the process's current working directory.
        /// </summary>
        private static string[] UnzipFiles
        {
            get
            {
                return new string[]
                {
                    "ClientUnzip.exe"
                };
            }
        }

        public bool Compress(string path)
        {
            try
            {
                _rootPath = path;

                bool createZip;

                long totalFileSize;
                // The file count is discarded; only the total size feeds the cache name, and it is
                // 0 when listing the folder fails.
                CountFiles(SourcePath, out totalFileSize);
                // With a total of 5000 bytes the format gives "Client_" + product version +
                // "_5000zip", so a new version or any change in size misses the cache.
                string zipFileNameExtended = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}{3}",
                    ViewerConstants.ZipFileNameWithoutExtention,
                    System.Windows.Forms.Application.ProductVersion,
                    totalFileSize,
                    ViewerConstants.ZipFileNameExtention);

                string cachedZipFilePath = ApplicationDataPath.BuildCommonApplicationDataFilePath(ViewerConstants.CacheClientFolderName, zipFileNameExtended);
                // Creating a folder that already exists is not an error, so a repeat run can
                // continue past this step.
                Directory.CreateDirectory(DestinationFolder);
                try
                {
                    if (File.Exists(cachedZipFilePath))
                    {
                        createZip = false;
                        // File.Copy here does not overwrite, so an existing zip at the target
                        // throws and the catch below falls back to building.
                        File.Copy(cachedZipFilePath, ZipFilePath);
                        FireProgressChanged(100);
                    }
                    else
                    {
                        createZip = true;
                        string cachedClientsToDelete = string.Format(CultureInfo.InvariantCulture, "{0}*{1}", ViewerConstants.ZipFileNameWithoutExtention, ViewerConstants.ZipFileNameExtention);
                        // The pattern joins the base name and the extension around "*", so it
                        // matches every cached client zip, whatever its version or size.
                        string[] oldCachedClientFiles = Directory.GetFiles(ApplicationDataPath.BuildCommonApplicationDataFilePath(ViewerConstants.CacheClientFolderName, ""), cachedClientsToDelete, SearchOption.TopDirectoryOnly);
                        foreach (string file in oldCachedClientFiles)
                        {
                            File.Delete(file);
                        }
                    }
                }
                catch
                {
                    // Any failure in the cache lookup or cleanup falls back to building a fresh
                    // zip.
                    createZip = true;
                }

                if (createZip)
                {
                    try
                    {
                        // With includeBaseDirectory false, zip entries are relative to the inside
                        // of the client folder.
                        ZipFile.CreateFromDirectory(SourcePath, ZipFilePath, CompressionLevel.Fastest, false);
                        FireProgressChanged(100);
                        // A cancelled build is not copied into the cache; a failed copy is only
                        // logged and does not fail compression.
                        if (!_cancel)
                        {
                            try
                            {
                                File.Copy(ZipFilePath, cachedZipFilePath);
                            }
                            catch (Exception cacheEx)
                            {
                                _logger.LogDebug(cacheEx, "ClientCompression - Could not cache the client. Message: {ExceptionMessage}", cacheEx.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _failed = true;
                        _logger.LogDebug(ex, "ClientCompression - Could zip the client. DirectoryFailure or FileFailure Message: {ExceptionMessage}", ex.Message);
                    }
                }

                if (!_cancel)
                {
                    foreach (string unzipFile in UnzipFiles)
                    {
                        // Each helper keeps its own name inside the destination folder next to the
                        // zip.
                        File.Copy(unzipFile, Path.Combine(DestinationFolder, unzipFile));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogDebug(ex, "ClientCompression - Could zip the client. Message: {ExceptionMessage}", ex.Message);
                return false;
            }

            // Reached only when zip creation threw, since every other failure has already returned
            // false.
            if (_failed)
            {
                return false;
            }
            FireProgressChanged(100);
            return true;
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        internal void Cancel()
        {
            _cancel = true;
        }

        /// <summary>
        /// Adds up the sizes of all files in the tree and returns their count; on any exception it
        /// returns 0, but totalFileSize keeps whatever was added before the failure.
        /// </summary>
        private static int CountFiles(string path, out long totalFileSize)
        {
            totalFileSize = 0;
            try
            {
                string[] files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
                foreach (string file in files)
                {
                    var fi = new FileInfo(file);
                    totalFileSize += fi.Length;
                }
                return files.Length;
            }
            catch
            {
            }
            return 0;
        }

        private void FireProgressChanged(int progress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressEventArgs(progress));
            }
        }
    }
}
