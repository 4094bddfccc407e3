/*
 * Static helpers that Windows Installer custom actions use to quiet and restart a product around
 * an update. They handle three things: Windows services found by their executable path, IIS
 * application pools whose names contain a fixed substring, and tray controllers signalled through
 * a named event. Services are located by a WMI query over Win32_Service path names, skipping
 * disabled ones, and each returned ServiceController is disposed by the method that iterates it.
 * StopWindowsService records each service's prior status as a session property named after the
 * service, and StartWindowsService reads that same property to decide whether to start it again.
 * Progress goes to the session log and is also sent as ActionData messages carrying a fixed marker
 * prefix.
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
using Microsoft.Win32;

using ApplicationPool = Microsoft.Web.Administration.ApplicationPool;
using ObjectState = Microsoft.Web.Administration.ObjectState;
using EventWaitHandle = System.Threading.EventWaitHandle;
using EventWaitHandleRights = System.Security.AccessControl.EventWaitHandleRights;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    public static class CustomActionHelper
    {
        /// <summary>
        /// Internal, so the rest of the assembly can see the prefix that LogSessionData puts in
        /// front of every ActionData message.
        /// </summary>
        internal const string PatchInstallerCustomActionData = "[PI_CA_DATA]";
        /// <summary>
        /// Session property that, when non-empty, makes StartWindowsService start services
        /// regardless of the status recorded when they were stopped.
        /// </summary>
        private const string ForceServiceStateName = "FORCE_SERVICE_STATE";

        /// <summary>
        /// One shared instance per product, created once with the class; every GetByName call for a
        /// given ProductName returns the same object.
        /// </summary>
        private static readonly Dictionary<ProductName, ICustomAction> ProductInstallersCustomActions =
            new Dictionary<ProductName, ICustomAction>
            {
                {ProductName.ManagementServer, new ManagementServerInstallerCustomAction()},
                {ProductName.RecordingServer, new RecorderServiceInstallerCustomAction()},
                {ProductName.MobileServer, new MobileServerInstallerCustomAction()},
                {ProductName.EventServer, new EventServerInstallerCustomAction()},
                {ProductName.ManagementClient, new ManagementClientInstallerCustomAction()},
                {ProductName.SmartClientX64, new SmartClientInstallerCustomAction()},
            };

        /// <summary>
        /// Returns null for any ProductName not among the six keys above, so callers must check the
        /// result.
        /// </summary>
        public static ICustomAction GetByName(ProductName name)
        {
            ProductInstallersCustomActions.TryGetValue(name, out var installer);

            return installer; // can return null
        }

        /// <summary>
        /// Starts each enabled service whose executable path matches one of executableNames, unless
        /// the status saved by StopWindowsService says it was not running. Always returns true; a
        /// failed WMI query or an expired one-minute wait surfaces as an exception instead.
        /// </summary>
        public static bool StartWindowsService(Session session, params string[] executableNames)
        {
            IEnumerable<ServiceController> serviceControllers = GetServiceControllers(session, executableNames);

            foreach (ServiceController serviceController in serviceControllers)
            {
                using (serviceController)
                {
                    // If no status was recorded under this service name, Enum.TryParse fails and
                    // hasState is false.
                    string stateString = session[serviceController.ServiceName];
                    string forceStart = session[ForceServiceStateName];
                    session.LogSessionData("Start Service: " + serviceController.ServiceName);

                    bool hasState = Enum.TryParse(stateString, true, out ServiceControllerStatus parsedState);
                    string message = string.Join(", ", forceStart, hasState, parsedState);
                    session.Log("StartWindowsService : Processing Service Name:  " + serviceController.ServiceName + " , Status: " );

                    // Skips the service only when no force flag is set and a recorded status
                    // parses to something other than Running, except that a recorded StartPending
                    // always starts it. Examples: a recorded "Stopped" with no flag is skipped; a
                    // recorded "Running", no recorded status, or any non-empty FORCE_SERVICE_STATE
                    // all lead to a start.
                    if (!(string.IsNullOrEmpty(forceStart) && hasState && parsedState != ServiceControllerStatus.Running) || parsedState == ServiceControllerStatus.StartPending)
                    {
                        session.Log("StartWindowsService: Processing Service Name: " + serviceController.ServiceName + " -> Starting");
                        // Start throws if the service is already running or starting, so it is
                        // only called from other states; the wait below runs in either case.
                        if (serviceController.Status != ServiceControllerStatus.Running && serviceController.Status != ServiceControllerStatus.StartPending)
                        {
                            serviceController.Start();
                        }
                        // Blocks up to one minute; if Running is not reached, WaitForStatus throws
                        // a TimeoutException that ends the loop and propagates to the caller.
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Stops each enabled service whose executable path matches one of executableNames and
        /// waits up to a minute for it to stop. Always returns true unless the WMI query, Stop or
        /// the wait throws.
        /// </summary>
        public static bool StopWindowsService(Session session, params string[] executableNames)
        {
            IEnumerable<ServiceController> serviceControllers = GetServiceControllers(session, executableNames);

            foreach (ServiceController serviceController in serviceControllers)
            {
                using (serviceController)
                {
                    // Store the state prior to stopping the service.
                    session[serviceController.ServiceName] = serviceController.Status.ToString();

                    session.LogSessionData("Stop Service: " + serviceController.ServiceName);
                    session.Log("StopWindowsService : Processing Service Name:  " + serviceController.ServiceName + " , Status: ");
                    // A service that is already stopping is left alone, without waiting for it to
                    // reach Stopped.
                    if (serviceController.Status != ServiceControllerStatus.Stopped && serviceController.Status != ServiceControllerStatus.StopPending)
                    {
                        session.Log("StopWindowsService: Processing Service Name: " + serviceController.ServiceName + " -> Stopping");

                        // Stop the service.
                        serviceController.Stop();
                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
                    }
                    else
                    {
                        session.Log("StopWindowsService: Processing Service Name: " + serviceController.ServiceName + " -> The service is already stopped!");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Launches the tray controller executable from installLocation through the shell if the
        /// file exists. A missing file is skipped silently and launch errors are only logged, so
        /// the result is always true; only empty arguments throw.
        /// </summary>
        public static bool StartTrayController(Session session, string executableName, string installLocation)
        {
            if (string.IsNullOrEmpty(installLocation))
            {
                // ArgumentNullException is thrown for an empty string as well as for null.
                throw new ArgumentNullException(nameof(installLocation));
            }
            else if (string.IsNullOrEmpty(executableName))
            {
                throw new ArgumentNullException(nameof(executableName));
            }

            string trayControllerFullName = Path.Combine(installLocation, executableName);
            session.Log($"StartTrayController: TrayController location: {trayControllerFullName}");

            try
            {
                if (File.Exists(trayControllerFullName))
                {
                    session.Log("StartTrayController: BEGIN");

                    var processInfo = new ProcessStartInfo(trayControllerFullName) { UseShellExecute = true };
                    Process.Start(processInfo);

                    session.Log("StartTrayController: TrayController started");
                }
            }
            catch (Exception ex)
            {
                session.Log($"StartTrayController: Error={ex})");
            }
            finally
            {
                session.Log("StartTrayController: END");
            }

            return true;
        }

        /// <summary>
        /// Signals the tray controller by setting the existing event named globalMutexName;
        /// executableName is used only in the log. Returns true both when the event is set and when
        /// no such event exists, and false only when opening or setting it throws.
        /// </summary>
        public static bool StopTrayController(Session session, string executableName, string globalMutexName)
        {
            if (session == null)
            {
                Debug.Fail("Argument null");
                throw new ArgumentNullException(nameof(session));
            }

            session.Log("StopTrayController: BEGIN");

            string controllerMutexName = string.Empty;

            try
            {
                EventWaitHandle eventHandle = null;

                controllerMutexName = globalMutexName;
                // TryOpenExisting only opens an event that another process has already created,
                // and the Modify right is what Set requires. If no such event exists, nothing is
                // signalled.
                if (EventWaitHandle.TryOpenExisting(controllerMutexName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, out eventHandle))
                {
                    eventHandle?.Set();
                    session.Log($"StopTrayController: Stop {executableName}, Done!");
                }

                return true;
            }
            catch (Exception ex)
            {
                session.Log($"StopTrayController: Error processing EventWaitHandle [{controllerMutexName}], Error={ex})");
                return false;
            }
            finally
            {
                session.Log("StopTrayController: END");
            }
        }

        /// <summary>
        /// Moves every IIS application pool whose name contains the filter substring, in any case,
        /// to requiredState, which must be Started or Stopped. Each pool gets its own timeOut
        /// budget, shared between retrying the state change and waiting for the pool to report the
        /// new state. Errors are only traced and never reach the caller, so a pool can be left in
        /// its old state.
        /// </summary>
        public static void ChangeIISAppPoolsState(Session session, ObjectState requiredState, TimeSpan timeOut)
        {
            try
            {
                using (var serverManager = new ServerManager())
                {
                    // Lazy query; the pools are enumerated inside the using block while
                    // serverManager is still alive.
                    IEnumerable<ApplicationPool> appPools = serverManager.ApplicationPools.Where(p => p.Name.IndexOf("VideoOS", StringComparison.OrdinalIgnoreCase) != -1);
                    foreach (ApplicationPool appPool in appPools)
                    {
                        ObjectState originalState = appPool.State;
                        Stopwatch sw = Stopwatch.StartNew();
                        // Retry loop: Start or Stop is attempted once per pass, and a call that
                        // returns breaks out. A thrown error waits one second and tries again
                        // until timeOut has passed since this pool began, so a 5-minute timeOut
                        // allows at most about 300 attempts. The body runs at least once even for
                        // a zero timeOut.
                        do
                        {
                            try
                            {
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
                                        appPool.Start();
                                        break;
                                    case ObjectState.Stopped:
                                        appPool.Stop();
                                        break;
                                    default:
                                        // Any other requiredState lands in the catch below and is
                                        // retried until the timeout without changing the pool.
                                        throw new InvalidOperationException();
                                }
                                // The call returned without error; the polling loop below checks
                                // whether the pool has actually reached the state.
                                break;
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:{appPool.Name}:Error: {ex}");
                                Thread.Sleep(1000);
                                Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:{appPool.Name}:Trying again...");
                                session.LogSessionData($"{appPool.Name}:Changing state to [{requiredState}], {ex.Message}. Trying again...");
                            }
                        } while (sw.ElapsedMilliseconds < timeOut.TotalMilliseconds);

                        // wait for few ms for application pool to update the state
                        do
                        {
                            // Always sleeps at least once, then polls every 100 ms until the pool
                            // reports requiredState or the same stopwatch passes timeOut.
                            Thread.Sleep(100);
                            if (sw.ElapsedMilliseconds >= timeOut.TotalMilliseconds)
                                break;
                        } while (!(appPool.State == requiredState));
                        Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:{appPool.Name}:({originalState}=>{requiredState}) {sw.ElapsedMilliseconds / 1000f:F3} s");
                        sw.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallows failures from creating ServerManager or enumerating pools, so callers
                // carry on with their next step.
                Trace.WriteLine($"{nameof(ChangeIISAppPoolsState)}:Error: {ex}");
            }
        }

        //Methods
        private static IEnumerable<ServiceController> GetServiceControllers(Session session, params string[] executables)
        {
            // Collects controllers for every enabled service whose PathName contains any of the
            // executables; a service matching two names is added twice. Ownership passes to the
            // caller, which disposes each one.
            var serviceControllers = new List<ServiceController>();

            try
            {
                foreach (string executable in executables)
                {
                    session.Log("GetServiceControllers: Look for service/s by executable name: " + executable);

                    // The executable name is escaped before it is placed between % wildcards, so
                    // for "a_b.exe" the filter becomes PathName LIKE '%a[_]b.exe%'.
                    var query = "SELECT Name FROM Win32_Service WHERE (PathName LIKE '%" + EscapeWqlLikeValue(executable) + "%')";

                    // The WMI namespace should be used.
                    // Backslash is part of the namespace name and must be escaped by adding a second backslash.
                    var managementScope = new ManagementScope(@"\\.\root\cimv2");
                    managementScope.Connect();

                    using (var objectSearcher = new ManagementObjectSearcher(managementScope, new ObjectQuery(query)))
                    using (ManagementObjectCollection objectCollection = objectSearcher.Get())
                    {
                        foreach (ManagementBaseObject managementObject in objectCollection)
                        {
                            var serviceName = managementObject["Name"].ToString();
                            session.Log("GetServiceControllers: Processing Service Name: " + serviceName);
                            var serviceController = new ServiceController(serviceName);
                            // Disabled services cannot be started, so they are disposed here and
                            // left out of both the start and the stop paths.
                            if (serviceController.StartType == ServiceStartMode.Disabled)
                            {
                                session.Log("GetServiceControllers: Processing Service Name: " + serviceName + ", Ignoring Disabled Service!");
                                serviceController.Dispose();
                                continue;
                            }
                            serviceControllers.Add(serviceController);
                        }
                    }
                }
            }
            catch (Exception pe)
            {
                session.Log($"{nameof(GetServiceControllers)}:Error: {pe}");
                // Rethrows after logging, so a WMI failure aborts StartWindowsService or
                // StopWindowsService.
                throw;
            }
            finally
            {
                // Runs on both success and failure, listing whatever was collected before any
                // error.
                session.Log("GetServiceControllers:Found Services: " + string.Join(", ", serviceControllers.Select(c => c.DisplayName)));
            }
            return serviceControllers;
        }

        /// <summary>
        /// Escapes a value for a single-quoted WQL LIKE pattern. Order matters: backslashes are
        /// doubled first so the backslash added before an apostrophe is not doubled again, and [ is
        /// bracketed before % and _ so their new brackets are not rewritten. Example: "x_1%.exe"
        /// becomes "x[_]1[%].exe". Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeWqlLikeValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            return value
                .Replace("\\", "\\\\")
                .Replace("'", "\\'")
                .Replace("[", "[[]")
                .Replace("%", "[%]")
                .Replace("_", "[_]");
        }

        /// <summary>
        /// Sends the text as an ActionData message rather than a log entry, prefixed with
        /// PatchInstallerCustomActionData.
        /// </summary>
        private static void LogSessionData(this Session session, string msgData)
        {
            var record = new Record(PatchInstallerCustomActionData + msgData);

            session.Message(InstallMessage.ActionData, record);
        }
    }
}
