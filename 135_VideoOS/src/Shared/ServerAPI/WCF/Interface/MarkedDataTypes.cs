namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Values that indicate if marked data is general, regarding bookmarks or alarm.
    /// </summary>
    public static class MarkedDataTypes
    {
        /// <summary>
        /// General marked data.
        /// </summary>
        public static int General = 1;

        /// <summary>
        /// Marked data.
        /// </summary>
        public static int MarkedData = 2;

        /// <summary>
        /// Marked data is about an alarm.
        /// </summary>
        public static int Alarm = 4;

        /// <summary>
        /// Marked data is about a bookmark.
        /// </summary>
        public static int Bookmark = 8;
    }
}
