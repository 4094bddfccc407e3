using System;
using System.Threading.Tasks;
using VideoOS.LogServer.Configuration.Data;

namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// Interface for accessing log configuration.
    /// </summary>
    internal interface ILogConfigurationHandler : IDisposable
    {
        /// <summary>
        /// Starts listening for changes to the <see cref="ILogConfiguration"/>.
        /// </summary>
        Task StartAsync();

        /// <summary>
        /// Asynchronically loads the current <see cref="ILogConfiguration"/>.
        /// </summary>
        /// <returns>The <see cref="ILogConfiguration"/> instance.</returns>
        Task<ILogConfiguration> LoadConfigurationAsync();

        /// <summary>
        /// Updates the <see cref="LogRetentions"/> in the DB.
        /// </summary>
        /// <param name="logRetentions">Updated <see cref="LogRetentions"/>.</param>
        /// <returns>Awaitable task.</returns>
        Task UpdateRetentionsAsync(LogRetentions logRetentions);

        /// <summary>
        /// Updates the <see cref="ILogConfiguration.AnonymousLogging"/> in the DB.
        /// </summary>
        /// <param name="enabled">Updated <see cref="ILogConfiguration.AnonymousLogging"/>.</param>
        /// <returns>Awaitable task.</returns>
        Task UpdateAnonymousLoggingAsync(bool enabled);

        /// <summary>
        /// Event handler for configuration change of log anonymization.
        /// </summary>
        event EventHandler<AnonymousLoggingChangedEventArgs> AnonymousLoggingChanged;
    }
}
