/*
 * Tests configuration backup and restore with hosts that work on local files. Each test gets its
 * own temporary folder, made in the constructor and deleted with its contents in Dispose. The
 * backup tests give BackupConfigManager a host that writes settings and zips files, plus a
 * component that writes one file, then check the bundle, the folder and the failure codes. The
 * restore test gives RestoreConfigManager a local host and a backup path that does not exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;
using Xunit;

namespace VideoOS.Tests.BackupRestore
{
    public class BackupRestoreTests : IDisposable
    {
        /// <summary>
        /// A fresh name per instance; xUnit makes one instance for each test, so tests never share
        /// a folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"));

        public BackupRestoreTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The server's side of a backup, as the management server hands it in: files of this
        /// machine, the settings written by BackupConfigSettings, the parts zipped into one file.
        /// </summary>
        private class ServerBackupHost : IBackupConfigManagerExternalCommunication
        {
            public IList<RegisteredService> GetRegisteredServices => new List<RegisteredService>();
            public bool DirectoryExists(string directoryPath) => Directory.Exists(directoryPath);
            public void DeleteFiles(string directoryPath) => DirectoryUtilities.DeleteFiles(directoryPath);
            /// <summary>
            /// Deletes only the named files in the folder.
            /// </summary>
            public void DeleteFiles(string directoryPath, IList<string> fileNames)
            {
                foreach (string fileName in fileNames)
                    File.Delete(Path.Combine(directoryPath, fileName));
            }
            public void WriteConfigToFile(BackupConfigSettings backupConfigSettings, string path) => BackupConfigSettings.WriteToFile(backupConfigSettings, path);
            /// <summary>
            /// Zips the named files, which lie in the destination folder, into one bundle there
            /// under their bare names, and returns the bundle's name. The progress and abort
            /// callbacks are not used.
            /// </summary>
            public string CompressFiles(string destinationPath, IList<string> sourceFiles, ReportProgress reportStatus, AbortRequested abortRequested)
            {
                const string bundle = "Configuration_Backup.cnf";
                using (ZipArchive zip = ZipFile.Open(Path.Combine(destinationPath, bundle), ZipArchiveMode.Create))
                {
                    foreach (string file in sourceFiles)
                        zip.CreateEntryFromFile(Path.Combine(destinationPath, file), file);
                }
                return bundle;
            }
            public ILog Logger { get; } = new NullILog();
        }

        /// <summary>A component whose configuration is one file it is given.</summary>
        private class FileComponent : IConfigBackup
        {
            public string ComponentName { get; set; } = "EventServer";
            /// <summary>
            /// The file body that the backup test later expects to find in the extracted bundle.
            /// </summary>
            public string Content = "<Settings port='22331' />";
            public BackupValidationResult Validation = BackupValidationResult.CreateSuccessResult();
            /// <summary>
            /// Set when Backup runs, so a test can show that a refused validation stops the backup
            /// before this component writes anything.
            /// </summary>
            public bool BackedUp;

            public string ConfigData() => "version=1";
            public BackupValidationResult ValidateForBackup(ReportComponentStatus reportStatus, AbortRequested abortRequested) => Validation;
            /// <summary>
            /// Writes "&lt;ComponentName&gt;.config" into the given folder and reports that name as
            /// the component's only file.
            /// </summary>
            public BackupComponentResult Backup(string folderPath, ReportComponentStatus reportStatus, AbortRequested abortRequested)
            {
                BackedUp = true;
                File.WriteAllText(Path.Combine(folderPath, ComponentName + ".config"), Content);
                return BackupComponentResult.CreateSuccessResult(new[] { ComponentName + ".config" });
            }
        }

        [Fact]
        public void BackupToAFolderOfThisMachineBundlesTheSettingsAndTheComponentFiles()
        {
            // A file from an earlier backup, which must be gone afterwards.
            File.WriteAllText(Path.Combine(_folder, "old.cnf"), "an earlier backup");
            var manager = new BackupConfigManager(new ServerBackupHost());
            manager.AddComponent(new FileComponent());

            BackupConfigResultData result = manager.Backup(_folder);

            Assert.Equal(BackupConfigManager.BackupConfigResult.Success, result.Result);
            // Only the bundle's name is returned, not the names of its parts.
            Assert.Equal(new[] { "Configuration_Backup.cnf" }, result.FileNamesToReturn);
            // The folder holds the bundle alone: the earlier backup and the parts are gone.
            Assert.Equal(new[] { "Configuration_Backup.cnf" }, Directory.GetFiles(_folder).Select(Path.GetFileName));

            string extracted = Path.Combine(_folder, "extracted");
            // The entries carry bare file names, so they extract flat into one folder.
            ZipFile.ExtractToDirectory(Path.Combine(_folder, "Configuration_Backup.cnf"), extracted);
            Assert.Equal("<Settings port='22331' />", File.ReadAllText(Path.Combine(extracted, "EventServer.config")));
            // The settings file inside the bundle records this machine and the component's
            // ConfigData under the component's name.
            BackupConfigSettings settings = BackupConfigSettings.ReadFromFile(Path.Combine(extracted, BackupResources.BackupSettingsFileName));
            Assert.Equal(Environment.MachineName, settings.ComputerName);
            Assert.Equal("version=1", settings.ComponentSettings["EventServer"].ConfigData);
        }

        [Fact]
        public void BackupIsRefusedForAMissingFolderAndStopsAtAComponentThatFailsValidation()
        {
            var component = new FileComponent();
            var manager = new BackupConfigManager(new ServerBackupHost());
            manager.AddComponent(component);

            // The same manager is reused: first a missing folder, then an existing folder with a
            // failing validation.
            BackupConfigResultData missing = manager.Backup(Path.Combine(_folder, "missing"));
            Assert.Equal(BackupConfigManager.BackupConfigResult.Failed, missing.Result);
            Assert.Equal(BackupConfigManager.BackupConfigError.MissingBackupFolder, missing.Error);

            // The result carries the component's own error code.
            component.Validation = BackupValidationResult.CreateErrorResult(BackupConfigManager.BackupConfigError.LowOnDiskSpace, "Low on disk space", null);
            BackupConfigResultData refused = manager.Backup(_folder);
            Assert.Equal(BackupConfigManager.BackupConfigResult.Failed, refused.Result);
            Assert.Equal(BackupConfigManager.BackupConfigError.LowOnDiskSpace, refused.Error);
            // Validation fails before the backup step, so the component never wrote its file.
            Assert.False(component.BackedUp);
        }

        /// <summary>
        /// The restoring host up to the copy of the backup: a database on this machine (not reached
        /// here), a local folder that needs no share, the backup copied as a file.
        /// </summary>
        private class LocalRestoreHost : IRestoreConfigManagerExternalCommunication
        {
            public ISqlConnectionManager SqlConnectionManager { get; } =
                new SqlConnectionManager(new DatabaseConnectionInfo("Data Source=127.0.0.1;Initial Catalog=Surveillance;Integrated Security=true"));
            /// <summary>
            /// This member and the other members that throw NotSupportedException make any call to
            /// them during a test end in that exception.
            /// </summary>
            public bool DirectoryExists(string path) => throw new NotSupportedException();
            public void DeleteFiles(string folderName) => DirectoryUtilities.DeleteFiles(folderName);
            public bool DeleteFolder(string fullFolderPath) => throw new NotSupportedException();
            public void CreateSharedFolderSqlServerAccount(string fullBackupFolderPath, string shareName, CorporateSqlData corporateSqlData) { }
            public void RemoveShare(string shareName) => throw new NotSupportedException();
            /// <summary>
            /// Copies into the target folder under the same file name; File.Copy without overwrite
            /// throws if that file already exists.
            /// </summary>
            public void CopyFileWithProgress(string sourceFileName, string targetFolderName, ReportComponentStatus reportComponentStatus)
                => File.Copy(sourceFileName, Path.Combine(targetFolderName, Path.GetFileName(sourceFileName)));
            public void DecompressFileWithProgress(string fileName, string targetFolderName, ReportComponentStatus reportComponentProgress) => throw new NotSupportedException();
            public BackupConfigSettings ReadConfigFromFile(string folder) => throw new NotSupportedException();
        }

        [Fact]
        public void RestoreOfAMissingBackupIsRefusedWithFileNotFound()
        {
            var manager = new RestoreConfigManager(new LocalRestoreHost());

            // The backup path names a file that was never created, while the target folder exists.
            EventArgs result = manager.PrepareForRestore(Path.Combine(_folder, "Configuration_Backup.cnf"), _folder, BackupResources.RestoreShareName);

            var failed = Assert.IsType<RestoreActionFailedEventArgs>(result);
            Assert.Equal(RestoreConfigActionStatus.PreparingForRestore, failed.ActionStatus);
            // The failure is reported during preparation, with FileNotFound as its code.
            Assert.Equal(RestoreConfigError.FileNotFound, failed.ErrorCode);
        }
    }
}
