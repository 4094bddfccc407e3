/*
 * Declares the outside services a backup manager depends on: the registered-service list,
 * directory checks and file deletion, writing settings to a file, compressing files with progress
 * and abort callbacks, and a logger.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Vms.BackupRestore
{
   public interface IBackupConfigManagerExternalCommunication
   {
      IList<RegisteredService> GetRegisteredServices { get; }
      bool DirectoryExists(string directoryPath);
      void DeleteFiles(string directoryPath);
      void DeleteFiles(string directoryPath, IList<string> fileNames);
      void WriteConfigToFile(BackupConfigSettings backupConfigSettings, string path);
      string CompressFiles(string destinationPath, IList<string> sourceFiles, ReportProgress reportStatus, AbortRequested abortRequested);
      VideoOS.Diagnostics.Logging.ILog Logger { get; }

   }
}
