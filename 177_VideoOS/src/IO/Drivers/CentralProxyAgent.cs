using System;
using System.Linq;

using VideoOS.ICPDriver.Proxies;
using static VideoOS.ICPDriver.Proxies.Central;
using VideoOS.Common.Proxy.ServiceRegistration;
using VideoOS.Common.Services;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Facade around the Central proxy and its configuration proxy
    /// </summary>
    class CentralProxyAgent
    {
        private VideoOS.ICPDriver.Proxies.Central _proxy;
        private IInfoProvider _infoProvider;

        /// <summary>
        /// Event occurs when the connection or disconnection to a device has succeeded
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceEvent;

        /// <summary>
        /// Event occurs when central proxy has connected or disconnected from the server
        /// </summary>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChangedEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        public CentralProxyAgent(IInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Logon to a Central Proxy with the supplied information. 
        /// The method blocks until a positive or negative result is supplied.
        /// </summary>
        /// <param name="uri">The address of the server.</param>
        /// <param name="userName">The user name to use when logging on.</param>
        /// <param name="password">The password to use when logging on.</param>
        /// <param name="token">The user token to use when logging in.</param>
        /// <returns>True if the logon was successfull.</returns>
        public static bool TestLogOn(Uri uri, string userName, string password, string token)
        {
            var logOnSuccessfull = false;

            IInfoProvider provider = new OnetimeInfoProvider(uri, userName, password, token);
            VideoOS.ICPDriver.Proxies.Central proxy = CreateCentralProxy(provider);

            // Start takes the token here, while the instance Start call uses the info provider
            // alone.
            proxy.Start(token);

            // Polls every 10 ms with no time limit, so this blocks for as long as the proxy stays
            // NotLoggedIn.
            while (proxy.ConnectionState == ConnectionState.NotLoggedIn)
                System.Threading.Thread.Sleep(10);

            logOnSuccessfull = proxy.IsConnected;
            proxy.Stop();

            return logOnSuccessfull;
        }

        public bool Start()
        {
            bool isSuccess = true;

            // Calling Start again while running does nothing, and it always returns true whether
            // or not the proxy connects.
            if (_proxy == null)
            {
                _proxy = CreateCentralProxy(_infoProvider);
                _proxy.DeviceEvent += _proxy_DeviceEvent;
                _proxy.ConnectionStateChanged += _proxy_ConnectionStateChanged;
                _proxy.Start();
            }

            return isSuccess;
        }

        public void Stop()
        {
            if (_proxy != null)
            {
                // Handlers are removed after stopping so events raised during Stop still reach
                // subscribers, and a later Start builds a fresh proxy.
                _proxy.Stop();
                _proxy.DeviceEvent -= _proxy_DeviceEvent;
                _proxy.ConnectionStateChanged -= _proxy_ConnectionStateChanged;
                _proxy = null;
            }
        }

        private static VideoOS.ICPDriver.Proxies.Central CreateCentralProxy(IInfoProvider infoProvider)
        {
            var host = infoProvider.Uri.Host;
            var port = FindPortFromRegisteredServices(infoProvider);
            // Connects over plain HTTP on the original host, whatever scheme the configured URI
            // uses.
            return new VideoOS.ICPDriver.Proxies.Central(new UriBuilder(Uri.UriSchemeHttp, host, port).Uri, infoProvider);
        }

        private static int FindPortFromRegisteredServices(IInfoProvider infoProvider)
        {
            var cred = ICPUtility.CreateCredentials(infoProvider.Uri, infoProvider.UserName, infoProvider.Password);

            // Used when the registration service is unreachable, lists no central service, or
            // returns a URI with port 0.
            var defaultPort = 1237;

            using (var ws = new ServiceRegistrationService())
            {
                ws.Url = new UriBuilder(
                    infoProvider.Uri.Scheme,
                    infoProvider.Uri.Host,
                    infoProvider.Uri.Port,
                    "servercommandservice/ServiceRegistrationService.asmx").Uri.ToString();
                ws.Credentials = cred;
                try
                {
                    var services = ws.GetServices();
                    var service = services?.FirstOrDefault(s =>
                        s.type == ServiceTypes.ServiceType_CentralService);

                    // Only the first URI of the first central service is used.
                    var centralUri = service?.uri[0];
                    if (centralUri != null)
                    {
                        var port = new Uri(centralUri).Port;
                        if (port != 0)
                            defaultPort = port;
                    }
                }
                catch (System.Web.Services.Protocols.SoapException)
                {
                }
                catch (System.Net.WebException)
                {
                }
            }

            return defaultPort;
        }


        private void _proxy_DeviceEvent(object sender, DeviceEventArgs e)
        {
            DeviceEvent?.Invoke(this, e);
        }

        private void _proxy_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            ConnectionStateChangedEvent?.Invoke(this, e);
        }
    }

}
