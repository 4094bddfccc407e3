/*
 * Base class for actions that need administrator rights. ExecuteElevatedProcess relaunches a
 * separate administrator executable and passes the action type, the language and every parameter
 * as quoted command-line arguments. Subclasses take those strings back through their IList
 * constructors, and their Action delegate holds the work. Init stores the service name, process
 * executor and language in static fields shared by all instances, so it must run before subclasses
 * add FullServiceName or any action launches. Shared helpers stop, start and restart a Windows
 * service through a replaceable controller factory and report failures to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public abstract class ElevatedAction
    {
        protected static string FullServiceName;
        
        public static bool ShowUiMessages = true;

        /// <summary>
        /// Defaults to real Windows services; the public ServiceControllerFactory setter replaces
        /// it per instance.
        /// </summary>
        private IServiceControllerFactory<IServiceController> _serviceControllerFactory = new WindowsServiceControllerFactory();
        private static IElevateProcessExecutor _elevateProcessExecutor;
        private static string _lang;

        public abstract TrayActionType ActionType { get; }

        public IServiceControllerFactory<IServiceController> ServiceControllerFactory
        {
            get => _serviceControllerFactory;
            set => _serviceControllerFactory = value;
        }

        internal abstract Action Action { get; }
        public IList<string> Params { get; set; }

        /// <summary>
        /// A params array, which is empty for a bare base() call, is copied into a new list so that
        /// subclasses can Add to Params.
        /// </summary>
        protected ElevatedAction(params string[] actionParams)
        {
            Params = actionParams.ToList();
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy.
        /// </summary>
        protected ElevatedAction(IList<string> actionParams)
        {
            Params = actionParams;
        }

        public static void Init(string fullServiceName, IElevateProcessExecutor elevateProcessExecutor, string lang)
        {
            FullServiceName = fullServiceName;
            _elevateProcessExecutor = elevateProcessExecutor;
            _lang = lang;
        }

        public void ExecuteElevatedProcess()
        {
            // UseShellExecute together with the runas verb makes Windows ask for administrator
            // elevation before the executable starts.
            var psi = new System.Diagnostics.ProcessStartInfo
            {
                UseShellExecute = true,
                WorkingDirectory = Environment.CurrentDirectory,
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                FileName = "VideoOS.MobileServer.TrayController.Administrator.exe",
                Verb = "runas",
                Arguments = $"\"{ActionType.ToString()}\" {QuoteArgument(_lang)} {string.Join(" ", Params.Select(p => QuoteArgument(p)))}"
            };

            _elevateProcessExecutor.ExecuteElevatedProcess(psi);
        }

        /// <summary>
        /// Quotes one argument so that standard Windows command-line parsing returns it unchanged.
        /// Backslashes before a quote are doubled and the quote is escaped, and trailing
        /// backslashes are doubled because a closing quote follows. So a"b becomes "a\"b", C:\dir\
        /// becomes "C:\dir\\", and null becomes an empty quoted string.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            string escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", "$1$1\\\"");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }


        protected virtual void StopService(string serviceName)
        {
            IServiceController sc = ServiceControllerFactory.GetServiceController(serviceName);
            try
            {
                // A service that cannot accept a stop is left as it is, with no error.
                if (sc.CanStop)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as a service lookup error instead of being
                // rethrown.
                Log.Exception(ex);
                ReportErrorCannotFindDevice(serviceName);
            }
        }

        protected virtual void StartService(string serviceName)
        {
            IServiceController sc = ServiceControllerFactory.GetServiceController(serviceName);
            try
            {
                sc.Start();
                // Wait until start finish, or until the service falls back to stopped
                sc.Refresh();
                while (sc.Status != ServiceControllerStatus.Running && sc.Status != ServiceControllerStatus.Stopped)
                {
                    Thread.Sleep(250);
                    sc.Refresh();
                }
                // Ending in Stopped means the start did not succeed, so it gets the same message
                // as a missing service.
                if (sc.Status == ServiceControllerStatus.Stopped)
                    ReportErrorCannotFindDevice(serviceName);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                ReportErrorCannotFindDevice(serviceName);
            }
        }

        protected virtual void RestartService(string serviceName)
        {
            // StartService runs after StopService returns, including its wait for Stopped, and it
            // also runs when the stop failed or was skipped.
            StopService(serviceName);
            Thread.Sleep(1000);
            StartService(serviceName);
        }

        private void ReportErrorCannotFindDevice(string serviceName)
        {
            TrayUtil.ReportError(string.Format(Messages.MsgErrorFindingService, serviceName));
        }
    }
}
