/*
 * Feeds a frame-rate meter: OnFrame records one frame, Reset starts over.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface IFpsMeterMeasure {
        void Reset();
        void OnFrame();
    }
}
