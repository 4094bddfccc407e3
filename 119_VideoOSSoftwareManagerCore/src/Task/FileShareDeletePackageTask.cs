using System;
using System.IO;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Utils.Logger.Messages;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Deletes a package with the use of a file share.
    /// </summary>
    public class FileShareDeletePackageTask : DeletePackageTask
    {
        /// <summary>
        /// Constructor for a delete package task.
        /// </summary>
        /// <param name="package">Package to be deleted</param>
        /// <param name="repositoryLocation">Path to repository, f.e. \\SomeServer\D$\DRARIVEL\SoftwareManagerRepository</param>
        /// <param name="hostInfo">Upload destination</param>
        public FileShareDeletePackageTask(Package.Package package, string repositoryLocation, HostInfo hostInfo)
            : base(package, repositoryLocation, hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
            {
                Utils.Utils.TaskLog.FileShareDeletePackageTaskCreated("TOKEN", _id.ToString(), GetType().ToString(), String.Empty, String.Empty, DateTime.Now, package.DisplayName, hostInfo.ToString(), repositoryLocation);
            }
        }

        /// <summary>
        /// Replaces the base update logic: an error left when the last task runs is turned into
        /// success.
        /// </summary>
        protected override void DoRunUpdate(int currentTask)
        {
            // When we are removing an uninstaller remove the shared directory as this will be the last task
            // We do not care about errors afterwards
            if (currentTask.Equals(_tasks.Count - 1) && _result.Equals(TaskResult.Error))
            {
                _result = TaskResult.Success;
            }
        }

        protected override void PreRun()
        {
            // The package directory is resolved as a real path on the host from repository,
            // repository id and location id.
            string destination = Win32Utils.CreateRealFilePath(_hostInfo.HostName, Path.Combine(_repositoryLocation, Path.Combine(_package.RepositoryLocationIdentifier, _package.LocationIdentifier)));
            // First we need to create unc path connection
            Win32NetUseTask uncTask = new Win32NetUseTask(_hostInfo, _repositoryLocation, false);
            AppendTask(uncTask);
            // Delete files specified in package element dynamic_files and InstallPackageId children
            foreach (DynamicFile file in _package.InstallDynamicFiles(destination))
            {
                // Dynamic files are deleted before the primary file and the directory, so the
                // directory is empty when its own delete task runs.
                Win32FileDeleteTask deleteFileTask = new Win32FileDeleteTask(_hostInfo, Path.Combine(destination, file.Name), true);
                AppendTask(deleteFileTask);
            }

            // Delete files specified in package element dynamic_files and InstallPackageId children
            foreach (DynamicFile file in _package.UninstallDynamicFiles(destination))
            {
                Win32FileDeleteTask deleteFileTask = new Win32FileDeleteTask(_hostInfo, Path.Combine(destination, file.Name), true);
                AppendTask(deleteFileTask);
            }

            // Delete secondary files
            foreach (string secondaryFile in _package.SecondaryFiles)
            {
                Win32FileDeleteTask deleteSecondaryTask = new Win32FileDeleteTask(_hostInfo, Path.Combine(destination, secondaryFile), true);
                AppendTask(deleteSecondaryTask);
            }

            // Delete primary file
            Win32FileDeleteTask deletePrimaryTask = new Win32FileDeleteTask(_hostInfo, Path.Combine(destination, _package.PrimaryFile), true);
            AppendTask(deletePrimaryTask);
            // Delete package directory
            Win32FileDeleteTask deleteDirTask = new Win32FileDeleteTask(_hostInfo, destination, false);
            // Directory removed last among deletes; the false flag differs from the file deletes.
            AppendTask(deleteDirTask);
            // Finally remove unc path connection
            Win32NetUseTask netuseOffTask = new Win32NetUseTask(_hostInfo, _repositoryLocation, true);
            // Share connection is closed only after all deletes.
            AppendTask(netuseOffTask);
        }
    }
}
