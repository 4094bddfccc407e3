using Microsoft.Extensions.Logging;

namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Wrapper interface for <see cref="AppPoolHelperWrapper"/> factory to enable unit testing
    /// </summary>
    public interface IAppPoolHelperWrapperFactory
    {
        /// <summary>
        /// Each call creates a new helper, which the caller must dispose.
        /// </summary>
        IAppPoolHelperWrapper CreateAppPoolHelperWrapper(ILogger log);
    }
}
