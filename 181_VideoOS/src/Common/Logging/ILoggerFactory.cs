using System;

using Microsoft.Extensions.Logging;

namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Provide a logger factory to provide loggers.
    /// </summary>
    public interface ILoggerFactory : IDisposable
    {
        /// <summary>
        /// Provide a logger for a category.
        /// If ".Net logging" is used category is normaly the type of the originating object.
        /// </summary>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        ILogger CreateLogger(string categoryName);

        /// <summary>
        /// Provides a logger from a general type parameter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        ILogger CreateLogger<T>();

        /// <summary>
        /// Provides a logger from a normal type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        ILogger CreateLogger(Type type);
    }
}
