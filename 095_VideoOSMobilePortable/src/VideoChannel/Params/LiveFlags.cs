using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params {
    /// <summary>
    /// Defines the status of Live feed.
    /// </summary>
    [Flags]
    public enum LiveFlags {
        /// <summary>
        /// Unknown status.
        /// </summary>
        Nothing = 0,
        /// <summary>
        /// Live Feed requested
        /// </summary>
        LiveFeed = 1 << 0,
        /// <summary>
        /// Live motion has been detected.
        /// </summary>
        Motion = 1 << 1,
        /// <summary>
        /// Request about recording status.
        /// </summary>
        Recording = 1 << 2,
        /// <summary>
        /// Start the video output.
        /// </summary>
        Notification = 1 << 3,
        /// <summary>
        /// Camera Connection lost.
        /// </summary>
        CameraConnectionLost = 1 << 4,
        /// <summary>
        /// Database fail.
        /// </summary>
        DatabaseFail = 1 << 5,
        /// <summary>
        /// Disk Is full.
        /// </summary>
        DiskFull = 1 << 6,
        /// <summary>
        /// Client Live Stopped
        /// </summary>
        ClientLiveStopped = 1 << 7
    }
}
