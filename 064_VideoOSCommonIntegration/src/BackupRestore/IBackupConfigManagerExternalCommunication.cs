using System.Collections.Generic;
using VideoOS.Diagnostics.Logging;

// ReSharper disable once CheckNamespace
namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// This interface is used by <see cref="BackupConfigManager"/> as a way to communicate with the rests of the system
    /// </summary>
    public interface IBackupConfigManagerExternalCommunication
    {
        /// <summary>
        /// Checks if a directory exists.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        /// <returns><c>true</c> if the directory exists; otherwise, <c>false</c>.</returns>
        bool DirectoryExists(string directoryPath);

        /// <summary>
        /// Deletes the files.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        void DeleteFiles(string directoryPath);

        /// <summary>
        /// Deletes the files.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        /// <param name="fileNames">The file names.</param>
        void DeleteFiles(string directoryPath, IList<string> fileNames);

        /// <summary>
        /// Gets the registered services.
        /// </summary>
        /// <value>
        /// The registered services.
        /// </value>
        IList<RegisteredService> GetRegisteredServices { get; }

        /// <summary>
        /// Writes the configuration to file.
        /// </summary>
        /// <param name="backupConfigSettings">The backup configuration settings.</param>
        /// <param name="path">The path.</param>
        void WriteConfigToFile(BackupConfigSettings backupConfigSettings, string path);

        /// <summary>
        /// Compresses the files.
        /// </summary>
        /// <param name="sourceFiles">The source files.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="abortRequested">If the action was aborted</param>
        /// <returns>Backup file name</returns>
        string CompressFiles(string destinationPath, IList<string> sourceFiles, 
            ReportProgress reportStatus, AbortRequested abortRequested);

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        ILog Logger { get; }
    }
}
