using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Utils.Logger.Messages;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Intalls a package with the use of a service.
    /// </summary>
    public class SvcWMIPackageInstallerTask : WMIPackageInstallerTask
    {
        /// <summary>
        /// Name of the service to be created and started.
        /// </summary>
        public const string SOFTWARE_MANAGER_DEPLOYMENT_SERVICE = "SoftwareManagerDeploymentService";

        /// <summary>
        /// How many exit code tasks are run (should not be more than 1).
        /// </summary>
        private int _exitCodeTaskCount;

        /// <summary>
        /// Constructor for an WMI package installer task.
        /// </summary>
        /// <param name="package">Package holding the installable</param>
        /// <param name="hostInfo">Information about the installation host</param>
        /// <param name="preActions">List of tasks to be executed before installation of the package</param>
        /// <param name="postActions">List of tasks to be executed after installation of the package</param>
        /// <param name="localRepositoryLocation">Path to host repository, f.e. C:\DRARIVEL\SoftwareManagerRepository</param>
        public SvcWMIPackageInstallerTask(Package.Package package, HostInfo hostInfo, List<Task> preActions, List<Task> postActions, string localRepositoryLocation)
            : base(package, hostInfo, preActions, postActions, localRepositoryLocation)
        {
            if (Constants.AUDITLOG_ENABLED)
            {
                Utils.Utils.TaskLog.SvcWMIPackageInstallerTaskCreated("TOKEN", _id.ToString(), GetType().ToString(), String.Empty, String.Empty, DateTime.Now, package.DisplayName, hostInfo.ToString(), localRepositoryLocation);
            }
        }

        /// <summary>
        /// Create command XML that is executed by the service.
        /// </summary>
        /// <param name="command">The command name to be executed in the service executable</param>
        /// <param name="parameters">The name and value pairs that are the command parameters</param>
        /// <returns>String containing the full XML</returns>
        private string CreateCommandXml(string command, KeyValuePair<string, string>[] parameters)
        {
            // The XML is built in memory and returned as a string so a later file-write task can
            // place it on the host as the service's command file.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;
                // UTF8 encoding on XmlWriter emits a byte order mark; the StreamReader below is
                // also UTF8, so it detects and drops it from the returned string.
                using (XmlWriter writer = XmlWriter.Create(memoryStream, settings))
                {
                    // The root element carries the service name, so the command file is tied to
                    // this one service.
                    writer.WriteStartElement($"{SOFTWARE_MANAGER_DEPLOYMENT_SERVICE}");
                    writer.WriteElementString("Command", command);
                    writer.WriteStartElement("Parameters");
                    // Parameter names may repeat, as with several "watchedProcess" entries, so
                    // they are written as a list rather than a map.
                    foreach (var pair in parameters)
                    {
                        writer.WriteStartElement("Parameter");
                        writer.WriteElementString("Name", pair.Key);
                        writer.WriteElementString("Value", pair.Value);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // Flush before rewinding, or buffered output would be missing from what is
                    // read back.
                    writer.Flush();
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    StreamReader sr = new StreamReader(memoryStream, Encoding.UTF8);
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Overrides reboot handling: the reboot decision is driven by the exit code file the
        /// service writes, not by a process task.
        /// </summary>
        protected override void DoRunUpdate(int currentTask)
        {
            // Changes the standard behavior of performing reboot only when install via service
            // since the exit status of the service should be returned and handled within us.
            if (_tasks[currentTask] is Win32FileReadExitCodeTask)
            {
                // First call is for preInstall check, discard
                if (_exitCodeTaskCount < 1)
                {
                    // PreRunInstall queues two exit code reads; this counter skips the first,
                    // which follows the logon-right command, and treats only a later one as the
                    // install result.
                    _exitCodeTaskCount++;
                }
                else
                {
                    Win32FileReadExitCodeTask exitCodeTask = _tasks[currentTask] as Win32FileReadExitCodeTask;
                    // A reboot follows either a package that always needs one and exited with 0,
                    // or an exit code of 3010, which Windows Installer uses for success with a
                    // reboot pending.
                    if ((_package.InstallRequiresReboot && exitCodeTask.ExitCode.Equals(0)) ||
                        exitCodeTask.ExitCode.Equals(3010))
                    {
                        // The local machine cannot reboot itself mid-run, so the flag is raised
                        // for the caller; a remote host gets a reboot task right after this one.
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
            }
            else
            {
                // Run the parent implementation. It handles the install checks for us.
                base.DoRunUpdate(currentTask);
            }
        }

        /// <summary>
        /// The .NET check and share connection are queued ahead of the parent's pre-install tasks,
        /// so they run first.
        /// </summary>
        protected override void PreRunPreInstall()
        {
            WMIDotNetCheckTask dotNetTask = new WMIDotNetCheckTask(_hostInfo, DotNetVersions.version451);
            AppendTask(dotNetTask);
            Win32NetUseTask winnetTask = new Win32NetUseTask(_hostInfo, _hostRepositoryLocation, false);
            AppendTask(winnetTask);
            // Run the parent implementation too
            base.PreRunPreInstall();
        }

        protected override void PreRunInstall()
        {
            // Reset so a rerun of the install again skips its first exit code read.
            _exitCodeTaskCount = 0;
            // Copy service executable (it might already exist)
            string serviceLocalExeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The service executable is taken from beside the running assembly and copied into the
            // host repository, overwriting any earlier copy.
            string serviceLocalExe = Path.Combine(serviceLocalExeDir, $"{SOFTWARE_MANAGER_DEPLOYMENT_SERVICE}.exe");
            string serviceRemoteExe = Path.Combine(_hostRepositoryLocation, $"{SOFTWARE_MANAGER_DEPLOYMENT_SERVICE}.exe");
            Win32FileCopyTask copyExecutableTask = new Win32FileCopyTask(_hostInfo, serviceLocalExe, serviceRemoteExe, true);
            AppendTask(copyExecutableTask);
            // Create service
            WMICreateServiceTask createServiceTask = new WMICreateServiceTask(SOFTWARE_MANAGER_DEPLOYMENT_SERVICE, serviceRemoteExe, _hostInfo, null);
            AppendTask(createServiceTask);
            // Create service command file
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            parameters.Add(new KeyValuePair<string, string>("username", _hostInfo.ShortAccountName));
            string commandXml = CreateCommandXml("ADDLOGONASSERVICEUSER", parameters.ToArray());
            string commandFileFullName = Path.Combine(_hostRepositoryLocation, $"{SOFTWARE_MANAGER_DEPLOYMENT_SERVICE}_Command.xml");
            Win32FileWriteTask fileWriteTask = new Win32FileWriteTask(commandXml, commandFileFullName);
            AppendTask(fileWriteTask);
            // Start service
            WMIStartServiceTask startServiceTask = new WMIStartServiceTask(SOFTWARE_MANAGER_DEPLOYMENT_SERVICE, _hostInfo);
            AppendTask(startServiceTask);
            // Wait for service to complete
            WMIWaitForServiceStatusTask svcUserLogonStatusTask = new WMIWaitForServiceStatusTask(SOFTWARE_MANAGER_DEPLOYMENT_SERVICE, _hostInfo, "Deleted");
            AppendTask(svcUserLogonStatusTask);
            // Read exit code file
            string serviceResultFileFullName = Path.Combine(_hostRepositoryLocation, $"{SOFTWARE_MANAGER_DEPLOYMENT_SERVICE}_ExitCode.txt");
            Win32FileReadExitCodeTask readExitCodeTask = new Win32FileReadExitCodeTask(serviceResultFileFullName);
            readExitCodeTask.ShowErrorWithWarningColor = false;
            // The exit code of this first run is only read, not allowed to stop the chain.
            readExitCodeTask.ContinueOnError = true;
            AppendTask(readExitCodeTask);
            // Stop service, need to recreate with impersonation information
            createServiceTask = new WMICreateServiceTask(SOFTWARE_MANAGER_DEPLOYMENT_SERVICE, serviceRemoteExe, _hostInfo, _hostInfo);
            AppendTask(createServiceTask);
            // Create service command file
            string commandLine = _package.InstallString(RepositoryAndLocationIdentifier, RemoteLogDirectoryFullName, LogFileName);
            // Package needs parameters for command execution
            parameters = new List<KeyValuePair<string, string>>();
            parameters.Add(new KeyValuePair<string, string>("commandline", commandLine));
            foreach (string watchedProcess in _package.InstallWatchedProcesses)
            {
                parameters.Add(new KeyValuePair<string, string>("watchedProcess", watchedProcess));
            }

            // The same command file path is overwritten with the EXECUTE command for the second
            // run.
            fileWriteTask = new Win32FileWriteTask(CreateCommandXml("EXECUTE", parameters.ToArray()), commandFileFullName);
            AppendTask(fileWriteTask);
            // Start service
            startServiceTask = new WMIStartServiceTask(SOFTWARE_MANAGER_DEPLOYMENT_SERVICE, _hostInfo);
            AppendTask(startServiceTask);
            // Wait for service to complete
            svcUserLogonStatusTask = new WMIWaitForServiceStatusTask(SOFTWARE_MANAGER_DEPLOYMENT_SERVICE, _hostInfo, "Deleted");
            AppendTask(svcUserLogonStatusTask);
            // Copy already possible log files
            Win32FileCopyDiscoveryTask copyAlreadyPossibleLogsTask = new Win32FileCopyDiscoveryTask(_hostInfo, RemoteLogDirectoryFullName, AppDataPath, true, false);
            AppendTask(copyAlreadyPossibleLogsTask);
            // Delete working directory of remote installation process
            Win32FileDeleteTask installDirDeleteTask = new Win32FileDeleteTask(_hostInfo, RemoteLogDirectoryFullName, true);
            installDirDeleteTask.ShowErrorWithWarningColor = true;
            installDirDeleteTask.ContinueOnError = true;
            AppendTask(installDirDeleteTask);
            // Delete arguments file, not longer needed
            string argumentsFileFullName = Path.Combine(RepositoryAndLocationIdentifier, "Arguments.xml");
            Win32FileDeleteTask argumentsDeleteTask = new Win32FileDeleteTask(_hostInfo, argumentsFileFullName, false);
            argumentsDeleteTask.ShowErrorWithWarningColor = true;
            argumentsDeleteTask.ContinueOnError = true;
            AppendTask(argumentsDeleteTask);
            // Just check log
            readExitCodeTask = new Win32FileReadExitCodeTask(serviceResultFileFullName);
            readExitCodeTask.ShowErrorWithWarningColor = false;
            readExitCodeTask.ContinueOnError = true;
            AppendTask(readExitCodeTask);
        }

        protected override void PreRunPostInstall()
        {
            // Run the parent implementation first
            base.PreRunPostInstall();
            // Share connection is dropped after the parent's post-install tasks, which may still
            // use it.
            Win32NetUseTask winnetTask = new Win32NetUseTask(_hostInfo, _hostRepositoryLocation, true);
            AppendTask(winnetTask);
        }
    }
}
