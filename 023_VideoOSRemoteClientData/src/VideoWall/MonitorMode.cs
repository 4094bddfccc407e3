/*
 * Lists the monitor modes. The shown state classes report Unknown, Live or Playback, and the
 * numeric value of a mode feeds MonitorState hash codes.
 */
namespace VideoOS.RemoteClient.Data.VideoWall
{
    public enum MonitorMode
    {
        Other,
        Unknown,
        Stop,
        Live,
        Playback,
    }
}
