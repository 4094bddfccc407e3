using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using VideoOS.Installer.Common.Properties;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Logging;
using Diag = System.Diagnostics;

/// <summary>
/// All classes used by the Installer together with classes used by EnvironmentManager ServiceAction
/// This class and the ConfigurationHandler must be identical in all solutions besides the resource files.
/// </summary>
namespace VideoOS.Installer.Common
{
    /// <summary>
    /// Generic class containing the ServiceAction handling code.
    /// Called by the Installer and by the EnvironmentManager.
    /// </summary>
    public class ServiceActionHandler
    {
        #region DLL method CALL forward declaration
        // GIVE CHANGE SERVICE CONFIG

        /// <summary>
        /// Constant to not change a service config attribute
        /// </summary>
        private const uint SERVICE_NO_CHANGE = 0xffffffff;

        /// <summary>
        /// Changes the configuration parameters of a service
        /// </summary>
        /// <param name="hService"></param>
        /// <param name="nServiceType"></param>
        /// <param name="nStartType"></param>
        /// <param name="nErrorControl"></param>
        /// <param name="lpBinaryPathName"></param>
        /// <param name="lpLoadOrderGroup"></param>
        /// <param name="lpdwTagId"></param>
        /// <param name="lpDependencies"></param>
        /// <param name="lpServiceStartName"></param>
        /// <param name="lpPassword"></param>
        /// <param name="lpDisplayName"></param>
        /// <returns></returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool ChangeServiceConfig(
            IntPtr hService,
            uint nServiceType,
            uint nStartType,
            uint nErrorControl,
            string lpBinaryPathName,
            string lpLoadOrderGroup,
            IntPtr lpdwTagId,
            [In] char[] lpDependencies,
            string lpServiceStartName,
            string lpPassword,
            string lpDisplayName);
        #endregion

        #region Private fields

        /// <summary>
        /// Error message from executing the action if any occur
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// Service name used in the action
        /// </summary>
        private string _serviceName;

        /// <summary>
        /// Type of action
        /// </summary>
        private ServiceActionType _serviceActionType;

        /// <summary>
        /// Shall the end user get an error messag shown
        /// </summary>
        private bool _setErrorMessage;

        /// <summary>
        /// Search on ServiceName or on DisplayName
        /// </summary>
        private SearchType _searchOn;

        /// <summary>
        /// isAfterAction
        /// </summary>
        private bool _isAfterAction;

        /// <summary>
        /// set startup type
        /// </summary>
        private StartuptypeType _startupType;

        #endregion

        #region Public properties
        /// <summary>
        /// Get errormessage from executing the action if any
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Check if the action should be done for after actions
        /// </summary>
        public bool IsAfterAction
        {
            // Perform does not read this flag beyond logging it. The caller decides whether to run
            // the action before or after file actions.
            get { return _isAfterAction; }
        }
        #endregion

        /// <summary>
        /// Constructor for ServiceActionHandler
        /// </summary>
        /// <param name="serviceName">Name of the service to perform the action on</param>
        /// <param name="serviceActionType">Type of action to perform</param>
        /// <param name="setErrorMessage">Indicates whether the error message should be forwared to the user interface</param>
        /// <param name="searchOn">Indicates if searchOn is Service name or Display name. True: Service name, False, Display name.</param>
        /// <param name="isAfterAction">Indicates if the ServiceaAction should be done after <code>FileAction</code> If false, before</param>
        /// <param name="startupType">Set service startup type</param>
        public ServiceActionHandler(string serviceName, ServiceActionType serviceActionType, bool setErrorMessage, SearchType searchOn, bool isAfterAction, StartuptypeType startupType)
        {
            _serviceName = serviceName;
            _serviceActionType = serviceActionType;
            _setErrorMessage = setErrorMessage;
            _searchOn = searchOn;
            _isAfterAction = isAfterAction;
            _startupType = startupType;
        }

