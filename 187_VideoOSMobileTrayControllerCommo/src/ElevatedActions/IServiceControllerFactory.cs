/*
 * Creates a service controller by name; being covariant, it lets specific wrapper factories fit.
 */
using VideoOS.Mobile.Helpers;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public interface IServiceControllerFactory<out T> where T : IServiceController
    {
        T GetServiceController(string serviceName);
    }
}
