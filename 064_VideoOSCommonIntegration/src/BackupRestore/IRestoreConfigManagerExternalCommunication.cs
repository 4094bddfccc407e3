namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// This interface is used by <see cref="RestoreConfigManager"/> as a way to communicate with the rests of the system
    /// </summary>
    public interface IRestoreConfigManagerExternalCommunication
    {
        /// <summary>
        /// Connection strings to SQL Db
        /// </summary>
        string ConnectionString();

        /// <summary>
        /// Exists the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        bool DirectoryExists(string path);

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="folderName">Name of the folder.</param>
        void DeleteFiles(string folderName);

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="fullFolderPath">The full folder path.</param>
        bool DeleteFolder(string fullFolderPath);

        /// <summary>
        /// Creates the shared folder SQL server account.
        /// </summary>
        /// <param name="fullBackupFolderPath">Full backup folder path.</param>
        /// <param name="shareName">Name of the share.</param>
        /// <param name="corporateSqlData">The corporate SQL data.</param>
        void CreateSharedFolderSqlServerAccount(string fullBackupFolderPath, string shareName, CorporateSqlData corporateSqlData);

        /// <summary>
        /// Removes the share.
        /// </summary>
        /// <param name="shareName">Name of the share.</param>
        void RemoveShare(string shareName);

        /// <summary>
        /// Copies the file with progress.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="targetFolderName">Name of the target folder.</param>
        /// <param name="reportComponentStatus">Status of the report component.</param>
        void CopyFileWithProgress(string sourceFileName, string targetFolderName, ReportComponentStatus reportComponentStatus);

        /// <summary>
        /// Decompresses the file with progress.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="targetFolderName">Name of the target folder.</param>
        /// <param name="reportComponentProgress">The report component progress.</param>
        void DecompressFileWithProgress(string fileName, string targetFolderName, ReportComponentStatus reportComponentProgress);

        /// <summary>
        /// Reads the configuration setup from file.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>Backup configuratino setup</returns>
        BackupConfigSettings ReadConfigFromFile(string folder);
    }
}
