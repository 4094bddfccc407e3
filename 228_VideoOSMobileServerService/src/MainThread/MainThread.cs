/*
 * Runs the mobile server between start and stop. Start opens the HTTP server with its fixed
 * handlers and the tray controller's named-pipe service, then logs in to the management server on
 * a background task so that it can return at once. The login reports its outcome to the tray
 * service, loads the settings of the first configuration, initializes the managers that depend on
 * them and adds the gateway and identity-provider handlers to the HTTP server that is already
 * running. Stop closes both listeners, and stops the export and investigation managers only if the
 * login got far enough to start them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Mobile.Http;
using VideoOS.Mobile.KeyManagement;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Upnp;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.AccessControl;
using VideoOS.Mobile.Server.Service.ApiGateway;
using VideoOS.Mobile.Server.Service.Export;
using VideoOS.Mobile.Server.Service.HttpHandler;
using VideoOS.Mobile.Server.Service.IdpReverseProxy;
using VideoOS.Mobile.Server.Service.Logging;
using VideoOS.Mobile.Server.Service.Investigations;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Mobile.Server.Service.TrayIconSvc;
using VideoOS.Mobile.Server.Service.TwoStepsVerification;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Server.Service.VideoUpload;
using VideoOS.Mobile.TCP;
using VideoOS.Mobile.TrayController.Common.Interfaces;
using static VideoOS.Mobile.TrayIconComm.TrayComm;

namespace VideoOS.Mobile.Server.Service.MainThread
{
    /// <summary>
    /// The mobile server's work between the service's start and stop: its HTTP server on the
    /// configured address, with the handlers of its aliases; then its own login to the VMS, after which
    /// it reads its settings from its server item and starts the parts that need the VMS; and the tray
    /// controller's service on the named pipe of its service id.
    /// </summary>
    internal class MainThread : IControl
    {
        private HttpServer _httpServer;
        private readonly TrayIconService _trayIconService = new TrayIconService();
        private ServiceHost _trayIconServiceHost;
        private bool _entryManagersStarted;

        public void Start()
        {
            var address = InternalConfig.Config.HttpMetaChannel.Address;
            // Listens on the configured meta-channel address; each alias added below is routed to
            // its handler.
            _httpServer = new HttpServer(address.IP, address.Port, null, HttpServer.Type.Http, new HttpListenerAsyncFactory());
            _httpServer.AddHandler(Aliases.HttpCommunicationAlias, CommunicationManager.Instance.Process);
            _httpServer.AddHandler(Aliases.HttpDeviceConfigurationAlias, new HttpDeviceConfigurationHandler().Process);
            _httpServer.AddHandler(Aliases.HttpExportAlias, HttpExportDownloadHandler.Process);
            _httpServer.AddHandler(MobileServiceDescription.DeviceDescriptionPath.TrimStart('/'), HttpUpnpDeviceDescriptionHandler.Process);
            _httpServer.AddHandler("Branding/Cobranding", HttpCoBrandingHandler.Process);
            _httpServer.Start();
            // The service id is appended to the base address, so the pipe address differs for each
            // service id.
            _trayIconServiceHost = new ServiceHost(_trayIconService, new Uri(TrayIconService.BaseAddress + InternalConfig.Config.ServerSettings.Identification.ServiceId));
            _trayIconServiceHost.AddServiceEndpoint(typeof(ITrayIconServiceMobile), new NetNamedPipeBinding(), TrayIconService.EndpointName);
            _trayIconServiceHost.Open();
            // The login runs on a thread-pool task and catches its own exceptions, so Start does
            // not wait for the management server.
            Task.Run(() => LogInToVms());
        }

        /// <summary>
        /// Logs the server in to the management server of its configuration; without it (a failed login is
        /// logged by PribeZoWrapper) the clients' logins end in the VMS's error.
        /// </summary>
        private void LogInToVms()
        {
            try
            {
                var server = InternalConfig.Config.ManagementServer;
                // Without an address nothing else starts: the tray shows NotConnected, and the
                // managers stay uninitialized, which is why Stop skips them.
                if (string.IsNullOrEmpty(server.Address.IP))
                {
                    Log.Error("MainThread.LogInToVms", "No management server is configured.");
                    _trayIconService.ConnectionState = MobileServerState.NotConnected;
                    return;
                }
                // The login is built from the configured address and credentials; the credentials
                // count as an AD user only when their AuthType is exactly "Negotiate".
                var pribeZo = new PribeZoWrapper(new LoginData
                {
                    ServerUri = new UriBuilder(server.Address.Scheme, server.Address.IP, server.Address.Port).Uri,
                    Username = server.Credentials.UserName,
                    Password = server.Credentials.Password,
                    AdUser = server.Credentials.AuthType == "Negotiate",
                    IsSecured = server.IsSecured
                });
                pribeZo.InitializePribeZo();
                // A failed login leaves the tray at NotConnected and starts none of the components
                // below.
                if (!pribeZo.ServerLogIn())
                {
                    _trayIconService.ConnectionState = MobileServerState.NotConnected;
                    return;
                }
                _trayIconService.ConnectionState = MobileServerState.Connected;
                // Connected is reported before the rest of the setup; an exception later in the
                // setup changes it to Failure.
                pribeZo.InitializeDrarivelMultiUser(pribeZo.GetServersUris(pribeZo.GetSiteItem()));

                // Only the first configuration's properties are used. If there is none, every
                // component below is initialized from an empty dictionary.
                var settings = pribeZo.GetConfigurations()?.FirstOrDefault()?.Properties ?? new Dictionary<string, string>();
                InternalConfig.Config.InitFromConfigSettings(settings);
                DrarivelConfiguration.Instance.InitFromConfigSettings(settings);
                ServerAccessConfiguration.Instance.InitFromConfigSettings(settings);
                VideoUploadManager.Instance.InitFromConfigSettings(settings);
                SystemLog.InitFromConfigSettings(settings);
                // Exports and investigations load their entries from the work folder, then start when the
                // settings enable them.
                ExportManager.Instance.Initialize(PasswordManager.Instance);
                InvestigationsManager.Instance.Initialize(PasswordManager.Instance);
                ExportWorkFolder.Instance.Initialize(InvestigationsManager.Instance, ExportManager.Instance);
                // The settings are applied only after both managers and the work folder are
                // initialized.
                ExportManager.Instance.InitFromConfigSettings(settings, InternalConfig.Config);
                InvestigationsManager.Instance.InitFromConfigSettings(settings);
                // Set only after the two managers are initialized and configured, so Stop stops
                // them only when this point was reached.
                _entryManagersStarted = true;
                TwoStepsVerificationManager.Instance.InitFromConfigSettings(settings);
                // The task is not awaited, so the login continues at once; exceptions from that
                // task are not caught by the handler below.
                _ = AccessControlManager.Instance.InitializeAsync();

                if (ServerFeaturesFlags.ProxyApiGatewayEnabled())
                {
                    RestApiGateway.Instance.Initialize(CommunicationManager.Instance);
                    // _httpServer is null if Stop ran before this point, and the handler is then
                    // not added.
                    _httpServer?.AddHandler(InternalConfig.Config.ProxyApiGateway.Alias, RestApiGateway.Instance.HandleRequest);
                }
                IdpReverseProxy.IdpReverseProxy.Instance.Start();
                _httpServer?.AddHandler(IdpConfiguration.UriAlias, IdpReverseProxy.IdpReverseProxy.Instance.HandleRequest);
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is logged with its message and sets the tray to
                // Failure. Components initialized before the exception stay as they are.
                Log.Error("MainThread.LogInToVms", ex.Message);
                _trayIconService.ConnectionState = MobileServerState.Failure;
            }
        }

        public void Stop()
        {
            // Stop can run while the login task is still going and does not wait for it.
            _httpServer?.Stop();
            _httpServer = null;
            _trayIconServiceHost?.Close();
            _trayIconServiceHost = null;
            if (_entryManagersStarted)
            {
                ExportManager.Instance.Stop();
                InvestigationsManager.Instance.Stop();
            }
        }
    }
}
