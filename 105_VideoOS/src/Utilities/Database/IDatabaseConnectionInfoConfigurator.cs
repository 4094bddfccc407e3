using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Persists a connection string so that later readers of that storage object see it.
    /// </summary>
    public interface IDatabaseConnectionInfoConfigurator
    {
        /// <summary>
        /// Writes specified connection string to the appropriate storage object.
        /// </summary>
        /// <param name="connectionString">Connection string.</param>
        void Write(string connectionString);
    }
}
