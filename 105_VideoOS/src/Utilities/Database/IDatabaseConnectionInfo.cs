using System;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Describes how to reach one SQL Server database: server, database name, authentication type
    /// and the full connection string built from them. The clone methods return a copy with only
    /// the database name changed, so the same server and credentials can be pointed at 'master' or
    /// another database.
    /// </summary>
    [CLSCompliant(true)]
    public interface IDatabaseConnectionInfo
    {
        /// <summary>
        /// Server instance name.
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// Database name.
        /// </summary>
        string DatabaseName { get; }

        /// <summary>
        /// Get complete SQL connection string.
        /// </summary>
        string ConnectionString { get; }

        /// <summary>
        /// Application name.
        /// </summary>
        string ApplicationName { get;  }

        /// <summary>
        /// Authentication type.
        /// </summary>
        AuthenticationType AuthenticationType { get; }

        /// <summary>
        /// Verify that the object is in a valid state, that reflects the correct state of the DB.
        /// </summary>
        void Validate();

        /// <summary>
        /// Create a copy of this object, where the database name has been changed.
        /// </summary>
        /// <param name="newDatabaseName">The new database name to use.</param>
        /// <returns></returns>
        IDatabaseConnectionInfo CloneWithNewDatabaseName(string newDatabaseName);

        /// <summary>
        /// Create a copy of this object, where the database name has been changed to 'master'.
        /// </summary>
        /// <returns></returns>
        IDatabaseConnectionInfo CloneWithMasterDatabaseName();
    }
}
