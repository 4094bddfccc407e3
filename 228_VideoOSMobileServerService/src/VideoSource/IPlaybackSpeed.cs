/*
 * Holds a settable playback speed as a double.
 */
namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal interface IPlaybackSpeed
    {
        double PlaybackSpeed { get; set; }
    }
}
