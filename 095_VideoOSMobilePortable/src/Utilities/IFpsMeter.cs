/*
 * Reports a measured frame rate as a double Fps value.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface IFpsMeter {
        double Fps { get; }
    }
}
