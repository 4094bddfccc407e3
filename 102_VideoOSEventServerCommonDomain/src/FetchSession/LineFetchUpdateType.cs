namespace VideoOS.EventServer.Common.Domain.FetchSession
{
    /// <summary>
    /// The type of update reported for a fetched line.
    /// </summary>
    public enum LineFetchUpdateType
    {
        /// <summary>
        /// Line fetch setting in UPDATE mode, indicates that that will only get update for lines.
        /// </summary>
        Updated,
        /// <summary>
        /// Line fetch setting in INSERT mode, indicates that that will only get updated for new lines.
        /// </summary>
        Inserted,
        /// <summary>
        /// Line fetch setting in INSERT mode, indicates that that will only get delete event.
        /// </summary>
        Deleted,
        /// <summary>
        /// Line fetch setting in INSERT mode, indicates that it will get updated for any line type.
        /// </summary>
        Non,
        /// <summary>
        /// The name the alarms domain (170) uses for Deleted.
        /// </summary>
        Removed = Deleted
    }
}
