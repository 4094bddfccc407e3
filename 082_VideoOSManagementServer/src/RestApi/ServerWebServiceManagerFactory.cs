/*
 * Gives the discovery endpoint a disposable wrapper around ServerWebServiceManager. The wrapper is
 * built on the ServerPort app setting, parsed with the invariant culture and defaulting to 8080.
 * Both port queries go through CallWithRetry, with an error callback that always returns false.
 * The discovery endpoint treats a result of 0 from either query as failure.
 */
using System.Globalization;

using VideoOS.Management.Common;
using VideoOS.Server.Webservice.Shared;


namespace VideoOS.Management.Server.RestApi
{
    internal class ServerWebServiceManagerFactory : IServerWebServiceManagerFactory
    {
            public IServerWebServiceManager CreateServerWebServiceManager()
            {
                return new ServerWebServiceManagerWrapper();
            }
    }

    internal class ServerWebServiceManagerWrapper :IServerWebServiceManager
    {
        private ServerWebServiceManager _inner;
        public ServerWebServiceManagerWrapper()
        {
            // If ServerPort is not an integer, int.Parse throws FormatException and the wrapper is
            // never created.
            _inner = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort",@"8080"),CultureInfo.InvariantCulture));
        }

        public void Dispose()
        {
            // Disposing the wrapper disposes the inner manager, which the caller's using block
            // relies on.
            _inner.Dispose();
        }

        public int GetVmoServerPort()
        {
            return this._inner.CallWithRetry(
                client => { return client.GetVmoServerPort(); },
                null,
                (ex, ac) =>
                {
                    return false;
                });
        }          
                
        public int GetVmoServerSecurePort()
        {
            return this._inner.CallWithRetry(
                client => { return client.GetVmoServerSecurePort(); },
                null,
                (ex, ac) =>
                {
                    return false;
                });
        }  
    }
}
