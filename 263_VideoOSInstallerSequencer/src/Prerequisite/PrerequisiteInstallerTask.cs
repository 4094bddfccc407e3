using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Installer.ProductConfig;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Sequencer.Properties;

namespace VideoOS.Installer.Sequencer.Prerequisite
{
    /// <summary>
    /// Installs a prerequisite by running its command from the folder of its package and reading
    /// the command's exit code as the product describes it.
    /// </summary>
    public class PrerequisiteInstallerTask : InstallerTask
    {
        private const int ErrorSuccessRebootRequired = 3010;

        protected ProductInstallInfo _productInfo;

        public PrerequisiteInstallerTask(string targetDir, ProductInstallInfo productInfo)
        {
            TargetDir = targetDir;
            _productInfo = productInfo;
            Id = productInfo.ProductCode;
            DisplayName = productInfo.DisplayName;
        }

        protected override void DoRun()
        {
            Init();
            InstallPrerequisites();
            NotifyObservers();
        }

        /// <summary>
        /// Shows the prerequisite as being installed, with no progress yet.
        /// </summary>
        protected void Init()
        {
            Message = string.Format(Resources.Sequencer_Installing, DisplayName);
            MaximumProgress = 100;
            CurrentProgress = 0;
            NotifyObservers();
        }

        /// <summary>
        /// Runs the command and waits for it. An exit code that the product lists as a success ends
        /// the task in Success (SuccessReboot also sets NeedsReboot); any other throws, so the task
        /// fails with the product's text for it. Without listed codes, 0 is success and 3010 is
        /// success with a restart.
        /// </summary>
        protected void InstallPrerequisites()
        {
            CommandsTypeCommand command = _productInfo.Command;
            if (command == null)
            {
                _result = TaskResult.Success;
                return;
            }

            string packageFile = Path.Combine(TargetDir, command.PackageFile);
            LogManager.Write(string.Format("Installing prerequisite '{0}': {1} {2}", DisplayName, packageFile, command.Arguments));
            int exitCode;
            using (Process process = Process.Start(new ProcessStartInfo(packageFile, command.Arguments ?? string.Empty) { UseShellExecute = false, WorkingDirectory = TargetDir }))
            {
                process.WaitForExit();
                exitCode = process.ExitCode;
            }
            LogManager.Write(string.Format("Prerequisite '{0}' exited with code {1}", DisplayName, exitCode));

            ExitCodeType listed = command.ExitCodes?.ExitCode?.FirstOrDefault(c => c.Value == exitCode) ?? command.ExitCodes?.DefaultExitCode;
            ExitCodeResult result = listed?.Result ??
                (exitCode == 0 ? ExitCodeResult.Success : exitCode == ErrorSuccessRebootRequired ? ExitCodeResult.SuccessReboot : ExitCodeResult.Fail);

            if (result == ExitCodeResult.Fail)
            {
                throw new InvalidOperationException(listed?.String ?? string.Format("{0}: {1}", DisplayName, new Win32Exception(exitCode).Message));
            }
            if (result == ExitCodeResult.SuccessReboot)
            {
                NeedsReboot = true;
            }
            CurrentProgress = MaximumProgress;
            _result = TaskResult.Success;
        }
    }
}
