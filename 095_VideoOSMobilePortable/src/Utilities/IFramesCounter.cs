/*
 * Exposes a frame count as an int.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface IFramesCounter {
        int Count { get; }
    }
}