        /// <summary>
        /// Contructor for ServiceActionHandler. Used for JSON parsing when searchon and startup type does not exist
        /// </summary>
        public ServiceActionHandler()
        {
        }

        /// <summary>
        /// Performs the ServiceAction
        /// </summary>
        public void Perform()
        {
            // Only the stored name is checked here. The parameterless constructor leaves it null,
            // so Perform throws until the name is set.
            if (string.IsNullOrEmpty(_serviceName))
            {
                throw new ArgumentNullException("serviceName");
            }

            // The stored after-action flag is not passed on; the overload only logs it.
            Perform(_serviceName, _serviceActionType, _setErrorMessage, _searchOn, _startupType);
        }

        /// <summary>
        /// Stop the service indicated by serviceName
        /// </summary>
        /// <param name="serviceName">Name of the service to manage</param>
        /// <param name="serviceActionType">Indicated what to do with the service</param>
        /// <param name="setErrorMessage"></param>
        /// <param name="searchOn">Indicates if searchOn is Service name or Display name. True: Service name, False, Display name.</param>
        /// <param name="startupType">set startup type</param>
        public void Perform(string serviceName, ServiceActionType serviceActionType, bool setErrorMessage, SearchType searchOn, StartuptypeType startupType)
        {
            // In hardware manufacturer mode every action is a no-op, including startup type
            // changes. A missing or unparsable setting counts as false.
            if (GlobalData.GetValueAsBoolean("HARDWARE-MANUFACTURER-MODE"))
            {
                // Services are not handled in hardware manufacturer mode.
                return;
            }

            // ExecutedOn shows this instance's IsAfterAction, not an argument of this call.
            LogManager.Write($"Start action: ServiceName='{serviceName}' ActionType='{serviceActionType}' SearchOn='{searchOn}' ExecutedOn='{IsAfterAction}' StartupType='{startupType}'");

            //Check service servicename or displayname
            var searchServiceList = new List<string>();

            // Any other SearchType value leaves the list empty, so nothing is done.
            if (searchOn == SearchType.ServiceName)
            {
                searchServiceList.Add(serviceName);
            }
            else if (searchOn == SearchType.DisplayName)
            {
                ServiceController[] services = ServiceController.GetServices();
                foreach (var serviceController in services)
                {
                    // Every service whose display name contains the text gets the action, so one call can
                    // affect several services.
                    if (serviceController.DisplayName.Contains(serviceName))
                    {
                        searchServiceList.Add(serviceController.ServiceName);
                    }
                }
            }

            foreach (var searchService in searchServiceList)
            {
                //Change startup type if set
                if (startupType != StartuptypeType.NotChanged)
                {
                    ChangeServiceStartupType(searchService, startupType);
                }

                // Any other action type only changes the startup type.
                switch (serviceActionType)
                {
                    case ServiceActionType.Restart:
                        RestartService(searchService, setErrorMessage);
                        break;
                    case ServiceActionType.Start:
                        StartService(searchService, setErrorMessage);
                        break;
                    case ServiceActionType.Stop:
                        StopService(searchService, setErrorMessage);
                        break;
                    //Kill the process instead of stopping
                    case ServiceActionType.Kill:
                        // Kill takes no setErrorMessage. Its failures are only logged and never
                        // reach ErrorMessage.
                        KillService(searchService);
                        break;
                }
            }
        }

