/*
 * Choice of what to do with old files: move them, delete them, or leave them.
 */
namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries {
    public enum OldFilesConfig {
        Move,
        Delete,
        DoNothing
    }
}
