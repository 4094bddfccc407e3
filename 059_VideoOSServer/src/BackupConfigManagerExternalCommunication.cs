using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;

using VideoOS.Common.Integration;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server
{
    internal sealed class BackupConfigManagerExternalCommunication : IBackupConfigManagerExternalCommunication
    {
        public BackupConfigManagerExternalCommunication(ISqlConnectionManager sqlConnectionManager)
        {
            _sqlConnectionManager = sqlConnectionManager;
        }

        bool IBackupConfigManagerExternalCommunication.DirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        void IBackupConfigManagerExternalCommunication.DeleteFiles(string directoryPath)
        {
            DirectoryUtilities.DeleteFiles(directoryPath);
        }

        void IBackupConfigManagerExternalCommunication.DeleteFiles(string directoryPath, IList<string> fileNames)
        {
            if (fileNames == null)
            {
                throw new ArgumentNullException(nameof(fileNames));
            }

            foreach (var fileName in fileNames)
            {
                // Each name is resolved relative to directoryPath; File.Delete does not fail when
                // a file is already gone.
                File.Delete(Path.Combine(directoryPath, fileName));
            }
        }

        void IBackupConfigManagerExternalCommunication.WriteConfigToFile(BackupConfigSettings backupConfigSettings, string fileName)
        {
            BackupConfigSettings.WriteToFile(backupConfigSettings, fileName);
        }

        string IBackupConfigManagerExternalCommunication.CompressFiles(string destinationPath, IList<string> sourceFiles, ReportProgress reportStatus, AbortRequested abortRequested)
        {
            return CompressBackupFiles(destinationPath, sourceFiles, reportStatus, abortRequested);
        }

        /// <summary>
        /// Each read creates a new data accessor and queries the database again.
        /// </summary>
        IList<RegisteredService> IBackupConfigManagerExternalCommunication.GetRegisteredServices
        {
            get
            {
                var corporateBackupAPI = new CorporateSqlData(_sqlConnectionManager);
                return corporateBackupAPI.GetRegisteredServices();
            }
        }

        // 050's backup manager logs through the legacy ILog; the server's logger is handed on through 085's adapter.
        VideoOS.Diagnostics.Logging.ILog IBackupConfigManagerExternalCommunication.Logger
        {
            get { return new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Server.Instance.Logger); }
        }


        /// <summary>
        /// Compresses one or more files to a zip file using compression level of Optimal.
        /// </summary>
        /// <param name="folderName">Name of the backup folder without path.</param>
        /// <param name="fileNames">List of files to compress.</param>
        /// <param name="reportStatus">Delegate for reporting status.</param>
        /// <param name="abortRequested">Delegate for checking if abort has been requested.</param>
        /// <returns>
        /// Name of the newly created compressed file containing the backup.
        /// </returns>
        /// <exception cref="IOException">if an IO error occurs.</exception>
        private static string CompressBackupFiles(string folderName, IList<string> fileNames, ReportProgress reportStatus, AbortRequested abortRequested)
        {
            try
            {
                // Create configuration backup file
                var filename = "Configuration_Backup_" + DateTime.UtcNow.ToString("yyyyMMdd.HHmmss", CultureInfo.InvariantCulture) + ".cnf";

                // ZipArchiveMode.Create throws an IOException if the file already exists, which is
                // wrapped into a ServerException below.
                using (var zipFile = ZipFile.Open(Path.Combine(folderName, filename), ZipArchiveMode.Create))
                {
                    foreach (string sourcefile in fileNames)
                    {
                        AddFileToZip(zipFile, Path.Combine(folderName, sourcefile), reportStatus, abortRequested);

                        // After an abort the loop stops, but the partial archive is still written
                        // and its name returned.
                        if (abortRequested())
                        {
                            break;
                        }
                    }
                }

                return filename;
            }
            catch (IOException e)
            {
                throw new ServerException(e.Message, e);
            }
        }

        /// <summary>
        /// Copies one file into a new archive entry named by the file name only, so sources with
        /// equal names in different folders would produce duplicate entries.
        /// </summary>
        private static bool AddFileToZip(ZipArchive zs, string fullPath, ReportProgress reportStatus, AbortRequested abortRequested)
        {
            // Always use invariant culture.
            var ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The current culture is switched to invariant for the copy and restored in finally
            // even when an exception is thrown.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            try
            {
                using (var filedata = File.OpenRead(fullPath))
                {
                    var fileName = Path.GetFileName(fullPath);
                    // Create a new ZipArchiveEntry.
                    ZipArchiveEntry archiveEntry = zs.CreateEntry(fileName);

                    // Copy the file contents into the ZipArchiveEntry.
                    // It is important to call the Dispose() method on the Stream object exposed by the Open() method.
                    var buffer = new byte[65536];
                    // Progress is reported only for files larger than one buffer, 64 KiB; smaller
                    // files produce no progress calls.
                    if (filedata.Length > 65536)
                    {
                        // Initial report when we know this is a file big enough to report progress on.
                        reportStatus(0);
                    }

                    long totalbytesRead = 0;
                    using (var zipEntry = archiveEntry.Open())
                    {
                        int bytesRead;
                        while ((bytesRead = filedata.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (filedata.Length > 65536)
                            {
                                // Report progress on big files
                                reportStatus(Convert.ToInt32(filedata.Position * 100 / filedata.Length));
                            }
                            zipEntry.Write(buffer, 0, bytesRead);
                            totalbytesRead += bytesRead;

                            if (abortRequested())
                            {
                                break;
                            }
                        }
                    }

                    // A short read is an error only without an abort, because an aborted copy
                    // stops before the end on purpose.
                    if (!abortRequested() && totalbytesRead != filedata.Length)
                    {
                        Debug.Fail("How come we didn't read all the bytes from file?? totalBytesRead: " + totalbytesRead + ", FileSize: " + filedata.Length);

                        throw new IOException(
                            String.Format(
                                CultureInfo.CurrentCulture,
                                "Mismatch of read bytes and filesize of backup file {0} - totalBytesRead {1}, file size {2}",
                                fullPath,
                                totalbytesRead,
                                filedata.Length));
                    }
                    filedata.Close();
                    return true;
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            }
        }

        private readonly ISqlConnectionManager _sqlConnectionManager;
    }
}
