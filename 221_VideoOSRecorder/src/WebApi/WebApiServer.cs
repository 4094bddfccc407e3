/*
 * Self-hosts the recorder's Web API with OWIN on a wildcard address built from the port and the
 * secure-server setting. Start creates a fresh WebApiStatus and passes it, with the recorder
 * configuration, to Startup.Configuration. Stop sets IsWebApiStopping on that same object before
 * disposing the host, so the middleware that holds it sees the flag while shutdown runs.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using Microsoft.Extensions.Logging;
using Microsoft.Owin.Hosting;

using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Telemetry;

namespace VideoOS.Recorder.WebApi
{
    internal sealed class WebApiServer : IWebApiServer
    {
        private ILogger Logger { get; set; }

        private IDisposable _webApiServer;
        public int Port { get; private set; }

        private WebApiStatus _webApiStatus;


        /// <summary>
        /// The public constructor uses the process logger factory's "WebApi" logger.
        /// </summary>
        public WebApiServer(int port) : this(port, Telemetry.ProcessLoggerFactoryInstance.CreateLogger("WebApi")) { }

        internal WebApiServer(int port, ILogger logger)
        {
            Port = port;
            Logger = logger;
        }

        public void Start()
        {
            string url = new UriManager(RecorderConfig.Instance.WebApi.SecureServer).FormWithWildcard(Port);
            Logger.LogInformation("Starting WebApi communication with baseaddress : {BaseAddress}", url);

            _webApiStatus = new WebApiStatus();
            // WebApp.Start returns an IDisposable, and disposing it shuts the host down.
            _webApiServer = WebApp.Start(url, (builder) => 
            {
                Startup.Configuration(builder, RecorderConfig.Instance, Telemetry.ProcessLoggerFactoryInstance.CreateLogger("WebApi"), _webApiStatus);
            });
        }

        public void Stop()
        {
            Logger.LogInformation("Stopping WebApi communication");

            // If Start was never called, the field is null and Stop only logs.
            if (_webApiServer != null)
            {
                _webApiStatus.IsWebApiStopping = true;
                _webApiServer.Dispose();
            }
        }
    }
}
