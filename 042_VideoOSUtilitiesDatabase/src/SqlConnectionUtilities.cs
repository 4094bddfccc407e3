/*
 * Builds the SqlConnectionStringBuilder that the database utilities start from. Pooling and
 * encryption options are fixed, and authentication is chosen by whether a user name is given. The
 * constants name the local default server, the SQL Server system database and the default product
 * database, for callers to pass in as data source or database name.
 */
using System.Data.SqlClient;

namespace VideoOS.Utilities.Database
{
    public static class SqlConnectionUtilities
    {
        public const string LocalhostDataSource = "localhost";

        public const string MasterDatabaseName = "master";

        public const string DefaultDatabaseName = "Surveillance";

        /// <summary>
        /// Generates a <see cref="SqlConnectionStringBuilder"/> that contains the specified,
        /// commonly used connection string options. Optimized for use with Surveillance
        /// Management Server SQL server configuration.
        /// </summary>
        /// <param name="dataSource">The value for the Data Source property. See
        /// <see cref="System.Data.SqlClient.SqlConnection.ConnectionString"/> for documentation on acceptable values.
        /// This is generally a network name or, for the default instance, localhost.</param>
        /// <param name="databaseName">
        /// <para>The value for the Initialial Catalog property, also known as the database name.</para>
        /// <para>If missing, the user needs to provide the database name at connect time and it will be validated.</para>
        /// </param>
        /// <param name="userName">The value for the User ID property. Optional value for using non-Windows login.
        /// Specify both userName and password, or neither.</param>
        /// <param name="password">The value for the Password property. Optional value for using non-Windows login.
        /// Specify both userName and password, or neither.</param>
        /// <returns>A SQL connection string builder initialized with the specified options.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// dataSource is <c>null</c> or the empty string.
        /// </exception>
        public static SqlConnectionStringBuilder GenerateConnectionString(
            string dataSource,
            string databaseName = null,
            string userName = null,
            string password = null)
        {
            if (string.IsNullOrEmpty(dataSource))
            {
                throw new System.ArgumentNullException(nameof(dataSource));
            }

            // The comparison is true when exactly one of the two is null or empty. For example, a
            // user name with a null password throws InvalidOperationException.
            if (string.IsNullOrEmpty(userName) != string.IsNullOrEmpty(password))
            {
                throw new System.InvalidOperationException("userName and password need to be set together");
            }

            // Without a user name the login uses Windows integrated security. With one, it uses
            // SQL Server authentication with the UserID and Password set below. The pool allows up
            // to 1000 connections for each distinct connection string.
            var sqlConnectionBuilder = new SqlConnectionStringBuilder
            {
                DataSource = dataSource,
                IntegratedSecurity = string.IsNullOrEmpty(userName),
                MaxPoolSize = 1000,
                // Encryption of the data passed to/from the SQL Server.
                // There are multiple reason why this should be true (default when missing), even on a local server:
                // https://github.com/dotnet/SqlClient/issues/101#issuecomment-413147847
                Encrypt = true,
                // We avoid setting up a certificate on our default database as this will complicate setup significantly,
                // and potentially lead to new issues. E.g. Self signed certificates, certificate distribution,
                // cert expiry and name validation.
                // In this configuration encryption does not protect against man-in-the-middle attacks.
                TrustServerCertificate = true
            };
            // A null database name leaves Initial Catalog out, so the database has to be supplied
            // before connecting. Any other value, even an empty one, is written as given.
            if (databaseName != null)
            {
                sqlConnectionBuilder.InitialCatalog = databaseName;
            }
            
            if (userName != null)
            {
                sqlConnectionBuilder.UserID = userName;
                sqlConnectionBuilder.Password = password;
            }

            // The builder is returned rather than the string, so callers can still change
            // properties. For example, ("localhost", "Surveillance") yields Data Source=localhost,
            // Initial Catalog=Surveillance, Integrated Security=True, Max Pool Size=1000,
            // Encrypt=True and TrustServerCertificate=True.
            return sqlConnectionBuilder;
        }
    }
}
