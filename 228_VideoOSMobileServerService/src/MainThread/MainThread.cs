using VideoOS.Mobile.Http;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.HttpHandler;
using VideoOS.Mobile.TCP;

namespace VideoOS.Mobile.Server.Service.MainThread
{
    /// <summary>
    /// The mobile server's work between the service's start and stop: its HTTP server on the
    /// configured address, with the handlers of its aliases.
    /// </summary>
    internal class MainThread : IControl
    {
        private HttpServer _httpServer;

        public void Start()
        {
            var address = InternalConfig.Config.HttpMetaChannel.Address;
            _httpServer = new HttpServer(address.IP, address.Port, null, HttpServer.Type.Http, new HttpListenerAsyncFactory());
            _httpServer.AddHandler(Aliases.HttpDeviceConfigurationAlias, new HttpDeviceConfigurationHandler().Process);
            _httpServer.AddHandler(Aliases.HttpExportAlias, HttpExportDownloadHandler.Process);
            _httpServer.Start();
        }

        public void Stop()
        {
            _httpServer?.Stop();
            _httpServer = null;
        }
    }
}
