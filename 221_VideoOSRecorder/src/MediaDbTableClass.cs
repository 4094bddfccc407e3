using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Specifies which tables that should be queried.
    /// </summary>
    [Flags()]
    public enum MediaDbTableClass
    {
        /// <summary>
        /// Query the normal tables.
        /// </summary>
        Table = 1,

        /// <summary>
        /// Query the local archives in the same bank. (If no local archive exists the value will be ignored, hence this argument is always ignored).
        /// </summary>
        LocalArchivesInSameBank = 2,

        /// <summary>
        /// Query local archives in other banks than the current (active) bank. (If no local archives exist the value will be ignored).
        /// </summary>
        LocalArchivesInOtherBanks = 4,

        /// <summary>
        /// Query sticker locked tables.
        /// </summary>
        StickerLockedData = 16
    }
}
