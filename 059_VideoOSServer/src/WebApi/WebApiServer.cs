/*
 * Hosts the Web API through OWIN self-hosting on a given port and scheme. Start builds the base
 * address, creates a WebApiStatus and hands both the status and the server config to
 * Startup.Configuration. Stop marks that status as stopping and then disposes the host.
 */
using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using Microsoft.Owin.Hosting;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Server.WebApi
{
    internal sealed class WebApiServer
    {
        public WebApiServer(int port, string scheme) : this(port, scheme, Server.DebugLoggerFactory.CreateLogger("WebApiServer"))
        {
        }

        public WebApiServer(int port, string scheme, ILogger logger)
        {
            Port = port;
            Logger = logger;
            Scheme = scheme;
        }

        // Multi-threaded calls to Start or Stop are not supported
        public void Start()
        {
            string baseAddress = String.Format(CultureInfo.InvariantCulture, "{0}://+:{1}/", Scheme, Port);

            Logger.LogInformation("Starting WebApi communication with baseaddress : {BaseAddress}", baseAddress);

            // Start OWIN host
            _webApiStatus = new WebApiStatus();
            _webApiServer = WebApp.Start(baseAddress, builder => Startup.Configuration(builder, ServerConfig.Instance, _webApiStatus));
        }

        // Multi-threaded calls to Start or Stop are not supported
        public void Stop()
        {
            Logger.LogInformation("Stopping WebApi communication");

            if (_webApiServer != null)
            {
                // The flag is raised before Dispose so that the exception-logging middleware,
                // which holds this same status object, sees the stop in progress. If Start was
                // never called, Stop only logs.
                _webApiStatus.IsWebApiStopping = true;
                _webApiServer.Dispose();
            }
        }

        public int Port { get; private set; }

        public string Scheme { get; private set; }

        private ILogger Logger { get; set; }

        private IDisposable _webApiServer;
        private WebApiStatus _webApiStatus;
    }
}
