using System;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    /// <summary>
    /// Permission on how monitor can be used.
    /// </summary>
    [Flags]
    public enum Permission
    {
        /// <summary>
        /// No permission
        /// </summary>
        None = 0,
        /// <summary>
        /// Read - a monitor will only show video.
        /// </summary>
        Read = 1,
        /// <summary>
        /// Write - a monitor is allowed to get new content.
        /// </summary>
        ReadWrite = 2,
        /// <summary>
        /// Operate - videowall is allowed to be controlled (preset and simultaneous content)
        /// </summary>
        Operate = 4,
        /// <summary>
        /// Playback mode is allowed
        /// </summary>
        Playback = 8
    }
}
