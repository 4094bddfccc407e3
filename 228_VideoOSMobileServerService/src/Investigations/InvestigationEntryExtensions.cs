using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Investigations

{
    /// <summary>
    /// Resides in the service so it can be accessed by multiple classes
    /// </summary>
    public static class InvestigationEntryExtensions
    {
        /// <summary>
        /// An entry counts as finished when it is Completed or Canceled. Every other status,
        /// including any added to the enum later, counts as in progress.
        /// </summary>
        internal static bool HasCompleted(this InvestigationEntry entry)
        {
            return entry.Status == InvestigationSatus.Completed || entry.Status == InvestigationSatus.Canceled;
        }

        internal static bool IsInProgress(this InvestigationEntry entry)
        {
            return !HasCompleted(entry);
        }
    }
}
