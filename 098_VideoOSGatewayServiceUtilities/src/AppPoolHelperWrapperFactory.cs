/*
 * Builds a new AppPoolHelperWrapper on each call, bound to the logger the caller passes in.
 */
using Microsoft.Extensions.Logging;

namespace VideoOS.GatewayService.Utilities
{
    public class AppPoolHelperWrapperFactory : IAppPoolHelperWrapperFactory
    {
        public IAppPoolHelperWrapper CreateAppPoolHelperWrapper(ILogger log)
        {
            return new AppPoolHelperWrapper(log);
        }
    }
}
