/*
 * Declares one method, DisposeQuiet; the interface does not extend IDisposable.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface IDisposableQuiet {
        void DisposeQuiet();
    }
}
