/*
 * Result of sending one speaker frame: sent, no matching reservation, or rejected by the device.
 */
namespace VideoOS.Recorder.ObjectModel
{
    internal enum SpeakResult
    {
        Ok = 0,
        NoReservation = 1,
        DeviceRejected = 2,
    }
}
