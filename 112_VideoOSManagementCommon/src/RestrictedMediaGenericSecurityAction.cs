namespace VideoOS.Management.Common
{
    /// <summary>
    /// Define strings used for <see cref="VideoOS.Management.Interfaces.SecurityRestrictedMedia"/>.
    /// </summary>
    public static class RestrictedMediaGenericSecurityAction
    {
        /// <summary>
        /// Generic Permission to create a restricted media.
        /// </summary>
        public const string CreateRestrictedMedia = "CREATE_RESTRICTIONS";

        /// <summary>
        /// Generic Permission to read restricted media metadata.
        /// </summary>
        public const string ReadRestrictedMedia = "READ_RESTRICTIONS";

        /// <summary>
        /// Generic Permission to delete restricted media.
        /// </summary>
        public const string DeleteRestrictedMedia = "DELETE_RESTRICTIONS";

        /// <summary>
        /// Generic Permission to view restricted live video.
        /// </summary>
        public const string ViewRestrictedLive = "VIEW_RESTRICTED_LIVE";

        /// <summary>
        /// Generic Permission to listen restricted live audio.
        /// </summary>
        public const string ListenRestrictedLive = "LISTEN_RESTRICTED_LIVE";

        /// <summary>
        /// Generic Permission to playback restricted media.
        /// </summary>
        public const string PlaybackRestrictedMedia = "PLAYBACK_RESTRICTED_RECORDINGS";
    }
}
