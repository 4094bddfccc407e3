using VideoOS.IdentityServer.Helper;

namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Configuration of the database
    /// </summary>
    public class DatabaseSettings
    {
        /// <summary>
        /// Connectionstring to the database
        /// </summary>
        public string ConnectionString { get; set; } = DatabaseConnectionHelper.GetDatabaseConnectionString();
    }
}