        /// <summary>
        /// Change service start type
        /// </summary>
        /// <param name="serviceName">Service name</param>
        /// <param name="startupType">New starttype</param>
        private void ChangeServiceStartupType(string serviceName, StartuptypeType startupType)
        {
            // An unknown service name makes ServiceHandle below throw. It is not caught here and
            // leaves Perform.
            ServiceController sc = new ServiceController(serviceName);

            //equals with Windows types
            ServiceStartMode startMode = ServiceStartMode.Automatic;
            switch (startupType)
            {
                case StartuptypeType.Automatic:
                    startMode = ServiceStartMode.Automatic;
                    break;
                case StartuptypeType.Disabled:
                    startMode = ServiceStartMode.Disabled;
                    break;
                case StartuptypeType.Manual:
                    startMode = ServiceStartMode.Manual;
                    break;
                case StartuptypeType.AutomaticDelayedStart:
                    startMode = ServiceStartMode.Automatic;
                    break;
                default:
                    // unknown value
                    break;
            }

            using (SafeHandle sh = sc.ServiceHandle)
            {
                // SERVICE_NO_CHANGE and the null strings leave every other setting as it is, so
                // only the start type is written. ServiceStartMode values equal the Win32 start
                // constants (Automatic 2, Manual 3, Disabled 4), which allows the plain cast.
                if (!ChangeServiceConfig(sh.DangerousGetHandle(), SERVICE_NO_CHANGE, (uint)startMode, SERVICE_NO_CHANGE, null, null, IntPtr.Zero, null, null, null, null))
                {
                    // A failure is only logged, and the service action still runs afterwards.
                    LogManager.Write($"Could not change service '{serviceName}' start type to '{startMode}'");
                    // The error code is available because the import sets SetLastError = true.
                    LogManager.Write(new Win32Exception(Marshal.GetLastWin32Error()));
                }
            }
        }

        /// <summary>
        /// Restart the service indicated by serviceName
        /// </summary>
        /// <param name="serviceName">Name of the service to manage</param>
        /// <param name="setErrorMessage">True if end user message should be generated on any error</param>
        private void RestartService(string serviceName, bool setErrorMessage)
        {
            // Start is attempted even when stop fails. Messages from both steps are joined, one
            // per line.
            StringBuilder errors = new StringBuilder();
            bool stopSuccess = StopService(serviceName, setErrorMessage);
            if (!stopSuccess && setErrorMessage && _errorMessage != null)
            {
                errors.AppendLine(_errorMessage);
                // Cleared so that the check after StartService only sees a message written by the
                // start step.
                _errorMessage = null;
            }
            bool startSuccess = StartService(serviceName, setErrorMessage);
            if (!startSuccess && setErrorMessage && _errorMessage != null)
            {
                errors.AppendLine(_errorMessage);
            }
            // When neither step produced a message, _errorMessage keeps whatever it held before.
            if (errors != null && errors.Length > 0)
            {
                _errorMessage = errors.ToString();
            }
        }

        /// <summary>
        /// Kills the service indicated by serviceName
        /// </summary>
        /// <param name="serviceName">Name of the service to manage</param>
        private void KillService(string serviceName)
        {
            // Backslashes are escaped before quotes so the backslash added in front of a quote is
            // not doubled. Example: a'b becomes a\'b for the WQL string literal.
            var escapedServiceName = serviceName?.Replace("\\", "\\\\").Replace("'", "\\'");
            var searcher = new ManagementObjectSearcher(String.Format("SELECT ProcessId FROM Win32_Service WHERE Name='{0}'", escapedServiceName));
            // No match yields no rows, and then nothing is killed or logged.
            foreach (ManagementObject serviceObject in searcher.Get())
            {
                // Services sharing one host process are all ended when that process is killed.
                var processId = (uint)serviceObject["ProcessId"];
                Diag.Process p = null;
                try
                {
                    p = Diag.Process.GetProcessById((int)processId);
                }
                catch (ArgumentException)
                {
                    // The process exited between the query and this call; p stays null and the
                    // kill is skipped.
                    LogManager.Write(string.Format("Process specified by {0} id is no longer running", processId));
                }

                try
                {
                    if (p != null)
                    {
                        p.Kill();
                        // Reading ProcessName after Kill can throw InvalidOperationException once
                        // the process has exited. The handler below logs it.
                        LogManager.Write(string.Format("Process {0} is killed", p.ProcessName));
                    }
                }
                catch (System.ComponentModel.Win32Exception w32ex)
                {
                    LogManager.Write(w32ex);
                }
                catch (InvalidOperationException ex)
                {
                    LogManager.Write(ex);
                }
            }
        }

