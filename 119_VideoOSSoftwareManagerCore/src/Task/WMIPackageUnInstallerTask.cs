using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Utils.Logger.Messages;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Uninstalls a package with the use of WMI.
    /// </summary>
    public class WMIPackageUnInstallerTask : PackageUnInstallerTask
    {
        /// <summary>
        /// Full path of the package folder on the host; set in PreRun and used when inserting
        /// uninstall tasks.
        /// </summary>
        protected string _repositoryAndLocationIdentifier;
        /// <summary>
        /// Is the RequiresReboot flag set?
        /// </summary>
        protected bool _rebootRequired;
        /// <summary>
        /// The actual locations where the installation packages are located (local path)
        /// </summary>
        protected string _hostRepositoryLocation;

        /// <summary>
        /// Constructor for a package uninstaller task.
        /// </summary>
        /// <param name="package">Package holding the installable</param>
        /// <param name="hostInfo">Information about the installation host</param>
        /// <param name="preActions">List of tasks to be executed before uninstallation of the package</param>
        /// <param name="postActions">List of tasks to be executed after uninstallation of the package</param>
        /// <param name="hostRepositoryLocation">The actual location where the installation packages are located (local path)</param>
        public WMIPackageUnInstallerTask(Package.Package package, HostInfo hostInfo, List<Task> preActions, List<Task> postActions, string hostRepositoryLocation) 
            : base(package, hostInfo, preActions, postActions)
        {
            if (Constants.AUDITLOG_ENABLED)
            {
                Utils.Utils.TaskLog.WMIPackageUnInstallerTaskCreated("TOKEN", _id.ToString(), GetType().ToString(), String.Empty, String.Empty, DateTime.Now, package.DisplayName, hostInfo.ToString(), hostRepositoryLocation);
            }
            _hostRepositoryLocation = hostRepositoryLocation;
        }

        /// <summary>
        /// Is the RequiresReboot flag set?
        /// </summary>
        public bool RebootRequired
        {
            get
            {
                return _rebootRequired;
            }
        }

        public string HostRepositoryLocation
        {
            get
            {
                return _hostRepositoryLocation;
            }
        }

        /// <summary>
        /// Local directory holding the log directories of the host
        /// </summary>
        protected string AppDataPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Uninstall steps are decided at run time: they are inserted only after the product check
        /// shows the product installed.
        /// </summary>
        protected override void DoRunUpdate(int currentTask)
        {
            // Products not installed need only to be cleaned up
            if (_tasks[currentTask] is WMIGetProductInfoTask)
            {
                WMIGetProductInfoTask getProductTask = _tasks[currentTask] as WMIGetProductInfoTask;
                // A product not installed gets no uninstall command; the queued cleanup tasks
                // still run.
                if (getProductTask.ProductInstalled)
                {
                    // Run uninstaller
                    string commandLine = _package.UninstallString(_repositoryAndLocationIdentifier, getProductTask.UninstallString, RemoteLogDirectoryFullName, LogFileName);
                    // Inserted at offsets 1 to 3 so process, log copy and argument file delete run
                    // in that order right after the check.
                    InsertTask(currentTask + 1, new WMIProcessTask(_hostInfo, commandLine, _package.UninstallWatchedProcesses));
                    // Copy log files from package folder to repositories "log folder"
                    Win32FileCopyDiscoveryTask copyAlreadyPossibleLogsTask = new Win32FileCopyDiscoveryTask(_hostInfo, RemoteLogDirectoryFullName, AppDataPath, true, false);
                    InsertTask(currentTask + 2, copyAlreadyPossibleLogsTask);
                    // Delete arguments file, not longer needed
                    string argumentsFileFullName = Path.Combine(_repositoryAndLocationIdentifier, "Arguments.xml");
                    Win32FileDeleteTask argumentsDeleteTask = new Win32FileDeleteTask(_hostInfo, argumentsFileFullName, false);
                    argumentsDeleteTask.ShowErrorWithWarningColor = true;
                    argumentsDeleteTask.ContinueOnError = true;
                    InsertTask(currentTask + 3, argumentsDeleteTask);
                }
            }
            // Check if the package requires a reboot
            else if (_tasks[currentTask] is WMIProcessTask)
            {
                WMIProcessTask processTask = _tasks[currentTask] as WMIProcessTask;
                // Reboot when the package always needs one and exited with 0, or on 3010 (success,
                // reboot pending).
                if ((_package.UninstallRequiresReboot && processTask.ExitStatus.Equals(0)) ||
                    processTask.ExitStatus.Equals(3010))
                {
                    // The local host cannot be rebooted mid-run, so only the flag is raised; a
                    // remote host gets a reboot task next.
                    if (NetUtils.IsLocalIPAddress(_hostInfo.HostName))
                    {
                        _rebootRequired = true;
                    }
                    else
                    {
                        InsertTask(currentTask + 1, new WMIRebooterTask(_hostInfo));
                    }
                }
            }
            // Copy log files from package folder
            else if (_tasks[currentTask] is Win32FileCopyDiscoveryTask)
            {
                // Check discovered files
                Win32FileCopyDiscoveryTask copyAlreadyPossibleLogsTask = _tasks[currentTask] as Win32FileCopyDiscoveryTask;
                // Each discovered copy task goes at currentTask + i, keeping the discovery order;
                // with 3 tasks they fill positions +1 to +3.
                for (int i = 1; i <= copyAlreadyPossibleLogsTask.Tasks.Count; i++)
                {
                    // Weird but this should keep correct order
                    InsertTask(currentTask + i, copyAlreadyPossibleLogsTask.Tasks[i - 1]);
                }
                // Delete working directory of remote installation process
                Win32FileDeleteTask installDirDeleteTask = new Win32FileDeleteTask(_hostInfo, RemoteLogDirectoryFullName, true);
                installDirDeleteTask.ShowErrorWithWarningColor = true;
                installDirDeleteTask.ContinueOnError = true;
                // The working directory delete goes after all copy tasks; with 3 copies it lands
                // at currentTask + 4.
                InsertTask(currentTask + copyAlreadyPossibleLogsTask.Tasks.Count + 1, installDirDeleteTask);
            }
        }

        protected override void PreRun()
        {
            // Turned into a real path for the host before anything below combines paths from it.
            _hostRepositoryLocation = Win32Utils.CreateRealFilePath(_hostInfo.HostName, _hostRepositoryLocation);
            _repositoryAndLocationIdentifier = Path.Combine(_hostRepositoryLocation, _package.RepositoryLocationIdentifier, _package.LocationIdentifier);
            // One timestamp names both the remote and local log directories so they match.
            string now2 = Utils.Utils.DateTimeDotNow;
            RemoteLogDirectoryFullName = Path.Combine(_hostRepositoryLocation, Constants.REPOSITORY_TEMP_LOG_DIRECTORY, now2);

            // Create remote temporary directory for log files
            AppDataPath = Utils.Utils.LocalTopDirectoryForLogDirectories(_hostInfo.HostName);
            if (!Directory.Exists(AppDataPath))
            {
                Win32Utils.CreateDirectory(AppDataPath);
            }
            LocalLogDirectoryFullName = Path.Combine(AppDataPath, now2);
            Win32NetUseTask winnetTask = new Win32NetUseTask(_hostInfo, _hostRepositoryLocation, false);
            AppendTask(winnetTask);
            foreach (DynamicFile file in _package.UninstallDynamicFiles(_repositoryAndLocationIdentifier))
            {
                // Need to save the content to temporary directory with new name to uniquely !!!
                string localFile = Path.Combine(AppDataPath, $"{Guid.NewGuid()}_{file.Name}");
                // Save (called many times!)
                Win32Utils.CreateFile(localFile, file.Data);
                string remoteFile = Path.Combine(_repositoryAndLocationIdentifier, file.Name);
                Win32FileCopyTask copyTask = new Win32FileCopyTask(_hostInfo, localFile, remoteFile, true);
                AppendTask(copyTask);
                // Delete original
                Win32FileDeleteTask deleteTask = new Win32FileDeleteTask(_hostInfo, localFile, true);
                AppendTask(deleteTask);
            }
            // The remote log directory must exist before the uninstall command writes its log
            // there.
            Win32MakeDirTask logFolderTask = new Win32MakeDirTask(_hostInfo, RemoteLogDirectoryFullName);
            AppendTask(logFolderTask);
            foreach (Task pretask in _preActions)
            {
                AppendTask(pretask);
            }

            WMIGetProductInfoTask getProductTask = new WMIGetProductInfoTask(_package, _hostInfo);
            AppendTask(getProductTask);
            foreach (Task posttask in _postActions)
            {
                AppendTask(posttask);
            }

            // Closing the share is queued last; tasks inserted later at run time come before it.
            winnetTask = new Win32NetUseTask(_hostInfo, _hostRepositoryLocation, true);
            AppendTask(winnetTask);
        }

        public override string LogFileName
        {
            get
            {
                return "uninstall.log";
            }
        }
    }
}
