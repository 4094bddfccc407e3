/*
 * Exposes progress as a single int value.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface IProgressTracker {
        int Progress { get; }
    }
}
