using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Sequencer.Properties;

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// Registers the installed packages with the server's system configuration manager by running
    /// its registration tool (SSCMRegister.exe, part 298) from the installer's folder. Without a
    /// command the tool registers the component that args.xml beside it describes; the factory
    /// form registers the system at exeLocation under parentProcessName ("installsystem").
    /// </summary>
    public class SSRegistrationTask : InstallerTask
    {
        private readonly List<InstallerPackageType> _packages;
        private readonly string _exeLocation;
        private readonly string _parentProcessName;
        private readonly bool _isFactory;

        public SSRegistrationTask(IClMsiHandler clMsiHandler, List<InstallerPackageType> packages)
            : this(clMsiHandler, packages, null, null, false)
        {
        }

        public SSRegistrationTask(IClMsiHandler clMsiHandler, List<InstallerPackageType> packages, string exeLocation, string parentProcessName, bool isFactory)
        {
            ClMsiHandler = clMsiHandler;
            _packages = packages;
            _exeLocation = exeLocation;
            _parentProcessName = parentProcessName;
            _isFactory = isFactory;
            Id = "SSREGISTRATION";
            DisplayName = Resources.SSRegistrationTask_DisplayName;
        }

        /// <summary>
        /// A tool that ends with an exit code other than 0 fails the task.
        /// </summary>
        protected override void DoRun()
        {
            Message = DisplayName;
            MaximumProgress = 1;
            CurrentProgress = 0;
            NotifyObservers();

            string folder = _exeLocation != null ? Path.GetDirectoryName(_exeLocation) : Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string tool = Path.Combine(folder, Settings.Default.SSCMRegisterFileName);
            string arguments = _isFactory ? string.Format("installsystem \"{0}\" \"{1}\"", _exeLocation, _parentProcessName) : string.Empty;
            LogManager.Write(string.Format("Registering {0}: {1} {2}", string.Join(", ", _packages.Select(p => p.Name)), tool, arguments));

            using (Process process = Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, WorkingDirectory = folder }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(string.Format("{0} failed with exit code {1}.", DisplayName, process.ExitCode));
                }
            }

            CurrentProgress = MaximumProgress;
            NotifyObservers();
            _result = TaskResult.Success;
        }
    }
}
