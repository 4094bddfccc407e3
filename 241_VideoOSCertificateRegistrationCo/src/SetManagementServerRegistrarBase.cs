using System;
using System.Net;
using System.Runtime.CompilerServices;

using JetBrains.Annotations;

using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.ServerConfigurator.CertificateRegistration;
using IServiceControllerFactory = VideoOS.Common.EnvironmentServices.IServiceControllerFactory;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Base implementation for setting management sever address, allowing derived classes to simply call <see cref="SetServerAddress" />
    /// as part of the 'Post_' methods to update the configuration.
    /// </summary>
    [PublicAPI] // [Legacy] It's a public API
    [CLSCompliant(false)]
    public abstract class SetManagementServerRegistrarBase :
        WindowsServiceConfiguratorBase,
        ISetServerAddress,
        IClientCleanup
    {
        /// <summary>
        /// Creates the probe request that checks the new management server answers before the
        /// configuration is changed.
        /// </summary>
        [NotNull] private readonly IWebRequestFactory _webRequestFactory;

        /// <summary>
        /// Every derived class must implement this method to do the actual work.
        /// </summary>
        protected abstract Status Execute([NotNull] Uri newManagementServerAddress);

        /// <summary>
        /// Instantiates a new <see cref="SetManagementServerRegistrarBase" /> class.
        /// </summary>
        /// <param name="serviceName">Name of the service to stop for editing of configuration and restart when finished.</param>
        /// <param name="timeout">The timeout used for editing of configuration (stop/start service).</param>
        /// <param name="serviceControllerFactory">A <see cref="IServiceControllerFactory" /> used when manipulating (stop/start) the service.</param>
        /// <param name="webRequestFactory">
        /// A <see cref="IWebRequestFactory" />, to be used for de facto communication when verifying
        /// the management server has been configured for IIS.
        /// </param>
        protected SetManagementServerRegistrarBase(
            [CanBeNull] string serviceName,
            TimeSpan timeout,
            [NotNull] IServiceControllerFactory serviceControllerFactory,
            [NotNull] IWebRequestFactory webRequestFactory)
            : base(serviceName, timeout, serviceControllerFactory)
        {
            _webRequestFactory = webRequestFactory;
        }

        /// <summary>
        /// Cleanup.
        /// If service fails to start log error
        /// </summary>
        /// <returns>Status of Cleanup operation</returns>
        public Status CleanUp()
        {
            try
            {
                var cleanupStatus = ExecuteCleanup();
                return LoggedIfSuccessOrWarning(cleanupStatus);
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.OperationFailed);
            }
        }

        /// <summary>
        /// Execute cleanup.
        /// </summary>
        /// <returns>Status of Cleanup operation</returns>
        protected virtual Status ExecuteCleanup()
        {
            return Status.SuccessStatus();
        }

        #region interface ISetServerAddress

        /// <summary>
        /// Post documented by <see cref="ISetServerAddress.PostSetServerAddress" />.
        /// </summary>
        /// <returns>The <see cref="Status" /> of the setting of the server address.</returns>
        public Status PostSetServerAddress()
        {
            try
            {
                var postExecuteStatus = PostExecute();
                return LoggedIfSuccessOrWarning(postExecuteStatus);
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.OperationFailed);
            }
        }

        /// <summary>
        /// Pre documented by <see cref="ISetServerAddress.PreSetServerAddress" />.
        /// </summary>
        /// <returns>The <see cref="Status" /> of the setting of the server address.</returns>
        public Status PreSetServerAddress()
        {
            try
            {
                var preExecuteStatus = PreExecute();
                return LoggedIfSuccessOrWarning(preExecuteStatus);
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.OperationFailed);
            }
        }

        /// <summary>
        /// Execution documented by <see cref="ISetServerAddress.SetServerAddress" />.
        /// </summary>
        /// <param name="newManagementServerAddress">Address for recording server.</param>
        /// <returns>The <see cref="Status" /> of setting of the server address.</returns>
        public Status SetServerAddress([NotNull] Uri newManagementServerAddress)
        {
            if (newManagementServerAddress == null)
            {
                throw new ArgumentNullException(nameof(newManagementServerAddress));
            }

            try
            {
                // The address is checked before Execute, so the configuration is never changed to
                // point at a server that did not answer.
                var webServerStatus = VerifyServerIisConnection(newManagementServerAddress);

                if (!webServerStatus.StatusCode.IsSuccess())
                {
                    return LoggedStatus(webServerStatus, FormattableString.Invariant($"Unable to verify the presence of the management server ({newManagementServerAddress})"));
                }

                var execute = Execute(newManagementServerAddress);
                return LoggedIfSuccessOrWarning(execute);
            }
            catch (Exception ex)
            {
                return LoggedErrorStatus(ex, StatusCode.OperationFailed);
            }
        }

        /// <summary>
        /// Verifies the server iis connection.
        /// </summary>
        /// <param name="newManagementServerAddress">The new management server address.</param>
        /// <returns>Returns success if the web server (IIS) is to be found at the given address</returns>
        protected virtual Status VerifyServerIisConnection([NotNull] Uri newManagementServerAddress)
        {
            // Only the path is replaced, so the scheme, host and port of the new address are
            // probed at the registration service endpoint.
            var uriBuilder = new UriBuilder(newManagementServerAddress)
            {
                Path = "/ManagementServer/ServiceRegistrationService.svc"
            };

            IWebResponse response = null;

            try
            {
                var managementServerUriRequest = _webRequestFactory.Create(uriBuilder.Uri);
                // The probe is sent with the current Windows identity.
                managementServerUriRequest.UseDefaultCredentials = true;
                response = managementServerUriRequest.GetResponse();
            }
            catch (VideoOS.Common.EnvironmentServices.Web.WebException webException)
            {
                // An error reply still carries an HTTP status that shows whether the server is
                // there; only failures with no response at all are reported as OperationFailed.
                if (webException.Response != null)
                {
                    response = webException.Response;
                }
                else
                {
                    Logger?.LogWarning(FormattableString.Invariant($"Could not verify server iis connection. Exception: {webException}"));
                    return Status.ErrorStatus(StatusCode.OperationFailed);
                }
            }

            if (response is IHttpWebResponse httpWebResponse)
            {
                // Forbidden and Unauthorized still show that the endpoint exists and only refused
                // the caller, so they count as present.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK ||
                    httpWebResponse.StatusCode == HttpStatusCode.Forbidden ||
                    httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Logger?.LogInfo(FormattableString.Invariant($"The response from {newManagementServerAddress} indicates that it is present"));
                    return Status.SuccessStatus();
                }

                // A 404 means the host answered but the endpoint is not at that path, which is
                // reported as IisWasNotFound.
                if (response == null || httpWebResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    return Status.ErrorStatus(StatusCode.IisWasNotFound);
                }
            }

            // Any other status, or a response that is not HTTP, is logged and reported as a
            // general failure.
            Logger?.LogWarning(FormattableString.Invariant($"The response  was {response}."));
            return Status.ErrorStatus(StatusCode.OperationFailed);
        }

        #endregion
    }
}
