using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
	/// <summary>
	/// Runs a number of pre actions followed by a number of post actions. 
	/// Those have to be passed in on the constructor and are merely run as sub tasks of this task. The tasks will also be aborted when this one is aborted.
	/// Only install using WMI if process information can be fetched and information on the installer process is recorded.
	/// Supportes WMI task aborts by aborting the active child (WMIProcessTask).
	/// </summary>
	public class WMIPackageInstallerTask : PackageInstallerTask
	{
		protected bool _rebootRequired;
		protected string _hostRepositoryLocation;

		/// <summary>
		/// PackageInstallerTask relies on the standard process run with console output redirection. this task 
		/// installs a package using WMI to spawn a process on the remote host. 
		/// PackageInstallerTask has this general behavior:
		/// Upon successful installation it performs the specified postActions in this order, but the postActions may fail with warnings.
		/// Upon failed installation it does not perform the postActions.
		/// Upon success it checks if a reboot of the host is required and performs the neccessary operation.
		/// Will fail is no dynamic products file or ini is found or if rebbot is required, but failes.
		/// Results in warning if installation had warnings, postActions gave warnings or package was already installed
		/// 
		/// Only supports creating local process from process spawned on package repository host. No copying of the executable itself is taken care of.
		/// </summary>
		/// <param name="package">Vital part of this task responsibility</param>
		/// <param name="preActions">Actions to perform before the installation</param>
		/// <param name="postActions"></param>
		public WMIPackageInstallerTask(Package.Package package, HostInfo hostInfo, List<Task> preActions, List<Task> postActions, string hostRepositoryLocation)
			: base(package, hostInfo, preActions, postActions)
		{
			if (Constants.AUDITLOG_ENABLED)
				Utils.Utils.TaskLog.WMIPackageInstallerTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, package.DisplayName, hostInfo.ToString(), hostRepositoryLocation);

			_hostRepositoryLocation = hostRepositoryLocation;
		}

		/// <summary>
		/// Was set during running of this task after the successful installation
		/// </summary>
		public bool RebootRequired
		{
			get
			{
				return _rebootRequired;
			}
		}

		/// <summary>
		/// The PackageInstallerTask (base) puts logs here. It is furthered by the server, but at some point it may have
		/// to be copied from this location to another location on the same host.
		/// </summary>
		public string LocalRepositoryLocation
		{
			get
			{
				return _hostRepositoryLocation;
			}
		}

		protected override void DoRunUpdate(int currentTask)
		{
			// Runs after each child task completes; inspects its result and may insert follow-up
			// tasks.
			if (_tasks[currentTask] is WMIProcessTask)
			{
				var wmiProcessInstallerTask = (_tasks[currentTask] as WMIProcessTask);

				// Reboots when the package always requires it and the install succeeded, or when
				// the installer returned 3010. A 3011 result does not trigger a reboot.
				if ((_package.InstallRequiresReboot && (wmiProcessInstallerTask.ExitStatus.Equals(0))) || wmiProcessInstallerTask.ExitStatus.Equals(3010))
				{
					if (NetUtils.IsLocalIPAddress(_hostInfo.HostName))
					{
						// The local host cannot be rebooted from here, so only the flag is set for
						// the caller.
						_rebootRequired = true;
					}
					else
					{
						// Inserted directly after the installer so the reboot happens before the
						// remaining tasks run.
						InsertTask(currentTask + 1, new WMIRebooterTask(_hostInfo));
					}
				}
				// Without a trustworthy exit code, product presence is checked instead; the check
				// is appended at the end, after post actions.
				if (!wmiProcessInstallerTask.ExitStatusValid)
				{
					// get the product installation info to check if the product is truely installed since
					// we don't know the process exit code - had been the case for connect pack due 
					// to an invalid process exit code
					var getProductInfoTask = new WMIGetProductInfoTask(_package, _hostInfo);
					AppendTask(getProductInfoTask);
				}
			}
			else if (_tasks[currentTask] is WMIGetProductInfoTask)
			{
				if (!((_tasks[currentTask] as WMIGetProductInfoTask).ProductInstalled))
				{
					throw new SoftwareManagerNotInstalledException(_package.DisplayName + " installation did not report error, but the product was not installed");
				}
			}
			else if (_tasks[currentTask] is Win32FileCopyDiscoveryTask)
			{
				var task = (_tasks[currentTask] as Win32FileCopyDiscoveryTask);

				// The discovered copy tasks are inserted in order right after the discovery task,
				// ahead of the remaining queued tasks.
				for (var i = 1; i <= task.Tasks.Count; i++)
				{
					InsertTask(currentTask + i, task.Tasks[i - 1]);
				}
			}
		}

		/// <summary>
		/// This is the data path: derived from current userid and host that is to be installed. 
		/// This path is a root for log directories.
		/// </summary>
		protected string AppDataPath { get; private set; }

		protected string RepositoryAndLocationIdentifier { get; private set; }


		/// <summary>
		/// 	Separate the pre tasks and post tasks only for easier overridable options.
		/// </summary>
		protected override void PreRun()
		{
			// Must run first: every path below is derived from the resolved repository location.
			_hostRepositoryLocation = Win32Utils.CreateRealFilePath(_hostInfo.HostName, _hostRepositoryLocation);
			RepositoryAndLocationIdentifier = Path.Combine(_hostRepositoryLocation, _package.RepositoryLocationIdentifier, _package.LocationIdentifier);
			// The same time string names both the remote and the local log directories so they can
			// be paired.
			var timeString = Utils.Utils.DateTimeDotNow;
			RemoteLogDirectoryFullName = Path.Combine(_hostRepositoryLocation, Constants.REPOSITORY_TEMP_LOG_DIRECTORY, timeString);
			AppDataPath = Utils.Utils.LocalTopDirectoryForLogDirectories(_hostInfo.HostName);
			if (!Directory.Exists(AppDataPath))
			{
				Win32Utils.CreateDirectory(AppDataPath);
			}
			LocalLogDirectoryFullName = Path.Combine(AppDataPath, timeString);
			// Order matters: files, directory and existence checks, then install, then post
			// actions.
			PreRunPreInstall();
			PreRunInstall();
			PreRunPostInstall();
		}

		/// <summary>
		/// For easier overriding
		/// </summary>
		protected virtual void PreRunPreInstall()
		{
			// Copy all files from the DynamicFiles method to the installer directory.
			// Use the Guid to make sure repository and local file don't get mixed up
			foreach (var file in _package.InstallDynamicFiles(RepositoryAndLocationIdentifier))
			{
				// The GUID prefix keeps staged local files from colliding when names repeat.
				var localFileName = Path.Combine(AppDataPath, Guid.NewGuid() + "_" + file.Name);
				Win32Utils.CreateFile(localFileName, file.Data);
				var repositoryFileName = Path.Combine(RepositoryAndLocationIdentifier, file.Name);
				var copyTask = new Win32FileCopyTask(_hostInfo, localFileName, repositoryFileName, true);
				AppendTask(copyTask);
				var deleteTask = new Win32FileDeleteTask(_hostInfo, localFileName, true);
				AppendTask(deleteTask);
			}

			// By default we ALWAYS make tempdir directory
			var mkdirTask = new Win32MakeDirTask(_hostInfo, RemoteLogDirectoryFullName);
			AppendTask(mkdirTask);

			var fileExistsTask = new Win32FileExistsTask(_hostInfo, Path.Combine(RepositoryAndLocationIdentifier, _package.PrimaryFile));
			AppendTask(fileExistsTask);
			foreach (var secondaryFile in _package.SecondaryFiles)
			{
				fileExistsTask = new Win32FileExistsTask(_hostInfo, Path.Combine(RepositoryAndLocationIdentifier, secondaryFile));
				AppendTask(fileExistsTask);
			}

			foreach (var action in _preActions)
			{
				AppendTask(action);
			}
		}

		/// <summary>
		/// For easier overriding
		/// Causes the installation.
		/// </summary>
		protected virtual void PreRunInstall()
		{
			var installString = _package.InstallString(RepositoryAndLocationIdentifier, RemoteLogDirectoryFullName, LogFileName);
			var installWMITask = new WMIProcessTask(_hostInfo, installString, _package.InstallWatchedProcesses);
			AppendTask(installWMITask);
			// Copies installer logs back before the remote log directory is deleted; a failed
			// delete only warns.
			var copyTask = new Win32FileCopyDiscoveryTask(_hostInfo, RemoteLogDirectoryFullName, AppDataPath, true, false);
			AppendTask(copyTask);
			var deleteRemoteTask = new Win32FileDeleteTask(_hostInfo, RemoteLogDirectoryFullName, true);
			deleteRemoteTask.ShowErrorWithWarningColor = true;
			deleteRemoteTask.ContinueOnError = true;
			AppendTask(deleteRemoteTask);
		}

		/// <summary>
		/// For easier overriding
		/// </summary>
		protected virtual void PreRunPostInstall()
		{
			foreach (var action in _postActions)
			{
				AppendTask(action);
			}
		}

		/// <summary>
		/// For easier overriding
		/// </summary>
		public override string LogFileName
		{
			get
			{
				return "install.log";
			}
		}
	}
}
