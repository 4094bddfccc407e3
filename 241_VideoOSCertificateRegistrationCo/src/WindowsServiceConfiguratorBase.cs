using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateRegistration;
using IServiceControllerFactory = VideoOS.Common.EnvironmentServices.IServiceControllerFactory;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Base class that can be used as a base for classes used with the ConfigureServer.exe console application.
    /// </summary>
    /// <remarks>
    /// This class requires the Microsoft .Net Framework version 4.7.2 to be installed. It does not run in the security
    /// context of the windows service being configured.
    /// </remarks>
    public abstract class WindowsServiceConfiguratorBase : MarshalByRefObject
    {
        /// <summary>
        /// Win32 error codes matched against the base exception's NativeErrorCode: 1056 makes
        /// StartService fall back to a restart, 1062 makes StopService return quietly.
        /// </summary>
        private const int ERROR_SERVICE_ALREADY_RUNNING = 1056;
        private const int ERROR_SERVICE_NOT_ACTIVE = 1062;

        private readonly string _serviceName;

        /// <summary>
        /// Defaults to zero, which is not Running, so PostExecute starts the service only if
        /// PreExecute recorded one of the active states.
        /// </summary>
        private ServiceControllerStatus _originalServerStatus;

        private readonly TimeSpan _timeout;

        private IServiceControllerFactory _serviceControllerFactory;

        /// <summary>
        /// Gets the logger to use for logging.
        /// </summary>
        /// <remarks>
        /// It is ok to call this function before <see cref="Initialize"/> has been called if the logger was provided by
        /// the constructor. Operations may throw an exception if it is called before Initialize and initialize doesnt
        /// provide a logger.
        /// </remarks>
        protected ILogger Logger { get; private set; }

        /// <summary>
        /// Initializes a new instance of the WindowsServiceConfiguratorBase class.
        /// </summary>
        /// <param name="serviceName">The name of the service as found in the service managers database. If null, then
        /// no action will be taken with regards to stopping and starting the service.</param>
        /// <param name="timeout">The timeout for waiting when stopping and starting the server.</param>
        /// <param name="serviceControllerFactory">The service controller factory to use for controller the windows service.</param>
        /// <seealso cref="ServiceControllerFactory"/>
        protected WindowsServiceConfiguratorBase(string serviceName, TimeSpan timeout, IServiceControllerFactory serviceControllerFactory)
        {
            _serviceName = serviceName;
            _timeout = timeout;

            // A null service name also drops the factory, so every service helper below sees a
            // null factory, skips its controller calls and treats the service as Stopped.
            _serviceControllerFactory = _serviceName != null ? serviceControllerFactory : null;
        }

        /// <summary>
        /// Initializes this object's logging with a logger. This method must be called prior to any other method is
        /// called. This method should contain initialization that cannot be done in the constructor.
        /// </summary>
        /// <param name="logger">Provides the logger to use when logging.</param>
        /// <returns>The status of the execution of this operation. Default is SuccessStatus.</returns>
        public Status Initialize(ILogger logger)
        {
            Logger = logger ?? throw new ArgumentNullException("logger");

            return ExecuteInitialize();
        }

        /// <summary>
        /// Does the work of Initialize.
        /// </summary>
        /// <returns>The status of the execution of this operation. Default is SuccessStatus.</returns>
        protected virtual Status ExecuteInitialize()
        {
            return Status.SuccessStatus();
        }

        /// <summary>
        /// This is called to prepare the machine before the specified action. The windows service specified at
        /// construct will be stopped, if it is alreay running.
        /// </summary>
        /// <returns>The result of executing this action.</returns>
        public virtual Status PreExecute()
        {
            // StopPending is not listed and falls through without a Stop call; the wait below
            // still expects Stopped.
            switch (GetServiceStatus())
            {
                case ServiceControllerStatus.StartPending:
                case ServiceControllerStatus.Running:
                case ServiceControllerStatus.ContinuePending:
                case ServiceControllerStatus.PausePending:
                case ServiceControllerStatus.Paused:
                    // Paused and the pending states are recorded as Running, so PostExecute brings
                    // the service fully up afterwards, not back to the exact earlier state.
                    _originalServerStatus = ServiceControllerStatus.Running;

                    StopService();
                    break;
                case ServiceControllerStatus.Stopped:
                    break;
            }

            // Runs even when nothing was stopped, so a service left in StopPending must reach
            // Stopped within the timeout or this reports CouldNotStopFailed.
            if (!WaitForServiceStatus(ServiceControllerStatus.Stopped))
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.CouldNotStopFailed), FormattableString.Invariant($"Could not stop service {_serviceName}"));
            }

            return Status.SuccessStatus();
        }

        /// <summary>
        /// This is called after the action has been executed. The windows service will be restarted if it was running
        /// when the object was created.
        /// </summary>
        /// <returns>The result of executing this action.</returns>
        public virtual Status PostExecute()
        {
            if (_originalServerStatus == ServiceControllerStatus.Running)
            {
                // Only a service that PreExecute found active is started again; a service that was
                // already Stopped is left stopped.
                return StartServiceAndWait();
            }

            return Status.SuccessStatus();
        }

        /// <summary>
        /// Starts the windows service and waits for it to reach the running state.
        /// </summary>
        /// <returns>The status of starting the windows service.</returns>
        protected Status StartServiceAndWait()
        {
            StartService();

            if (!WaitForServiceStatus(ServiceControllerStatus.Running))
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.CouldNotStartFailed), FormattableString.Invariant($"Could not start service {_serviceName}"));
            }

            return Status.SuccessStatus();
        }

        /// <summary>
        /// Logs an error and builds an error status from the passed Status and code. The log includes the action, the
        /// description and the exception passed in.
        /// </summary>
        /// <param name="exception">The exception that was thrown.</param>
        /// <param name="code">The status code to use.</param>
        /// <param name="description">The description to use for the status and log.</param>
        /// <param name="action">The name of the calling function (implicit).</param>
        /// <returns>The status that was logged.</returns>
        protected Status LoggedErrorStatus(Exception exception, StatusCode code, string description = null, [CallerMemberName] string action = "")
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // Description may be null, which interpolates as empty, leaving a double space before
            // the exception message.
            var info = FormattableString.Invariant($"Error occurred in {action}: {description} {exception.Message}");
            // Logger may still be null before Initialize; then nothing is logged but the error
            // status is still returned.
            Logger?.LogError(FormattableString.Invariant($"{info}{Environment.NewLine}{exception.ToString()}"));

            return Status.ErrorStatus(code);
        }

        /// <summary>
        /// This function is used to log Info and Error messages based on the result of a function call. Success =>
        /// Info, not Success => Error. The class name, the method, and code. In addition the description passed to this
        /// function is included.
        /// </summary>
        /// <param name="status">The status returned by the function being logged.</param>
        /// <param name="description">The information to reported with the log message.</param>
        /// <param name="action">The name of the calling function (implicit).</param>
        /// <returns>The answer is always the passed in status.</returns>
        protected Status LoggedStatus(Status status, string description = null, [CallerMemberName] string action = "")
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            if (Logger != null)
            {
                // The description part is appended only when description is non-null, giving text
                // like "'MyRegistrar.PreExecute' Status = Failed  - Additional information: Could
                // not stop service X".
                var message = FormattableString.Invariant($"'{GetType().Name}.{action}' Status = {status.StatusCode} {(description != null ? FormattableString.Invariant($" - Additional information: {description}") : String.Empty)}");

                if (status.StatusCode == StatusCode.Success)
                {
                    Logger.LogInfo(message);
                }
                else
                {
                    Logger.LogError(message);
                }
            }

            return status;
        }

        /// <summary>
        /// This function will log a function status. Functions that return a successful status are logged as info.
        /// Functions that return an information or a warning status are logged as warning. Functions that return a
        /// cancellation status are ignored by this function; expectataion is that the caller will log it as desired.
        /// </summary>
        /// <param name="status">The status that will be interpreted and logged.</param>
        /// <param name="action">The name of the calling function (implicit).</param>
        /// <returns>The answer is always the passed in status.</returns>
        protected Status LoggedIfSuccessOrWarning(Status status, [CallerMemberName] string action = "")
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            if (Logger != null)
            {
                var message = FormattableString.Invariant($"'{GetType().Name}.{action}' Status = {status.StatusCode}");

                // Statuses other than Success and Warning are not logged here; callers log errors
                // themselves through LoggedStatus or LoggedErrorStatus.
                if (status.StatusCode == StatusCode.Success)
                {
                    Logger.LogInfo(message);
                }
                else if (status.StatusCode == StatusCode.Warning)
                {
                    Logger.LogWarning(message);
                }
            }

            return status;
        }

        /// <summary>
        /// Starts the windows service.
        /// </summary>
        /// <exception cref="ServiceConfigurationException">This exception is thrown if the function is unable to start
        /// the windows service.</exception>
        private void StartService()
        {
            try
            {
                using (IServiceControllerService sc = _serviceControllerFactory?.Create(_serviceName))
                {
                    sc?.Start();
                }
            }
            catch (Exception ex)
            {
                // GetBaseException unwraps to the innermost exception, so a Win32Exception wrapped
                // by the controller still matches.
                Win32Exception win32Exception = ex.GetBaseException() as Win32Exception;
                if (win32Exception != null && win32Exception.NativeErrorCode == ERROR_SERVICE_ALREADY_RUNNING)
                {
                    // The service reported it was already running, so it is cycled instead,
                    // letting it pick up the changed settings.
                    RestartService();
                    return;
                }
                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to start the service {_serviceName}."), ex);
            }
        }

        /// <summary>
        /// Restarts the windows service.
        /// </summary>
        /// <exception cref="ServiceConfigurationException">This exception is thrown if the function is unable to stop or start
        /// the windows service.</exception>
        private void RestartService()
        {
            try
            {
                // No null checks here: only reached from StartService after Create returned a
                // controller, so the factory is non-null.
                using (IServiceControllerService sc = _serviceControllerFactory.Create(_serviceName))
                {
                    if (sc.Status.Equals(ServiceControllerStatus.Running) ||
                        sc.Status.Equals(ServiceControllerStatus.StartPending))
                    {
                        sc.Stop();
                    }
                    // Waits even if Stop was not issued, so a service in another state must reach
                    // Stopped within the timeout or the wait throws.
                    sc.WaitForStatus(
                        ServiceControllerStatus.Stopped,
                        _timeout);
                    sc.Start();
                    sc.WaitForStatus(
                        ServiceControllerStatus.Running,
                        _timeout);
                }
            }
            catch (Exception ex)
            {
                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to restart the service {_serviceName}."), ex);
            }
        }

        /// <summary>
        /// Stops the windows service.
        /// </summary>
        /// <exception cref="ServiceConfigurationException">This exception is thrown if the function is unable to stop
        /// the windows service.</exception>
        private void StopService()
        {
            try
            {
                using (IServiceControllerService sc = _serviceControllerFactory?.Create(_serviceName))
                {
                    sc?.Stop();
                }
            }
            catch (Exception e)
            {
                // Error 1062 means the service was not active, which already matches the goal of
                // stopping it.
                Win32Exception win32Exception = e.GetBaseException() as Win32Exception;
                if (win32Exception != null && win32Exception.NativeErrorCode == ERROR_SERVICE_NOT_ACTIVE)
                {
                    // ignore service already stopped
                    return;
                }
                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to stop the service {_serviceName}."), e);
            }
        }

        /// <summary>
        /// Gets the status of the windows service.
        /// </summary>
        /// <exception cref="ServiceConfigurationException">This exception is thrown if the function is unable to get
        /// the status of the windows service.</exception>
        private ServiceControllerStatus GetServiceStatus()
        {
            try
            {
                using (IServiceControllerService sc = _serviceControllerFactory?.Create(_serviceName))
                {
                    // With no controller, as when the service name is null, the service counts as
                    // Stopped and PreExecute does nothing.
                    return (ServiceControllerStatus)(sc?.Status ?? ServiceControllerStatus.Stopped);
                }
            }
            catch (Exception e)
            {
                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to get the status of the service {_serviceName}."), e);
            }
        }

        /// <summary>
        /// Waits for the specified state to be reached.
        /// </summary>
        /// <param name="newStatus">The expected next status.</param>
        /// <returns>True if the windows service reaches the specified status.</returns>
        private bool WaitForServiceStatus(ServiceControllerStatus newStatus)
        {
            // The controller is created outside the try, so a failure to create it propagates
            // instead of returning false.
            using (IServiceControllerService sc = _serviceControllerFactory?.Create(_serviceName))
            {
                try
                {
                    sc?.WaitForStatus(newStatus, _timeout);
                    return true;
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    return false;
                }
            }
        }
    }
}
