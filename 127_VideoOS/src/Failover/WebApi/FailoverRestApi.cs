/*
 * Hosts the failover REST API as a self-hosted OWIN web app. Start passes the server's encryption
 * flag to UriManager and builds a wildcard base address on the configured REST port. It then
 * starts the app with Startup.Configuration, which receives the config, the logger and a fresh
 * WebApiStatus. Stop marks that status as stopping before disposing the server, so code holding
 * the status can see the shutdown. Stop before Start only logs.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Owin.Hosting;
using System;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Failover.Service;
using VideoOS.Utilities.Telemetry;
using VideoOS.Common.Telemetry;

namespace VideoOS.Failover.WebApi
{
    /// <summary>
    /// Failover Rest API Access
    /// </summary>
    internal sealed class FailoverRestApi : IRestApiServer
    {
        ILogger Logger;
        private IDisposable _restApiServer;
        private WebApiStatus _restApiStatus;
        private FailoverConfig _failoverConfig;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="failoverConfig"></param>
        public FailoverRestApi(FailoverConfig failoverConfig) : this(failoverConfig, Telemetry.GetILogger("WebApi")) { }

        /// <summary>
        /// Lets a logger be supplied directly; the public constructor passes the telemetry logger
        /// named WebApi.
        /// </summary>
        internal FailoverRestApi(FailoverConfig failoverConfig, ILogger logger) {
            _failoverConfig = failoverConfig;
            Logger = logger;
        }

        /// <summary>
        /// Starts the RestApi
        /// </summary>
        public void Start()
        {
            UriManager uriManager = new UriManager(_failoverConfig.Server.EncryptionConfiguration.Enabled);
            string baseAddress = uriManager
              .FormWithWildcard(_failoverConfig.Failover.RestApiPort);

            Logger.LogInformation("Starting WebApi communication with baseaddress : {0}", baseAddress);
            _restApiStatus = new WebApiStatus();
            _restApiServer = WebApp.Start(
                baseAddress,
                builder => Startup.Configuration(builder, _failoverConfig, Logger, _restApiStatus)
                );
        }

        /// <summary>
        /// Stopping the RestApi
        /// </summary>
        public void Stop()
        {
            Logger.LogInformation("Stopping WebApi communication");
            if (_restApiServer != null)
            {
                _restApiStatus.IsWebApiStopping = true;
                _restApiServer.Dispose();
            }
        }
    }
}