        /// <summary>
        /// Stop the service indicated by serviceName
        /// </summary>
        /// <param name="serviceName">Name of the service to manage</param>
        /// <param name="setErrorMessage">True if end user message should be generated on any error</param>
        /// <returns>True if success. False if not</returns>
        private bool StopService(string serviceName, bool setErrorMessage)
        {
            var service = new ServiceController(serviceName);

            try
            {
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    LogManager.Write(string.Format("Service {0} is already stopped", serviceName));
                    return true;
                }

                // Counts as success only if the service stops within 250 ms. Otherwise the timeout
                // handler returns false.
                if (service.Status == ServiceControllerStatus.StopPending)
                {
                    LogManager.Write(string.Format("Service {0} is stopping", serviceName));
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(250));
                    return true;
                }

                // A service that cannot take a stop yet gets 250 ms to reach Running. A timeout
                // ends in a false return.
                if (!service.CanStop)
                {
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(250));
                }

                service.Stop();
                LogManager.Write(string.Format("Service {0} stop called", serviceName));
                // StopPending also counts as success; there is no wait for the final Stopped
                // state.
                return (service.Status == ServiceControllerStatus.Stopped) || (service.Status == ServiceControllerStatus.StopPending);
            }
            catch (InvalidOperationException InvalidOperationExceptionex)
            {
                // Resource format: {0} is the service name, {1} is the exception text.
                var errorMessage = string.Format(Resources.Action_ErrorStopService, serviceName, InvalidOperationExceptionex.Message);
                if (setErrorMessage)
                {
                    _errorMessage = errorMessage;
                }

                LogManager.Write(InvalidOperationExceptionex);
                return false;
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                var errorMessage = string.Format(Resources.Action_ErrorStopService, serviceName, ex.Message);
                if (setErrorMessage)
                {
                    _errorMessage = errorMessage;
                }

                LogManager.Write(ex);
                return false;
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format(Resources.Action_ErrorStopService, serviceName, ex.Message);
                if (setErrorMessage)
                {
                    _errorMessage = errorMessage;
                }

                LogManager.Write(ex);
                return true;
            }
        }

        /// <summary>
        /// Start the service indicated by serviceName
        /// </summary>
        /// <param name="serviceName">Name of the service to manage</param>
        /// <param name="setErrorMessage">True if end user message should be generated on any error</param>
        /// <returns>True if success. False if not</returns>
        private bool StartService(string serviceName, bool setErrorMessage)
        {
            var service = new ServiceController(serviceName);

            try
            {
                // StartPending counts as running, and no wait is done for it.
                if (service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.StartPending)
                {
                    LogManager.Write(string.Format("Service {0} is already running", serviceName));
                    return true;
                }

                // A service that is still stopping gets 250 ms. On timeout the handler below runs
                // and Start is never called.
                service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(250));
                service.Start();

                try
                {
                    // Waits up to one minute. A timeout is ignored, and the status check at the
                    // end decides the result, where StartPending also counts.
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    // ignore
                }
                LogManager.Write(string.Format("Starting service {0} called, result: {1}", serviceName, (service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.StartPending)));
            }
            catch (InvalidOperationException ex)
            {
                var errorMessage = string.Format(Resources.Action_ErorrStartService, serviceName, ex.Message);
                if (setErrorMessage)
                {
                    _errorMessage = errorMessage;
                }

                LogManager.Write(ex);
            }
            catch (System.ServiceProcess.TimeoutException exy)
            {
                var errorMessage = string.Format(Resources.Action_ErorrStartService, serviceName, exy.Message);
                if (setErrorMessage)
                {
                    _errorMessage = errorMessage;
                }

                LogManager.Write(exy);
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format(Resources.Action_ErorrStartService, serviceName, ex.Message);
                if (setErrorMessage)
                {
                    _errorMessage = errorMessage;
                }

                LogManager.Write(ex);
            }

            if (service != null)
            {
                return (service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.StartPending);
            }
            return false;
        }
    }
}
