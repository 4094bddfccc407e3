using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// An interface to manage database connections
    /// </summary>
    public interface ISqlConnectionManager
    {
        /// <summary>
        /// Create a database connection
        /// </summary>
        /// <returns>A database connection</returns>
        DatabaseConnection GetSqlConnection();

        /// <summary>
        /// Executes an action with retry
        /// </summary>
        /// <param name="action">The action</param>
        /// <param name="cancellationToken">The cancellation token to use for cancelling the FUNC operation</param>
        void ExecuteRetryable(Action<DatabaseConnection> action, CancellationToken cancellationToken);

        /// <summary>
        /// Executes an action with retry
        /// </summary>
        /// <param name="action">The action</param>
        void ExecuteRetryable(Action<DatabaseConnection> action);

        /// <summary>
        /// Executes a function with retry
        /// </summary>
        /// <typeparam name="T">The return type of the function</typeparam>
        /// <param name="func">The function</param>
        /// <param name="cancellationToken">The cancellation token to use for cancelling the FUNC operation</param>
        /// <returns>The result of the function</returns>
        T ExecuteRetryable<T>(Func<DatabaseConnection, T> func, CancellationToken cancellationToken);

        /// <summary>
        /// Executes a function with retry
        /// </summary>
        /// <typeparam name="T">The return type of the function</typeparam>
        /// <param name="func">The function</param>
        /// <returns>The result of the function</returns>
        T ExecuteRetryable<T>(Func<DatabaseConnection, T> func);

        /// <summary>
        /// Executes an action with retry
        /// </summary>
        /// <typeparam name="T">The return type of the function</typeparam>
        /// <param name="func">The function</param>
        /// <param name="cancellationToken">The cancellation token to use for cancelling the FUNC operation</param>
        /// <returns>The result of the function</returns>
        Task<T> ExecuteRetryableAsync<T>(Func<DatabaseConnection, Task<T>> func, CancellationToken cancellationToken);

        /// <summary>
        /// Executes a function with retry
        /// </summary>
        /// <typeparam name="T">The return type of the function</typeparam>
        /// <param name="func">The function</param>
        /// <returns>The result of the function</returns>
        Task<T> ExecuteRetryableAsync<T>(Func<DatabaseConnection, Task<T>> func);

        /// <summary>
        /// Executes an action with retry
        /// </summary>
        /// <param name="action">The action</param>
        /// <param name="cancellationToken">The cancellation token to use for cancelling the FUNC operation</param>
        Task ExecuteRetryableAsync(Func<DatabaseConnection, Task> action, CancellationToken cancellationToken);

        /// <summary>
        /// Executes an action with retry
        /// </summary>
        /// <param name="action">The action</param>
        Task ExecuteRetryableAsync(Func<DatabaseConnection, Task> action);

        /// <summary>
        /// Get sql connection info
        /// </summary>
        /// <returns>SQL Connection info</returns>
        IDatabaseConnectionInfo GetConnectionInfo();

        /// <summary>
        /// Gets the database name in the database connection string
        /// </summary>
        string DatabaseName { get; }

        /// <summary>
        /// Gets the server name in the database connection string
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// The logger for the sql connection manager
        /// </summary>
        ILogger Logger { get; }
    }
}
