/*
 * Hosts a WebApiServer for recorder traffic. Initialize creates it on the port and scheme taken
 * from the server configuration and starts it, and Close stops it if it was created.
 */
using System;
using System.Collections.Concurrent;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.WebApi;

namespace VideoOS.Server.RecorderCommunication
{
    internal sealed class WebApiCommunicationProvider : ICommunicationProvider
    {
        private WebApiServer _webApiServer;
        private EventHandler<ConnectionChangedEventArgs> _connectionChanged;

        /// <summary>
        /// Implemented explicitly, so the event is reachable only through ICommunicationProvider.
        /// </summary>
        event EventHandler<ConnectionChangedEventArgs> ICommunicationProvider.ConnectionChanged
        {
            add { _connectionChanged += value; }
            remove { _connectionChanged -= value; }
        }

        public void Close()
        {
            if (_webApiServer != null)
                _webApiServer.Stop();
        }

        public void Initialize(ServerConfig config)
        {
            _webApiServer = new WebApiServer(config.WebApiConfig.Port, config.WebApiConfig.Scheme);
            _webApiServer.Start();
        }
    }
}
