using System;

namespace VideoOS.Platform.Live
{
    /// <summary>
    /// Enumeration for the different icons that can be added to live image.
    /// </summary>
    [Flags]
    public enum StatusFlags
    {
        /// <summary>
        /// Each flag is one bit, so icons combine with bitwise OR; for example Motion | Recording
        /// is 0x6.
        /// </summary>
        None = 0,
        LiveFeed = 0x1,
        Motion = 0x2,
        Recording = 0x4,
        Notification = 0x8,
        CameraConnectionLost = 0x10,
        DatabaseFail = 0x20,
        DiskFull = 0x40,
        ClientLiveStopped = 0x80,
        /// <summary>
        /// All is 0xff, covering exactly the eight defined bits. A new flag at 0x100 or above would
        /// not be included in All unless All is widened too.
        /// </summary>
        All = 0xff
    }
}
