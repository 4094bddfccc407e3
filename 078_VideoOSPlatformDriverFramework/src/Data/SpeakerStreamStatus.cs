/*
 * Outcome of sending a speaker frame; the base SendFrame always returns NoConnection.
 */
using VideoOS.Platform.DriverFramework.Data.Ptz;

namespace VideoOS.Platform.DriverFramework.Data
{
    public enum SpeakerStreamStatus
    {
        DataSent,
        NoConnection
    }
}
