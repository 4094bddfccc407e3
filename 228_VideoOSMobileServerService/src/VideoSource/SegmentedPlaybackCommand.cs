/*
 * Playback command that also carries the speed current when it was queued.
 */
namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class SegmentedPlaybackCommand : PlaybackCommand
    {
        public double Speed { get; set; }
    }
}
