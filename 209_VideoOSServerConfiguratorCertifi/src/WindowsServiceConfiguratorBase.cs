using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.ComponentModel;
using VideoOS.Utilities.EnvironmentServices;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// This is a convenience class that implements many of the interfaces and their methods to reduce the amount of code
    /// need to implement a Configurator.
    ///
    /// To continue support for the original components only the <see cref="ExecuteInitialize"/> is implemented in this base class.
    /// </summary>
    public abstract class WindowsServiceConfiguratorBase : MarshalByRefObject
    {
        /// <summary>
        /// A null service name gives a null factory through the short constructor. Every service
        /// step then does nothing, and the status reads as Stopped.
        /// </summary>
        private readonly string _serviceName;
        private readonly TimeSpan _timeout;
        /// <summary>
        /// This defaults to Stopped, so PostExecute starts the service only after PreExecute has
        /// seen it active.
        /// </summary>
        private ServiceControllerStatus _originalServerStatus;
        private IServiceControllerFactory _serviceControllerFactory;

        /// <summary>
        /// Gets the logger.
        /// </summary>
        protected ILogger Logger { get; private set; }

        /// <summary>
        /// Creates a new instance of the <see cref="WindowsServiceConfiguratorBase"/> class.
        /// </summary>
        /// <param name="serviceName">The name of the windows service.</param>
        /// <param name="timeout">The timespan to wait before a given action with the service will time out.</param>
        protected WindowsServiceConfiguratorBase(string serviceName, TimeSpan timeout)
            : this(serviceName, timeout, serviceName != null ? new ServiceControllerFactory() : null)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="WindowsServiceConfiguratorBase"/> class.
        /// </summary>
        /// <param name="serviceName">The name of the windows service.</param>
        /// <param name="timeout">The timespan to wait before a given action with the service will time out.</param>
        /// <param name="serviceControllerFactory">The specific factory for creating an instance of the service controller.</param>
        protected WindowsServiceConfiguratorBase(string serviceName, TimeSpan timeout, IServiceControllerFactory serviceControllerFactory)
        {
            _serviceName = serviceName;
            _timeout = timeout;
            _serviceControllerFactory = serviceControllerFactory;
        }

        /// <summary>
        /// Saves the logger and provides an implementation of initialize by calling 
        /// <see cref="ExecuteInitialize()"/> that can optionally be overwritten to
        /// do initialize work.
        /// </summary>
        /// <param name="logger">
        /// The logger for writing log.txt.
        /// The inherited class can specify the use of log (both to logfile and to Installer)
        /// default is set to false
        /// </param>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        /// <exception cref="ArgumentNullException" />
        public Status Initialize(ILogger logger)
        {
            // The logger is set before ExecuteInitialize so that overrides can log.
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            return ExecuteInitialize();
        }

        /// <summary>
        /// Override to do initialize work. The default implementation returns a success status.
        /// </summary>
        /// <returns>Status</returns>
        protected virtual Status ExecuteInitialize()
        {
            return Status.SuccessStatus();
        }

        /// <summary>
        /// Saves the original status and stop the service if running. Finally waits for
        /// the service to stop or timeout.
        /// </summary>
        /// <returns>Status</returns>
        public virtual Status PreExecute()
        {
            switch (GetServiceStatus())
            {
                // Every active or transitional state is treated as running, so PostExecute brings
                // the service back to Running even when it was only paused.
                case ServiceControllerStatus.Running:
                case ServiceControllerStatus.Paused:
                case ServiceControllerStatus.PausePending:
                case ServiceControllerStatus.ContinuePending:
                case ServiceControllerStatus.StartPending:
                    _originalServerStatus = ServiceControllerStatus.Running;
                    StopService();
                    break;

                case ServiceControllerStatus.Stopped:
                default:
                    break;
            }

            // This wait also runs when nothing was stopped, so a service already stopping is
            // waited on too.
            if (!WaitForServiceStatus(ServiceControllerStatus.Stopped))
            {
                // The wait returns false only on a timeout. Other failures from the controller
                // propagate as exceptions.
                return LoggedStatus(Status.ErrorStatus(StatusCode.CouldNotStopServer), FormattableString.Invariant($"Could not stop service {_serviceName}"), nameof(PreExecute));
            }

            return Status.SuccessStatus();
        }

        /// <summary>
        /// If the <see cref="_originalServerStatus"/> is set to running it will here try to start the
        /// service and wait the timeout defined when instantiated by the subclass.
        /// </summary>
        /// <returns>Status</returns>
        public virtual Status PostExecute()
        {
            // The flag is never reset, so calling PostExecute again tries to start the service
            // again.
            if (_originalServerStatus == ServiceControllerStatus.Running)
            {
                StartService();

                if (!WaitForServiceStatus(ServiceControllerStatus.Running))
                {
                    return LoggedStatus(Status.ErrorStatus(StatusCode.CouldNotStartServer), FormattableString.Invariant($"Could not start service {_serviceName}"), nameof(PostExecute));
                }
            }

            return Status.SuccessStatus();
        }

        /// <summary>
        /// Use for all logging failure stuff.
        /// </summary>
        /// <param name="exception">the exception catched</param>
        /// <param name="code">the relative statuscode</param>
        /// <param name="description">additional description if need be</param>
        /// <param name="action">do not set this manually - will automagically be set</param>
        /// <returns>a status with error code set</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "by design")]
        protected Status LoggedErrorStatus(Exception exception, StatusCode code, string description = null, [CallerMemberName] string action = "")
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // The action name comes from CallerMemberName, for example "Error occurred in
            // ApplyCertificate: ...".
            var message = FormattableString.Invariant($"Error occurred in {action}: {description} {exception.Message}");

            // With no logger set, nothing is written, but the error status is still returned.
            Logger?.LogError(FormattableString.Invariant($"{message}{Environment.NewLine}{exception.ToString()}"));
            return Status.ErrorStatus(code);
        }

        /// <summary>
        /// Writes the status to the log.
        /// </summary>
        /// <param name="status">status to wrap and return.</param>
        /// <param name="description">
        /// optional description, use this
        /// if the subclass creates the status and needs the action to be 
        /// reported.
        /// </param>
        /// <param name="action">do not set this manually - will automagically be set</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Attribute requirement")]
        protected Status LoggedStatus(Status status, string description = null, [CallerMemberName] string action = "")
        {
            if (status == null)
            {
                throw new ArgumentNullException(nameof(status));
            }

            if (Logger != null)
            {
                // An example message is "'MyConfigurator.PostExecute' Status = CouldNotStartServer
                // - Additional information: ...".
                var message = FormattableString.Invariant($"'{GetType().Name}.{action}' Status = {status.StatusCode} {(description != null ? FormattableString.Invariant($" - Additional information: {description}") : string.Empty)}");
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
        /// Writes the status to the log.
        /// </summary>
        /// <param name="status">status to wrap and return.</param>
        /// <param name="action">do not set this manually - will automagically be set</param>
        /// <returns>the same status as presented</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "by design")]
        protected Status LoggedIfSuccess(Status status, [CallerMemberName] string action = "")
        {
            if (status == null)
            {
                throw new ArgumentNullException(nameof(status));
            }

            // Failures pass through unlogged, so the caller is expected to log them.
            if (status.StatusCode == StatusCode.Success && Logger != null)
            {
                Logger.LogInfo(FormattableString.Invariant($"'{GetType().Name}.{action}' Status = {status.StatusCode}"));
            }

            return status;
        }

        private void StartService()
        {
            try
            {
                // Instantiate the service controller with the service name. 
                using (IServiceControllerService serviceController = _serviceControllerFactory?.Create(_serviceName))
                    // Start the service
                    serviceController?.Start();
            }
            catch (Exception e)
            {
                Exception exception = e.GetBaseException();
                // The match is on the exception message text, so it works only with that exact
                // wording and locale.
                if (exception is Win32Exception && exception.Message == "An instance of the service is already running")
                {
                    // Falls back to a full stop and start cycle when a start is refused because
                    // the service is already running.
                    RestartService();
                    return;
                }

                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to start the service {_serviceName}."), e);
            }
        }

        private void RestartService()
        {
            try
            {
                // This path has no null-conditional on the factory. It is reached only from
                // StartService after a factory call has already run.
                using (IServiceControllerService serviceController = _serviceControllerFactory.Create(_serviceName))
                {
                    // In case we're already running or starting we need to stop and wait for that.
                    if (serviceController.Status.Equals(ServiceControllerStatus.Running) ||
                        serviceController.Status.Equals(ServiceControllerStatus.StartPending))
                    {
                        serviceController.Stop();
                    }

                    // Waits for Stopped even if Stop was not called, so a service already stopping
                    // finishes first. Throws on timeout, which is wrapped below.
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, _timeout);
                    serviceController.Start();
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, _timeout);
                }
            }
            catch (Exception e)
            {
                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to restart the service {_serviceName}."), e);
            }
        }

        private void StopService()
        {
            try
            {
                // Instantiate the service controller with the service name.
                using (IServiceControllerService serviceController = _serviceControllerFactory?.Create(_serviceName))
                {
                    // Stop the service
                    serviceController?.Stop();
                }
            }
            catch (Exception e)
            {
                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to stop the service {_serviceName}."), e);
            }
        }

        private ServiceControllerStatus GetServiceStatus()
        {
            try
            {
                using (IServiceControllerService serviceController = _serviceControllerFactory?.Create(_serviceName))
                {
                    // A null controller, meaning no factory or no service name, reports Stopped,
                    // so PreExecute skips stopping.
                    return (ServiceControllerStatus?)serviceController?.Status ?? ServiceControllerStatus.Stopped;
                }
            }
            catch (Exception e)
            {
                throw new ServiceConfigurationException(FormattableString.Invariant($"Unable to get the status of the service {_serviceName}."), e);
            }
        }

        private bool WaitForServiceStatus(ServiceControllerStatus newStatus)
        {
            using (IServiceControllerService serviceController = _serviceControllerFactory?.Create(_serviceName))
            {
                try
                {
                    // With a null controller there is no wait, and the call counts as success.
                    serviceController?.WaitForStatus(newStatus, _timeout);
                    return true;
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    // Completed wait without the service achieving the specified status.
                    return false;
                }
            }
        }
    }
}
