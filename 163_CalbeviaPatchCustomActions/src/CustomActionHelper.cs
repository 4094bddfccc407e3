/*
 * Provides the shared steps that the per-product custom actions call. These map a product name to
 * its action object, stop and restart Windows services found through WMI by executable path,
 * signal and relaunch tray controllers, and switch IIS application pools. StopWindowsService
 * writes each service's prior status into a session property named after the service, and
 * StartWindowsService reads that property back. A stop must therefore run earlier in the same
 * session for a restart to follow the remembered status. Progress text goes to the installer as
 * ActionData messages, and IIS details go to Trace.
 */
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Threading;

namespace Calbevia.Patch.CustomActions
{
    /// <summary>
    /// Helper methods shared by the custom actions
    /// </summary>
    public static class CustomActionHelper
    {
        #region Constants

        /// <summary>
        /// Prefix placed before the text of every ActionData message that LogSessionData sends.
        /// </summary>
        public const string PatchInstallerCustomActionData = "[PI_CA_DATA]";
        /// <summary>
        /// Session property that, when non-empty, makes StartWindowsService start every found
        /// service, whatever status was remembered for it.
        /// </summary>
        const string ForceServiceStateName = "FORCE_SERVICE_STATE";

        #endregion

        #region Constructors

        /// <summary>
        /// Static ctor
        /// </summary>
        static CustomActionHelper()
        {
            // One shared instance per product, created once. A parsed ProductName without an entry
            // here, such as NotSelected, makes GetByName throw.
            ProductInstallersCustomActions = new Dictionary<ProductName, ICustomAction>()
            {
                {ProductName.ManagementServer, new ManagementServerInstallerCustomAction()},
                {ProductName.RecordingServer, new RecorderServiceInstallerCustomAction()},
                {ProductName.MobileServer, new MobileServerInstallerCustomAction()},
                {ProductName.EventServer, new EventServerInstallerCustomAction()},
                {ProductName.ManagementClient, new ManagementClientInstallerCustomAction()},
                {ProductName.SmartClient, new SmartClientInstallerCustomAction()}
            };
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Maps each product to its custom action
        /// </summary>
        static readonly Dictionary<ProductName, ICustomAction> ProductInstallersCustomActions;

        #endregion

        /// <summary>
        /// Returns the corresponding ProcessInstallerCustomAction or throws an exception
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static ICustomAction GetByName(string name)
        {
            ProductName productName;

            // Parsing ignores case and also accepts numeric text, so "recordingserver" and "2"
            // both give RecordingServer. "NotSelected" or "0" parse, but then fail the dictionary
            // lookup below.
            if (!Enum.TryParse(name, true, out productName))
            {
                throw new ArgumentException(name + " does not have matching custom action key!", nameof(name));
            }

            ICustomAction customAction;

            if (!ProductInstallersCustomActions.TryGetValue(productName, out customAction))
            {
                throw new ArgumentException(name + " does not have IProcessAction interface implemented!", nameof(name));
            }

            return customAction;
        }

        /// <summary>
        /// Finds windows service
        /// </summary>
        /// <param name="executables"></param>
        /// <returns></returns>
        static IEnumerable<ServiceController> GetServiceControllers(Session session, params string[] executables)
        {
            // The list is created before the try so the finally block can log what was found even
            // on failure. Each returned controller is owned by the caller, which must dispose it.
            List<ServiceController> services = new List<ServiceController>();

            try
            {
                foreach (var executable in executables)
                {
                    session.Log("GetServiceControllers: Look for service/s by executable name: " + executable);

                    // Backslashes and single quotes are escaped for the quoted WQL literal, so a
                    // fragment such as a\b is sent as a\\b. A null entry becomes empty, and the
                    // pattern then matches any service with a path.
                    var escapedExecutable = (executable ?? string.Empty).Replace(@"\", @"\\").Replace("'", @"\'");
                    // LIKE with % on both sides is a substring test on the service's command line,
                    // so one executable name can yield several services.
                    string query = "SELECT Name FROM Win32_Service WHERE (PathName LIKE '%" + escapedExecutable + "%')";
                    ManagementScope scope = new ManagementScope(@"\\.\root\cimv2");
                    scope.Connect();
                    using (var searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query)))
                    using (var results = searcher.Get())
                    {
                        foreach (var result in results)
                        {
                            var serviceName = result["Name"].ToString();
                            session.Log("GetServiceControllers: Processing Service Name: " + serviceName);

                            var service = new ServiceController(serviceName);

                            // Disabled services are dropped and disposed here, so callers never
                            // try to start or stop them.
                            if (service.StartType == ServiceStartMode.Disabled)
                            {
                                session.Log("GetServiceControllers: Processing Service Name: " + serviceName + ", Ignoring Disabled Service!");
                                service.Dispose();
                                continue;
                            }

                            services.Add(service);
                        }

                    }
                }

                return services;
            }
            catch (Exception ex)
            {
                session.Log($"{nameof(GetServiceControllers)}:Error: {ex}");
                throw;
            }
            finally
            {
                session.Log("GetServiceControllers:Found Services: " + string.Join(", ", services.Select(c => c.DisplayName)));
            }
        }

