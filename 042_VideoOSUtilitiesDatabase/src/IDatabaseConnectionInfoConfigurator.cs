namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Represents mechanism that allow save db connection string.
    /// </summary>
    public interface IDatabaseConnectionInfoConfigurator
    {
        /// <summary>
        /// Save connection string.
        /// </summary>
        /// <param name="connectionString"></param>
        void Write(string connectionString);
    }
}
