namespace VideoOS.Management.Common
{
    /// <summary>
    /// Collection of constant which name is object action
    /// </summary>
    public static class PermissionObjectActions
    {
        /// <summary>
        /// Gets the generic read action
        /// </summary>
        public static readonly string GenericRead = "GENERIC_READ";

        /// <summary>
        /// Gets the generic write action
        /// </summary>
        public static readonly string GenericWrite = "GENERIC_WRITE";

        /// <summary>
        /// Gets the delete action
        /// </summary>
        public static readonly string Delete = "DELETE";

        /// <summary>
        /// Gets the trigger event action
        /// </summary>
        public static readonly string TriggerEvent = "TRIGGER_EVENT";

        /// <summary>
        /// Gets the browse video action
        /// </summary>
        public static readonly string BrowseVideo = "BROWSE_VIDEO";

        /// <summary>
        /// Gets the export avi action
        /// </summary>
        public static readonly string ExportAvi = "EXPORT_AVI";

        /// <summary>
        /// Gets the export database action
        /// </summary>
        public static readonly string ExportDatabase = "EXPORT_DATABASE";

        /// <summary>
        /// Gets the smart search action
        /// </summary>
        public static readonly string SmartSearch = "SMARTSEARCH";

        /// <summary>
        /// Gets the speak live action
        /// </summary>
        public static readonly string SpeakLive = "SPEAK_LIVE";

        /// <summary>
        /// Gets the talk live action
        /// </summary>
        public static readonly string TalkLive = "TALK_LIVE";
    }
}
