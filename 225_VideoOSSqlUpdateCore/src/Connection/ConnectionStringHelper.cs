using Microsoft.Data.SqlClient;

namespace VideoOS.SqlUpdate.Core.Connection
{
    public class ConnectionStringHelper
    {
        /// <summary>
        /// Gets the connection string to master db.
        /// </summary>
        /// <remarks>
        /// NOTE: This is a SQL Server-specific function. It is not a requirement that the VMS primary database reside in the database 'master'
        /// and should therefore not be a requirement for any other database backend that the VMS supports.
        /// </remarks>
        /// <param name="connectionString">The connection string.</param>
        public static string GetConnectionStringToMasterDb(string connectionString)
        {
            // Every other setting, including credentials, is kept; only the catalog changes to
            // master.
            var connectionStringBuilder = new SqlConnectionStringBuilder(connectionString)
            {
                InitialCatalog = "master"
            };

            return connectionStringBuilder.ConnectionString;
        }

        /// <summary>
        /// Extracts the name of the database from the provided connectionstring.
        /// </summary>
        /// <remarks>
        /// NOTE: This is a SQL Server-specific function. It is not equal for other database backends and should either be omitted or harmonized to
        /// not make the assumption that the DB name comes from "InitialCatalog" in the supplied connectionstring.
        /// </remarks>
        /// <param name="connectionString">The connection string.</param>
        public static string ExtractDbName(string connectionString)
        {
            // Returns an empty string when the connection string sets no catalog.
            var connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);

            return connectionStringBuilder.InitialCatalog;
        }
    }
}
