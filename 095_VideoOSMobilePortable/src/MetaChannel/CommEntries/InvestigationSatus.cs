/*
 * Status steps of an investigation with fixed numeric values 0 to 6; each Description attribute
 * holds the same text as its member name.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries {
    public enum InvestigationSatus {
        [Description("Initial")] Initial = 0,
        [Description("Saving")] Saving = 1,
        [Description("Saved")] Saved = 2,
        [Description("Locked")] Locked = 3,
        [Description("Completed")] Completed = 4,
        [Description("Canceled")] Canceled = 5,
        [Description("Done")] Done = 6
    }
}
