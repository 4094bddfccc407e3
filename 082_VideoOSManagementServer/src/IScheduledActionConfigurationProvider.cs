using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides the configuration for a scheduled action.
    /// </summary>
    /// <typeparam name="T">Type of the configuration.</typeparam>
    public interface IScheduledActionConfigurationProvider<T>
    {
        /// <summary>
        /// Retrieves the action configuration.
        /// </summary>
        /// <param name="token">The CancellationToken to use to cancel the task.</param>
        /// <returns>The configuration.</returns>
        Task<T> GetActionConfigurationAsync(CancellationToken token);
    }
}
