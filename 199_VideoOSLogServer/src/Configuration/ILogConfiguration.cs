using System;
using System.Threading.Tasks;
using VideoOS.LogServer.Configuration.Data;

namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// Interface for getting and updating log configuration.
    /// </summary>
    internal interface ILogConfiguration
    {
        /// <summary>
        /// Gets the <see cref="LogConfigKey.AuditLogRetention"/>.
        /// </summary>
        int AuditLogRetention { get; }

        /// <summary>
        /// Gets the <see cref="LogConfigKey.RuleLogRetention"/>.
        /// </summary>
        int RuleLogRetention { get; }

        /// <summary>
        /// Gets the <see cref="LogConfigKey.SystemLogRetention"/>.
        /// </summary>
        int SystemLogRetention { get; }

        /// <summary>
        /// Gets the <see cref="LogConfigKey.AnonymousLogging"/>.
        /// </summary>
        bool AnonymousLogging { get; }

        /// <summary>
        /// Gets the <see cref="LogConfigKey.LastGuaranteedDeletion"/>.
        /// </summary>
        DateTime LastGuaranteedDeletion { get; }

        /// <summary>
        /// Initializes the log configuration from the underlying storage.
        /// </summary>
        Task LoadAsync();

        /// <summary>
        /// Updates the <see cref="LogRetentions"/>.
        /// </summary>
        /// <param name="logRetentions">The updated <see cref="LogRetentions"/>.</param>
        /// <returns>Awaitable task.</returns>
        Task UpdateRetentionsAsync(LogRetentions logRetentions);

        /// <summary>
        /// Updates <see cref="AnonymousLogging"/>.
        /// </summary>
        /// <param name="enabled">New value for <see cref="AnonymousLogging"/>.</param>
        /// <returns>Awaitable task.</returns>
        Task UpdateAnonymousLoggingAsync(bool enabled);

        /// <summary>
        /// Updates <see cref="LastGuaranteedDeletion"/>.
        /// </summary>
        /// <param name="dateTime">New <see cref="LastGuaranteedDeletion"/>.</param>
        /// <returns>Awaitable task.</returns>
        Task UpdateLastGuaranteedDeletionAsync(DateTime dateTime);
    }
}
