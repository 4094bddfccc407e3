/*
 * The default factory for ElevatedAction; it returns a new WindowsServiceControllerWrapper for
 * every requested service name, with no caching.
 */
using System.ServiceProcess;
using VideoOS.Mobile.Helpers;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class WindowsServiceControllerFactory : IServiceControllerFactory<WindowsServiceControllerWrapper>
    {
        public WindowsServiceControllerWrapper GetServiceController(string serviceName)
        {
            return new WindowsServiceControllerWrapper(serviceName);
        }
    }
}
