namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Read-only access to a stored connection string, with no way to write it back.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface ISqlConnectionReadonlyStorage
    {
        /// <summary>
        /// Retrieves a connection string from a storage object (e.g. from registry or file system).
        /// </summary>
        /// <returns>Connection string.</returns>
        string RetrieveConnectionString();
    }
}
