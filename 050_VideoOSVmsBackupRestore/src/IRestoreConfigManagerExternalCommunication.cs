using VideoOS.Utilities.Database;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Host services that touch files, shares and the database; the manager makes no such calls
    /// itself.
    /// </summary>
    public interface IRestoreConfigManagerExternalCommunication
    {
        ISqlConnectionManager SqlConnectionManager { get; }

        // Returns true if the directory exists.
        bool DirectoryExists(string path);

        // Delete all files in folder, subfolders not included
        void DeleteFiles(string folderName);

        // Delete folder, only if empty
        // Returns true if successful
        bool DeleteFolder(string fullFolderPath);

        // Create user and share, will throw exceptions
        void CreateSharedFolderSqlServerAccount(string fullBackupFolderPath, string shareName, CorporateSqlData corporateSqlData);

        // Remove the share, will take care of exception
        void RemoveShare(string shareName);

        // Copy file with progress
        void CopyFileWithProgress(string sourceFileName, string targetFolderName, ReportComponentStatus reportComponentStatus);

        // Decompress file with progress, file is not deleted in this method
        void DecompressFileWithProgress(string fileName, string targetFolderName, ReportComponentStatus reportComponentProgress);

        // Returns null if file not found
        BackupConfigSettings ReadConfigFromFile(string folder);
    }
}
