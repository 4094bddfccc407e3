namespace VideoOS.Management.Common.DataAccess
{
    /// <summary>
    /// Interface which defines minimum database configuration.
    /// </summary>
    public interface IDatabaseConfiguration
    {
        /// <summary>
        /// The connection string to the database.
        /// </summary>
        string ConnectionString { get; }
    }
}