        /// <summary>
        /// Starts windows service
        /// </summary>
        /// <param name="executableNames">Names of executables for the windows service</param>
        /// <returns></returns>
        public static bool StartWindowsService(Session session, params string[] executableNames)
        {
            // Each controller is disposed by the using block once its service has been handled.
            foreach (var serviceController in GetServiceControllers(session, executableNames))
            {
                using (serviceController)
                {
                    // Holds the status text that StopWindowsService saved under the service name
                    // earlier in this session. An empty or unrecognised value leaves knownStatus
                    // false.
                    var serviceControllerStatus = session[serviceController.ServiceName];
                    var forceServiceState = session[ForceServiceStateName];

                    session.LogSessionData("Start Service: " + serviceController.ServiceName);

                    ServiceControllerStatus status;
                    var knownStatus = Enum.TryParse(serviceControllerStatus, true, out status);

                    session.Log("StartWindowsService : Processing Service Name:  " + serviceController.ServiceName +
                                " , Status: ");

                    // A service is started when forcing is requested, when no usable status was
                    // saved, or when it was Running or StartPending before the stop. Any other
                    // saved status, such as Stopped, leaves the service untouched.
                    if (!string.IsNullOrEmpty(forceServiceState) ||
                        !knownStatus ||
                        status == ServiceControllerStatus.Running ||
                        status == ServiceControllerStatus.StartPending)
                    {
                        session.Log("StartWindowsService: Processing Service Name: " + serviceController.ServiceName +
                                    " -> Starting");
                        // Start is skipped for a service that is already running or starting, but
                        // the wait below still runs for it.
                        if (serviceController.Status != ServiceControllerStatus.Running && serviceController.Status != ServiceControllerStatus.StartPending)
                        {
                            serviceController.Start();
                        }

                        // WaitForStatus throws if the service is not Running within one minute,
                        // and that exception leaves the remaining services unprocessed.
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
                    }
                }
            }

            // True is returned whenever no exception escapes, so failures surface only as
            // exceptions.
            return true;
        }

        public static bool StopWindowsService(Session session, params string[] executableNames)
        {
            // The current status is saved under the service name before stopping, so
            // StartWindowsService later restarts only what was running. A service that is already
            // stopped is saved as Stopped.
            foreach (var serviceController in GetServiceControllers(session, executableNames))
            {
                using (serviceController)
                {
                    //Remember service status...
                    session[serviceController.ServiceName] = serviceController.Status.ToString();

                    session.LogSessionData("Stop Service: " + serviceController.ServiceName);

                    session.Log("StopWindowsService: Processing Service Name:  " + serviceController.ServiceName +
                                " , Status: ");

                    // Stopped and StopPending services are left alone. For any other state, Stop
                    // is sent and the call blocks for up to one minute, throwing on timeout.
                    if (serviceController.Status != ServiceControllerStatus.Stopped &&
                        serviceController.Status != ServiceControllerStatus.StopPending)
                    {

                        session.Log("StopWindowsService: Processing Service Name: " + serviceController.ServiceName +
                                    " -> Stopping");

                        serviceController.Stop();

                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));

                    }
                    else
                    {
                        session.Log("StopWindowsService: Processing Service Name: " + serviceController.ServiceName +
                                    " -> The service is already stopped!");
                    }
                }
            }

