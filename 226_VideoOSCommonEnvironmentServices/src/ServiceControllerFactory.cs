/*
 * Creates a new ServiceControllerService for the named service on each call; the caller owns and
 * disposes it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace VideoOS.Common.EnvironmentServices
{
    [SupportedOSPlatform("Windows")]
    public class ServiceControllerFactory : IServiceControllerFactory
    {
        public IServiceControllerService Create(string serviceName)
        {
            return new ServiceControllerService(serviceName);
        }
    }
}
