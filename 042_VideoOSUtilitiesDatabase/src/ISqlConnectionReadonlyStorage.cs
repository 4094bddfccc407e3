namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Defines a read-only storage for sql connection strings
    /// </summary>
    public interface ISqlConnectionReadonlyStorage
    {
        /// <summary>
        /// Gets a connection string from a readonly resource, such as the environment variable or the registry.
        /// </summary>
        /// <returns>A connection string.</returns>
        string RetrieveConnectionString();
    }
}
