using System;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Base class that can be used as a base for classes used with the ConfigureServer.exe console application for
    /// registering SQL connection parameters.
    /// </summary>
    /// <remarks>
    /// This class requires the Microsoft .Net Framework version 4.7.2 to be installed. It does not run in the security
    /// context of the windows service being configured.
    /// </remarks>
    public abstract class SqlConnectionRegistrarBase : WindowsServiceConfiguratorBase, IRegisterSqlServer, IServerCleanup
    {
        /// <summary>
        /// Initializes a new instance of the SqlConnectionRegistrarBase class.
        /// </summary>
        /// <param name="serviceName">The name of the service as found in the service managers database. If null, then
        /// no action will be taken with regards to stopping and starting the service.</param>
        /// <param name="timeout">The timeout for waiting when stopping and starting the server.</param>
        public SqlConnectionRegistrarBase(string serviceName, TimeSpan timeout)
            : this(serviceName, timeout, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SqlConnectionRegistrarBase class.
        /// </summary>
        /// <param name="serviceName">The name of the service as found in the service managers database. If null, then
        /// no action will be taken with regards to stopping and starting the service.</param>
        /// <param name="timeout">The timeout for waiting when stopping and starting the server.</param>
        /// <param name="handleServiceStartStop">Determines if the class handles the service start, stop, that it may
        /// apply to a specific setting - for example, encryption.</param>
        public SqlConnectionRegistrarBase(string serviceName, TimeSpan timeout, bool handleServiceStartStop)
            : base(handleServiceStartStop ? serviceName : null, timeout, new ServiceControllerFactory())
        {
        }

        /// <summary>
        /// This function does the work of cleaning up the server image.
        /// </summary>
        /// <returns>The result of executing this action.</returns>
        public Status CleanUp()
        {
            // Runs outside the try, so an exception from an override is not turned into a status
            // and reaches the caller.
            AdditionalCleanup();

            try
            {
                return LoggedIfSuccessOrWarning(ExecuteCleanup());
            }
            catch (ServiceConfigurationException e)
            {
                // Only ServiceConfigurationException is mapped to Failed; other exceptions
                // propagate.
                return LoggedErrorStatus(e, StatusCode.Failed);
            }
        }

        /// <summary>
        /// This function does the work of setting the SQL server encryption parameters.
        /// </summary>
        /// <returns>The result of executing this action.</returns>
        public Status PostRegisterSqlServer()
        {
            try
            {
                return LoggedIfSuccessOrWarning(PostExecute());
            }
            catch (ServiceConfigurationException e)
            {
                return LoggedErrorStatus(e, StatusCode.Failed);
            }
        }

        /// <summary>
        /// This function does the work of preparing to set the SQL server encryption parameters.
        /// </summary>
        /// <returns>The result of executing this action.</returns>
        public Status PreRegisterSqlServer()
        {
            try
            {
                return LoggedIfSuccessOrWarning(PreExecute());
            }
            catch (ServiceConfigurationException e)
            {
                return LoggedErrorStatus(e, StatusCode.Failed);
            }
        }

        /// <summary>
        /// This function does the work of cleaning up the server image.
        /// </summary>
        /// <returns>The result of executing this action.</returns>
        private Status ExecuteCleanup()
        {
            Logger?.LogInfo(FormattableString.Invariant($"About to ExecuteCleanup"));

            Logger?.LogInfo(FormattableString.Invariant($"ExecuteCleanup has been done."));

            return Status.SuccessStatus();
        }

        /// <summary>
        /// This function allows the driving class to perform additional cleaning before the standard cleanup is performed.
        /// </summary>
        protected virtual void AdditionalCleanup()
        {
            // Do nothing.
        }

        /// <summary>
        /// This function will execute the driving class's cleaning functions to set the SQL server parameters.
        /// </summary>
        /// <param name="connectionStringParameters">The parameters to use to connect to the SQL server</param>
        /// <returns>The result of executing this action.</returns>
        public Status SetSqlServerParameters(ConnectionStringParameters connectionStringParameters)
        {
            if (connectionStringParameters == null)
            {
                throw new ArgumentNullException(nameof(connectionStringParameters));
            }

            try
            {
                return LoggedIfSuccessOrWarning(ExecuteSetSqlServerParameters(connectionStringParameters));
            }
            catch (Exception ex) when (ex is OutOfMemoryException == false)
            {
                var status = ResolveException(ex, out bool handled);
                // The handled flag is not used; the code comes from ResolveException and is Failed
                // in every case shown.
                return LoggedErrorStatus(ex, status.StatusCode);
            }
        }

        /// <summary>
        /// This function does the work of setting the SQL server encryption parameters.
        /// </summary>
        /// <param name="connectionStringParameters">Contains the parameters relating to the SQL connection parameter such as the encrypt value.</param>
        /// <returns>The result of executing this action.</returns>
        [Obsolete("Do not use, for future use", false)]
        protected abstract Status ExecuteSetSqlServerParameters(ConnectionStringParameters connectionStringParameters);

        /// <summary>
        /// This function will map an exception to a resulting status. It will also indicate whether the exception was
        /// handled.
        /// </summary>
        /// <remarks>
        /// The function will test the exception to see if it is a recognized exception that should be handled by this
        /// function. If an exception is recognized, handled is set to true and a resulting Status is returned.
        /// Otherwise, a default status is returned and handled is set to false.
        /// </remarks>
        /// <param name="ex">The exception that was caught.</param>
        /// <param name="handled">Default is false. True indicates that the function recognized the exception and handled it.</param>
        /// <param name="action">An optional string parameter that supplies information that can be used for debugging purposes. Default is the calling function.</param>
        /// <returns>The resulting Status of mapping the exception to a status.</returns>
        private Status ResolveException(Exception ex, out bool handled, [CallerMemberName] string action = "")
        {
            // Set before the recursion so an AggregateException counts as handled, though its
            // inner exception's call may reset the flag to false.
            handled = true;

            if (ex is AggregateException)
            {
                if (ex.InnerException != null)
                {
                    // Only the first inner exception is examined; any further inner exceptions are
                    // ignored.
                    return ResolveException(ex.InnerException, out handled);
                }

                var status = Status.ErrorStatus(StatusCode.Failed);
                return LoggedStatus(status, $"Setting SQL server parameters failed with AggregateException, Exception = {ex}", action);
            }

            // Exceptions other than AggregateException are not recognised and still map to Failed.
            handled = false;
            var defStatus = Status.ErrorStatus(StatusCode.Failed);
            return LoggedStatus(defStatus, $"Setting SQL server parameters failed, Exception = {ex}", action);
        }
    }
}
