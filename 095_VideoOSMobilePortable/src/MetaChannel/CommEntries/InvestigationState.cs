/*
 * Lifecycle states of an investigation, numbered 0 to 5, each tagged with a Description matching
 * its name.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries {
    public enum InvestigationState {
        [Description("InProgress")] InProgress = 0,
        [Description("Completed")] Completed = 1,
        [Description("Old")] Old = 2,
        [Description("Imported")] Imported = 3,
        [Description("Error")] Error = 4,
        [Description("Locked")] Locked = 5
    }
}
