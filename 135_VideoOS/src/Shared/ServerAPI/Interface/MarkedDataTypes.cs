namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Can be used to add more than one type of marked data.
    /// </summary>
    public static class MarkedDataTypes
    {
        /// <summary>
        /// General markers that should update a bookmark, but only is associated with sequence data (when attached with a bookmark and the user wants to export))
        /// </summary>
        public static int General = 1;

        /// <summary>
        /// Mark data, any marker with time interval.
        /// </summary>
        public static int MarkedData = 2;

        /// <summary>
        /// Alarms should attach to a bookmark if one exist.
        /// </summary>
        public static int Alarm = 4;
        
        /// <summary>
        /// Bookmarks are metadata that can be used for sequence and bookmark export.
        /// </summary>
        public static int Bookmark = 8;
    }
}
