using System;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Primary entry point to create different kinds of logger interfaces, should handle evaluation of configuration.
    /// </summary>
    public interface ILoggerFactory : IDisposable
    {
        /// <summary>
        /// Create a logger for interoperability with .Net core logging world, for instance in WCF
        /// </summary>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName);
        /// <summary>
        /// Category is the type name; unlike the string overload, no "Microsoft" suppression
        /// applies.
        /// </summary>
        Microsoft.Extensions.Logging.ILogger CreateLogger<T>();
        Microsoft.Extensions.Logging.ILogger CreateLogger(Type type);

        /// <summary>
        /// Create a logger
        /// </summary>
        /// <param name="loggerName"></param>
        /// <returns></returns>
        ILog CreateLog(string loggerName = "Default Logger");
    }
}
