/*
 * Supplies SQL Server connection strings through ISqlConnectionSecureStorage, whose single read
 * method each storage answers differently. SqlConnectionInMemoryStorage returns a fixed string
 * given at construction, and SqlConnectionSecureStorage returns the ConnectionString it inherits
 * from its base. SqlConnectionModifiedStorage wraps any other storage and rewrites the server and
 * database on every read. Wrappers can be stacked, because the wrapped object is only seen through
 * the interface.
 */
using System;
using System.Data.SqlClient;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// A class for providing the current Sql Connection String and allows for secure saving of the string for later use
    /// like secure Registry or key based file encryption is out of scope for this implementation
    /// </summary>
    [CLSCompliant(true)]
    public interface ISqlConnectionSecureStorage
    {
        string ReadAndSecureConnectionString();
    }

    public interface ISqlConnectionStorageConfigurator
    {
        void WriteConnectionString(SqlConnectionStringBuilder sqlConnectionStringBuilder);

        string RetrieveConnectionString();
    }

    /// <summary>
    /// Storage for SQL Connection string that will be read into RAM.
    /// The SQL Server connection string is securely transferred from the Registry (storage).
    /// This is the default class to use in Client, where the ConfigurationFile is not available
    /// </summary>
    public sealed class SqlConnectionInMemoryStorage : ISqlConnectionSecureStorage
    {
        private string _connectionString;

        public SqlConnectionInMemoryStorage(string connectionString)
        {
            // Null and empty strings are both rejected, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException(nameof(connectionString));
            _connectionString = connectionString;
        }

        public string ReadAndSecureConnectionString()
        {
            return _connectionString;
        }
    }

    /// <summary>
    /// Storage for SQL Connection string that will use one string from another Storage and modify on the get for context specific adjustment
    /// Client will typically be handed a modified insance where the DataSource / ServerAdressName is modified based
    /// on the Management Services Address in the environment that we are connecting to.
    /// </summary>
    public sealed class SqlConnectionModifiedStorage : ISqlConnectionSecureStorage
    {
        /// <summary>
        /// Keyword passed to the builder's Remove when no database is given; it must match the
        /// keyword SqlConnectionStringBuilder uses for the database.
        /// </summary>
        private const string InitalCatalogName = "Initial Catalog";

        private ISqlConnectionSecureStorage _sqlConnectionStorage;

        private readonly string _dataSourceName;

        private readonly string _databaseName;

        public SqlConnectionModifiedStorage(
            ISqlConnectionSecureStorage connectionStorage,
            string dataSourceName,
            string databaseName = null)
        {
            _sqlConnectionStorage = connectionStorage ?? throw new ArgumentNullException(nameof(connectionStorage));
            // Only a null dataSourceName is rejected, so an empty one is accepted. databaseName
            // may be null or empty, and either one means the database is dropped from the string.
            _dataSourceName = dataSourceName ?? throw new ArgumentNullException(nameof(dataSourceName));
            _databaseName = databaseName;
        }

        public string ReadAndSecureConnectionString()
        {
            // The wrapped storage is read again on every call, so nothing is cached here and a
            // change in the inner string shows on the next read. The builder throws if the inner
            // string cannot be parsed.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(_sqlConnectionStorage.ReadAndSecureConnectionString());
            builder.DataSource = _dataSourceName;
            // Example: the inner string "Data Source=a;Initial Catalog=X;Integrated Security=True"
            // with dataSourceName "b" and no database gives "Data Source=b;Integrated
            // Security=True". With databaseName "Y" it gives "Data Source=b;Initial
            // Catalog=Y;Integrated Security=True".
            if (string.IsNullOrEmpty(_databaseName))
            {
                builder.Remove(InitalCatalogName);
            }
            else
            {
                builder.InitialCatalog = _databaseName;
            }

            return builder.ConnectionString;
        }
    }

    /// <summary>
    /// Storage of one server type's SQL connection string in the connection registry; it is also
    /// the connection information that a <see cref="SqlConnectionManager"/> connects with.
    /// </summary>
    public sealed class SqlConnectionSecureStorage : DatabaseConnectionInfoFromStorage, ISqlConnectionSecureStorage
    {
        public SqlConnectionSecureStorage(SqlConnectionServerType serverType)
            : base(serverType)
        {
        }

        public string ReadAndSecureConnectionString()
        {
            return ConnectionString;
        }
    }
}
