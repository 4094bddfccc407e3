using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing;
using Calbevia.Patch.Bootstrapper.ManagedApplication.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services
{
    /// <summary>
    /// The state of one bootstrapper run: the product and its process action (from the bundle's
    /// ProductName variable), the setup mode, the exit code handed to the engine, and the product's
    /// running applications.
    /// </summary>
    public static class ApplicationService
    {
        /// <summary>Windows Installer's "fatal error during installation".</summary>
        private const int InstallFailure = 1603;

        private const string DebugSwitch = "-debug";

        /// <summary>
        /// The programs of each product that must not run while it is patched: its own client or
        /// its tray controllers.
        /// </summary>
        private static readonly Dictionary<ProductName, string[]> ProductApplications = new Dictionary<ProductName, string[]>
        {
            { ProductName.ManagementClient, new[] { "VideoOS.Administration" } },
            { ProductName.SmartClientX64, new[] { "Client" } },
            { ProductName.ManagementServer, new[] { "VideoOS.Server.Service.TrayController" } },
            { ProductName.RecordingServer, new[] { "VideoOS.Recorder.Service.TrayController", "VideoOS.Failover.Service.TrayController" } },
            { ProductName.EventServer, new[] { "VideoOS.Event.Server.TrayController" } },
            { ProductName.MobileServer, new[] { "VideoOS.MobileServer.TrayController" } }
        };

        public static int ExitCode { get; private set; }

        public static bool IsInSilentMode { get; set; }

        /// <summary>Set by the command line's -debug switch: the log also goes to a file.</summary>
        public static bool IsInDebugMode { get; private set; }

        public static bool IsElevated => new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);

        public static SetupMode SetupMode { get; set; }

        public static ProductName? Product { get; private set; }

        /// <summary>Null where the bundle names no product that has one.</summary>
        public static IProcessAction ProcessAction { get; private set; }

        /// <summary>The program that the process action starts again after the patch (the bundle's ProcessFileName variable).</summary>
        public static string ProcessFileName { get; private set; }

        /// <summary>The product code of an earlier patch bundle found at detection, which is removed first.</summary>
        public static string PreviousBundleTag { get; set; } = string.Empty;

        /// <summary>Settings that the process actions read at detection, such as a connection string.</summary>
        public static Dictionary<string, string> SettingsDictionary { get; } = new Dictionary<string, string>();

        public static void SetExitCode(int exitCode)
        {
            ExitCode = exitCode;
        }

        /// <summary>
        /// Reads the run's settings from the engine's variables and the command line.
        /// </summary>
        public static void SetupVariables(Engine engine, Command command)
        {
            IsInDebugMode = command.GetCommandLineArgs().Any(a => string.Equals(a, DebugSwitch, StringComparison.OrdinalIgnoreCase));
            Variables.ProductFullName = ReadVariable(engine, "ProductFullName");
            Variables.WixLogFilePath = ReadVariable(engine, "WixBundleLog");
            ProcessFileName = ReadVariable(engine, "ProcessFileName");
            Product = Enum.TryParse(ReadVariable(engine, "ProductName"), true, out ProductName product) ? product : (ProductName?)null;
            ProcessAction = Product.HasValue ? ProcessActions.GetByName(Product.Value) : null;
            if (SetupMode == SetupMode.None)
            {
                SetupMode = command.Action == LaunchAction.Uninstall ? SetupMode.Uninstall : SetupMode.Install;
            }
            Trace.WriteLine($"{nameof(SetupVariables)}: Product={Product}, SetupMode={SetupMode}, ProcessFileName={ProcessFileName}");
        }

        private static string ReadVariable(Engine engine, string name)
        {
            return engine.StringVariables.Contains(name) ? engine.StringVariables[name] : null;
        }

        /// <summary>
        /// The product's applications that run now, listed in processList.
        /// </summary>
        public static bool IsProductApplicationStillRunning(out List<Process> processList)
        {
            processList = Product.HasValue && ProductApplications.TryGetValue(Product.Value, out var names)
                ? names.SelectMany(Process.GetProcessesByName).ToList()
                : new List<Process>();
            return processList.Count > 0;
        }

        /// <summary>
        /// Without a window to ask in, the product's running applications are asked to close, and
        /// ended where they do not within ten seconds.
        /// </summary>
        public static void ProcessRunningApplications()
        {
            if (!IsProductApplicationStillRunning(out var processList))
            {
                return;
            }

            foreach (var process in processList)
            {
                Trace.WriteLine($"{nameof(ProcessRunningApplications)}: Closing {process.ProcessName} ({process.Id})");
                Variables.RunningApplication = process.ProcessName;
                if (!process.CloseMainWindow() || !process.WaitForExit(10000))
                {
                    process.Kill();
                }
            }
        }

        /// <summary>
        /// Removes the earlier patch (PreviousBundleTag) with Windows Installer, after IIS is
        /// stopped so that no web application holds its files; elevated, both run as administrator.
        /// Each result is the program's exit code, or 1603 where it cannot start.
        /// </summary>
        public static (int IisResult, int MsiResult) UninstallUpdates(bool elevated)
        {
            var iisResult = RunProgram("iisreset", "/stop", elevated);
            var msiResult = RunProgram("msiexec", $"/x {PreviousBundleTag} /qn /norestart", elevated);
            Trace.WriteLine($"{nameof(UninstallUpdates)}: {PreviousBundleTag} Elevated={elevated} IIS={iisResult} MSI={msiResult}");
            return (iisResult, msiResult);
        }

        private static int RunProgram(string fileName, string arguments, bool elevated)
        {
            try
            {
                var startInfo = new ProcessStartInfo(fileName, arguments) { UseShellExecute = elevated, CreateNoWindow = true };
                if (elevated)
                {
                    startInfo.Verb = "runas";
                }
                using (var process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{nameof(RunProgram)}: {fileName} {arguments}: {ex.Message}");
                return InstallFailure;
            }
        }

        /// <summary>
        /// Copies the bundle's log into the common application data folder, where the debug log
        /// goes too.
        /// </summary>
        public static void CopyLogs()
        {
            if (string.IsNullOrEmpty(Variables.WixLogFilePath) || !File.Exists(Variables.WixLogFilePath))
            {
                return;
            }
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "VideoOS");
            Directory.CreateDirectory(folder);
            File.Copy(Variables.WixLogFilePath, Path.Combine(folder, Path.GetFileName(Variables.WixLogFilePath)), true);
        }
    }
}
