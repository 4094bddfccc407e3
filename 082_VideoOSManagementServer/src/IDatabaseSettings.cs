using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for database settings component.
    /// </summary>
    public interface IDatabaseSettings
    {
        /// <summary>
        /// Gets or sets the connection timeout in milliseconds for database requests.
        /// </summary>
        /// <value>The connection timeout in milliseconds for database requests.</value>
        int ConnectionTimeout
        {
            // Value is in milliseconds, unlike DeadlockPause, which is in seconds; converting
            // between the two is up to the caller.
            get;
            // Settable so one settings instance can be tuned after creation. Every consumer
            // holding the same instance sees the change.
            set;
        }


        /// <summary>
        /// Gets or sets the deadlock pause seconds for database requests.
        /// </summary>
        /// <value>The deadlock pause seconds for database requests.</value>
        int DeadlockPause
        {
            // Value is in seconds. A pause of 5 with DeadlockRetries of 3 waits at most 15 seconds
            // between attempts in total, before execution time is counted.
            get;
            // Settable at runtime. Changing it affects any request that reads it afterwards.
            set;
        }

        /// <summary>
        /// Gets or sets the number of deadlock retries for database requests.
        /// </summary>
        /// <value>The number of deadlock retries for database requests.</value>
        int DeadlockRetries
        {
            // Number of retries after a deadlock. With 0, a deadlock is not retried, provided the
            // implementation counts retries rather than attempts.
            get;
            // Settable at runtime alongside DeadlockPause, so both should be changed together to
            // keep the total wait predictable.
            set;
        }

        /// <summary>
        /// Gets or sets the execution time threshold for logging database requests as 'Execution times for SQL operations exceeded ...'.
        /// </summary>
        /// <value>The execution time threshold for database requests.</value>
        TimeSpan ExecutionTimeThreshold
        {
            // A TimeSpan rather than a millisecond int, so it needs no unit conversion. Only
            // requests slower than this are logged.
            get;
            // Settable at runtime to make slow-query logging more or less sensitive.
            set;
        }

        /// <summary>
        /// Gets or sets the request timeout in milliseconds for database requests.
        /// </summary>
        /// <value>The request timeout in milliseconds for database requests.</value>
        int RequestTimeout
        {
            // Value is in milliseconds, the same unit as ConnectionTimeout. It limits a request,
            // not the opening of a connection.
            get;
            // Settable at runtime. It applies to requests issued after the change.
            set;
        }

        /// <summary>
        /// Gets the connection manager for sql queries.
        /// </summary>
        /// <returns>An instance of ISqlConnectionManager</returns>
        ISqlConnectionManager GetSqlConnectionManager();

        /// <summary>
        /// The connection string of the management server's database (the data components that open
        /// their own connections take it).
        /// </summary>
        string ConnectionString { get; }
    }
}
