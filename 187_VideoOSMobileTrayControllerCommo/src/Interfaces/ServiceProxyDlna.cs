/*
 * Creates a tray icon service proxy from a factory, by default one reaching a local named pipe.
 */
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.Interfaces
{
    public class ServiceProxyDlna : ServiceProxy<ITrayIconServiceBase>
    {
        /// <summary>
        /// The pipe address ends with the configured service id, so each id gets its own endpoint.
        /// </summary>
        public ServiceProxyDlna() : this(() => new ServiceProxyBase<ITrayIconServiceBase>(
                "net.pipe://localhost/VideoOS/Dlna/" + ServerConfig.Instance.GetServiceId(),
                "TrayIconService"))
        {
        }

        /// <summary>
        /// Accepts any factory.
        /// </summary>
        public ServiceProxyDlna(System.Func<ServiceProxyBase<ITrayIconServiceBase>> factory) : base(factory)
        {
        }
    }
}
