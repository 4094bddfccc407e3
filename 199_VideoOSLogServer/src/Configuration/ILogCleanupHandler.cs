namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// Interface for the cleanup handler.
    /// </summary>
    internal interface ILogCleanupHandler
    {
        /// <summary>
        /// Removes logs exceeding the configured retention.
        /// </summary>
        /// <param name="truncatePercentageLimit">How many percent of the logs which should be removed in each transaction.</param>
        /// <returns>True if all clean up has been performed/there are no more logs to truncate.</returns>
        System.Threading.Tasks.Task<bool> RemoveExpiredAsync(int truncatePercentageLimit);

        /// <summary>
        /// Updates the DateOfRemoval in the DB according to the provided log configuration (<see cref="ILogConfiguration"/>).
        /// </summary>
        /// <param name="logRetentionConfiguration">Log retentions configuration.</param>
        /// <returns>True if expiration dates successfully were updated.</returns>
        System.Threading.Tasks.Task<bool> UpdateExpirationDatesAsync(ILogConfiguration logRetentionConfiguration);
    }
}
