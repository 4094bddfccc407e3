/*
 * Live-frame outcome; a session that delivers a frame is reported as DataReceived.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    public enum StreamLiveStatus
    {
        DataReceived,
        NoData,
        NoConnection
    }
}
