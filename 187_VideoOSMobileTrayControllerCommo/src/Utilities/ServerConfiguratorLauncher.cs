/*
 * Starts the Server Configurator executable found next to this assembly and exposes its exit as a
 * task. The path is rebuilt from the executing assembly's folder on each access, and the task
 * completes with the process exit code or with 0 when the executable is absent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    internal class ServerConfiguratorLauncher
    {
        private const string ServerConfiguratorRelativePath = @"\..\Server Configurator\ServerConfigurator.exe";

        public static string ServerConfiguratorPath
        {
            get
            {
                // Resolved from the executing assembly's directory: for an assembly in X\Tray, the
                // result is X\Server Configurator\ServerConfigurator.exe.
                var serverConfiguratorPath = Path.GetFullPath(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                    + ServerConfiguratorRelativePath
                    );

                return serverConfiguratorPath;
            }
        }

        public static bool ServerConfiguratorExists
        {
            get { return File.Exists(ServerConfiguratorPath); }
        }

        public static Task<int> RunServerConfiguratorAsync()
        {
             // A null args array reaches CreateServerConfiguratorProcess, which then leaves
             // Arguments unset.
             return RunServerConfiguratorAsync(args: null);
        }

        public static Task<int> RunServerConfiguratorAsync(params string[] args)
        {
            var tcs = new TaskCompletionSource<int>();
            var process = CreateServerConfiguratorProcess(args);

            if (process != null) //process is null in case the server configurator doesn't exist
            {
                // Without EnableRaisingEvents, Exited would not fire and the task would never
                // complete.
                process.EnableRaisingEvents = true;
                process.Exited += (sender, eventArgs) =>
                {
                    // ExitCode is read before Dispose; the reverse order would fail.
                    tcs.SetResult(process.ExitCode);

                    process.Dispose();
                };

                process.Start();
            }
            else
            {
                // A missing configurator completes with 0, the same value as a normal exit code of
                // 0.
                tcs.SetResult(0);
            }

            return tcs.Task;
        }

        private static Process CreateServerConfiguratorProcess(params string[] args)
        {
            if (!ServerConfiguratorExists)
            {
                return null;
            }

            Process process = null;

            try
            {
                process = new Process();
                process.StartInfo.FileName = ServerConfiguratorPath;
                if (args != null)
                {
                    // Arguments are joined with single spaces and not quoted, so an argument
                    // containing spaces arrives split.
                    process.StartInfo.Arguments = string.Join(" ", args);
                }
            }
            catch (Exception)
            {
                process?.Dispose();
                throw;
            }
            
            return process;
        }
    }
}
