namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Per-device permissions for the limited mobile user. Live, playback and each bookmark
    /// operation are separate flags, so having one does not grant another. For example, viewing
    /// bookmarks can be allowed while adding, editing or deleting them is not.
    /// </summary>
    public interface IStreamingDeviceCapabilities
    {
        #region LimitedMobile
        /// <summary>
        /// Identifier if live is enabled.
        /// </summary>
        bool LiveEnabled { get; }

        /// <summary>
        /// Identifier if playback is enabled.
        /// </summary>
        bool PlaybackEnabled { get; }

        /// <summary>
        /// Identifier if add bookmark is allowed.
        /// </summary>
        bool BookmarkAddEnabled { get; }

        /// <summary>
        /// Identifier if delete bookmark is allowed.
        /// </summary>
        bool BookmarkDeleteEnabled { get; }

        /// <summary>
        /// Identifier if edit bookmark is allowed.
        /// </summary>
        bool BookmarkEditEnabled { get; }

        /// <summary>
        /// Identifier if view bookmark is allowed.
        /// </summary>
        bool BookmarkViewEnabled { get; }
        #endregion
    }
}
