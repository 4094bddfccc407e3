using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    /// <summary>
    /// Each evidence lock can be sorted on the fields contained in this class
    /// </summary>
    public static class EvidenceLockSortTargets
    {
        /// <summary>
        /// Sorting on the Headline field
        /// </summary>
        public static readonly string Headline = SortOrderOption.Header.ToString();

        /// <summary>
        /// Sorting on the Description field
        /// </summary>
        public static readonly string Description = SortOrderOption.Description.ToString();

        /// <summary>
        /// Sorting on the From field
        /// </summary>
        public static readonly string From = SortOrderOption.StartTime.ToString();

        /// <summary>
        /// Sorting on the To field
        /// </summary>
        public static readonly string To = SortOrderOption.EndTime.ToString();

        /// <summary>
        /// Sorting on the Created field
        /// </summary>
        public static readonly string Created = SortOrderOption.CreateTime.ToString();

        /// <summary>
        /// Sorting on the Expires field
        /// </summary>
        public static readonly string Expires = SortOrderOption.RetentionExpireTime.ToString();

        /// <summary>
        /// Sorting on the User field
        /// </summary>
        public static readonly string User = SortOrderOption.UserName.ToString();

        /// <summary>
        /// Sorting on the Size field
        /// </summary>
        public static readonly string Size = SortOrderOption.Size.ToString();
    }
}
