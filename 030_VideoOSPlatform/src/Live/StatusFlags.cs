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
        /// States the mobile server's live sources watch; the image server's status keys set none of them.
        /// </summary>
        ServerConnectionLost = 0x100,
        VideoOverflow = 0x200,
        NormalFramerate = 0x400,
        NormalImage = 0x800,
        /// <summary>
        /// The live source's connection settings are not valid for the source; the source cannot deliver.
        /// </summary>
        InvalidLiveSourceSecificConnectionSettings = 0x1000,
        /// <summary>
        /// The source of the live stream is offline.
        /// </summary>
        VideoSourceOffline = 0x2000,
        /// <summary>
        /// The stream's payload was replaced; a value the mobile server's (228) live sources watch.
        /// </summary>
        PayloadReplaced = 0x4000,
        /// <summary>
        /// The stream could not be opened with its pass key, or the source is not available: the desktop client's (240)
        /// metadata live stream reports these as errors (own values; no status key of the image server sets them).
        /// </summary>
        PassKeyFailure = 0x8000,
        Unavailable = 0x10000,
        /// <summary>
        /// All is 0xff, covering the eight bits the image server's status keys set; the flags from
        /// 0x100 up are not included.
        /// </summary>
        All = 0xff
    }
}