            return true;
        }

        public static bool StartTrayController(Session session, string executableName, string installLocation)
        {
            // Both arguments are checked before the try, so empty values throw to the caller
            // instead of being logged.
            if (string.IsNullOrEmpty(installLocation))
            {
                throw new ArgumentNullException(nameof(installLocation));
            }

            if (string.IsNullOrEmpty(executableName))
            {
                throw new ArgumentNullException(nameof(executableName));
            }

            var executablePath = Path.Combine(installLocation, executableName);
            session.Log($"{nameof(StartTrayController)}: TrayController location: " + executablePath);

            try
            {
                // A missing executable is not an error: nothing is launched and the method still
                // returns true.
                if (File.Exists(executablePath))
                {
                    session.Log($"{nameof(StartTrayController)}: BEGIN");

                    // Shell execution launches the tray program as a separate process, and this
                    // method does not wait for it.
                    var fileName = new ProcessStartInfo(executablePath)
                    {
                        UseShellExecute = true
                    };
                    Process.Start(fileName);

                    session.Log($"{nameof(StartTrayController)}: TrayController started");
                }
            }
            catch (Exception ex)
            {
                // Launch failures are only logged, so the result is true in every case that does
                // not throw above.
                session.Log($"{nameof(StartTrayController)}: Error={ex})");
            }
            finally
            {
                session.Log($"{nameof(StartTrayController)}: END");
            }

            return true;
        }

        public static bool StopTrayController(Session session, string executableName, string globalMutexName)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            session.Log($"{nameof(StopTrayController)}: BEGIN");

            // Initialised before the try so the catch can name the handle in its log.
            var eventName = string.Empty;

            try
            {
                eventName = globalMutexName;

                // The name opens an existing named event, and Set signals it. If no such event
                // exists, nothing is signalled and true is still returned. executableName only
                // appears in the log.
                if (EventWaitHandle.TryOpenExisting(eventName, out var eventWaitHandle))
                {
                    eventWaitHandle?.Set();
                    session.Log("StopTrayController: Stop " + executableName + ", Done!");
                }

                return true;
            }
            catch (Exception ex)
            {
                session.Log(
                    $"{nameof(StopTrayController)}: Error processing EventWaitHandle [{eventName}], Error={ex})");
                // Only an exception from opening or signalling the event produces false.
                return false;
            }
            finally
            {
                session.Log($"{nameof(StopTrayController)}: END");
            }
        }

        /// <summary>
        /// For each IIS pool whose name contains a fixed substring, ignoring case, this sends Start
        /// or Stop and waits for the state. Each pool gets its own timeOut budget, so five minutes
        /// with three matching pools can take about fifteen minutes. An error outside the per-pool
        /// retries is traced, not thrown.
        /// </summary>
        public static void ChangeIISAppPoolsState(Session session, ObjectState requiredState, TimeSpan timeOut)
        {
            try
            {
                using (var serverManager = new ServerManager())
                {
                    var appPools = serverManager.ApplicationPools.Where(p => p.Name.IndexOf("VideoOS", StringComparison.OrdinalIgnoreCase) != -1);

                    foreach (var appPool in appPools)
                    {
                        // Captured only for the timing trace at the end.
                        var originalState = appPool.State;
                        var sw = Stopwatch.StartNew();

                        // First loop: it retries the command one second after each failure until
                        // the command is issued or the pool's time runs out. The body runs at
                        // least once, even with a zero timeOut.
                        do
                        {
                            try
                            {
                                // A pool already in the target state leaves at once, and the
                                // polling loop below then ends on its first check.
                                if (appPool.State == requiredState)
                                {
                                    Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:{appPool.Name}:Already in [{requiredState}] state! =>");
                                    break;
                                }

                                Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:{appPool.Name}:Changing state to [{requiredState}] =>");
                                session.LogSessionData($"{appPool.Name}:Changing state to [{requiredState}]");

                                switch (requiredState)
                                {
                                    case ObjectState.Started:
                                        {
                                            appPool.Start();
                                            break;
                                        }

                                    case ObjectState.Stopped:
                                        {
                                            appPool.Stop();
                                            break;
                                        }

                                    //Not implemented operations
                                    default:
                                        {
                                            // Any other requested state throws here. The exception
                                            // is caught below and the attempt repeats every second
                                            // until the timeout, without changing the pool.
                                            throw new InvalidOperationException();
                                        }
                                }
                                // Leaves the retry loop once Start or Stop returns without
                                // throwing, although the state may still be changing.
                                break;
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:{appPool.Name}:Error: {ex}");
                                Thread.Sleep(1000);
                                Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:" + appPool.Name + ":Trying again...");
                                session.LogSessionData($"{appPool.Name}:Changing state to [{requiredState}], {ex.Message}. Trying again...");
                            }
                        }
                        while (sw.ElapsedMilliseconds < timeOut.TotalMilliseconds);

                        // Second loop: it polls every 100 ms until the pool reports the target
                        // state or the same stopwatch passes timeOut, for example 300000 ms for
                        // five minutes.
                        do
                        {
                            Thread.Sleep(100);
                        }
                        while (!(sw.ElapsedMilliseconds >= timeOut.TotalMilliseconds || appPool.State == requiredState));

                        Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:{appPool.Name}:({originalState}=>{requiredState}) {Convert.ToSingle(sw.ElapsedMilliseconds) / 1000:F3} s");
                        sw.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:Error: {ex}");
            }
        }

        /// <summary>
        /// Extension used by the service and pool methods to send progress text to the installer as
        /// an ActionData message, prefixed with PatchInstallerCustomActionData.
        /// </summary>
        static void LogSessionData(this Session session, string msgData)
        {
            var record = new Record(PatchInstallerCustomActionData + msgData);
            session.Message(InstallMessage.ActionData, record);
        }
    }
}
