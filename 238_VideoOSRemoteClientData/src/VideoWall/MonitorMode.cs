/*
 * Mode reported by each MonitorState type; the base class reports Unknown.
 */
namespace VideoOS.RemoteClient.Data.VideoWall
{
    public enum MonitorMode
    {
        Unknown,
        Playback,
        Live
    }
}
