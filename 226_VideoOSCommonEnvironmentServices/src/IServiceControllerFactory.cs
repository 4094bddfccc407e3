/*
 * Creates a controller for the Windows service with the given name.
 */
namespace VideoOS.Common.EnvironmentServices
{
    public interface IServiceControllerFactory
    {
        IServiceControllerService Create(string serviceName);
    }
}
