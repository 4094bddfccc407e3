#region

using System;

#endregion

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Encapsulates data about a change that may have occurred to the playback of a VideoWallMonitor.
    /// </summary>
    public class VideoWallMonitorPlaybackStateChanged : EventArgs
    {
    }
}
