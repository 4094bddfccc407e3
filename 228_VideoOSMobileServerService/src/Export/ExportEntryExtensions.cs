namespace VideoOS.Mobile.Server.Service.Export
{
    using System;
    using System.Linq;
    using VideoOS.Mobile.Portable;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Mobile.Server.Service.Configuration;

    /// <summary>
    /// Static extension methods for ExportEntry
    /// </summary>
    public static class ExportEntryExtensions
    {
        /// <summary>
        /// Test if export is ready for removal.
        /// </summary>
        /// <param name="entry">The export</param>
        /// <param name="now">The time</param>
        /// <param name="timeout">The timeout</param>
        /// <returns>true if ready</returns>
        internal static bool ReadyForDeletion(this ExportEntry entry, DateTime now, TimeSpan timeout)
        {
            // Both the completion time and the queue time must be older than the timeout. A
            // timestamp later than now gives a negative span, so that entry never qualifies.
            return entry.StateForDeletion() &&
                now - entry.CompletedOnUTC > timeout && 
                now - entry.QueuedOnUTC > timeout;
        }

        /// <summary>
        /// Test if export is ready for the Deleted status.
        /// </summary>
        /// <param name="entry">The export</param>
        /// <returns>true if ready</returns>
        internal static bool StateForDeletion(this ExportEntry entry)
        {
            return entry.HasCompleted();
        }

        /// <summary>
        /// Test if export as completed or failed
        /// </summary>
        /// <param name="entry">The export</param>
        /// <returns>true if completed or failed</returns>
        internal static bool HasCompleted(this ExportEntry entry)
        {
            int serverState = entry.State;
            // This relies on the order of the ServerState values. States at or above
            // ProcessingSucceeded count as finished, and states below Active count as failed.
            // Everything from Active up to ProcessingSucceeded counts as still running.
            return serverState >= (int)ServerState.ProcessingSucceeded || serverState < (int)ServerState.Active;
        }

        /// <summary>
        /// Test if export is in any state before completed.
        /// </summary>
        /// <param name="entry">The export</param>
        /// <returns>true if before completed</returns>
        internal static bool IsInProgress(this ExportEntry entry)
        {
            return !entry.HasCompleted();
        }

        /// <summary>
        /// Test if export was exported from this service,
        /// i.e. the export exists on this service.
        /// </summary>
        /// <param name="export">The export</param>
        /// <returns>Whether this server exported the given export</returns>
        public static bool IsThisServerExport(this IExportEntry export)
        {
            // The service id is read from the global config on every call, not cached.
            return export.ProcessingServerId == InternalConfig.Config.ServerSettingsExt.Identification.ServiceId;
        }
    }
}
