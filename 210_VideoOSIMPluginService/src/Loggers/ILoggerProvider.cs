using Microsoft.Extensions.Logging;
using VideoOS.IM.Plugin.Service.Properties;

namespace VideoOS.IM.Plugin.Service.Loggers
{
    /// <summary>
    /// Provides <see cref="ILogger"/> instances.
    /// </summary>
    public interface ILoggerProvider
    {
        /// <summary>
        /// Gets the constructed <see cref="ILogger"/> instance.
        /// </summary>
        /// <remarks>Do not store the instance for later use.
        /// Receive the instance from this property.</remarks>
        [NotNull] ILogger Logger { get; }
    }
}
