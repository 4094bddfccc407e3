using System;
#pragma warning disable CA1716
namespace VideoOS.Platform.Util
{
    /// <summary>
    /// 
    /// </summary>
    public class SmartSearchStatus
    {
        /// <summary>
        /// Unspecified error
        /// </summary>
        public static string StatusUnspecifiedError = "UnspecifiedError";

        /// <summary>
        /// Search is in progress.
        /// </summary>
        public static string StatusSearchInProgress = "SearchInProgress";

        /// <summary>
        /// Search succeeded and search results are available. Will be set to SearchEndTimeReached of the end time is reached.
        /// </summary>
        public static string StatusSearchResultReady = "SearchResultReady";

        /// <summary>
        /// Search ended. End time was reached. However, if new motion starts in a new data file, the search will be running again.
        /// </summary>
        public static string StatusSearchEndTimeReached = "SearchEndTimeReached";

        /// <summary>
        /// Search canceled.
        /// </summary>
        public static string StatusSearchCanceled = "SearchCanceled";


        /// <summary>
        /// Gets or sets the current search time.
        /// </summary>
        /// <value>The current search time.</value>
        public DateTime CurrentSearchTime { get; set; }

        /// <summary>
        /// Gets or sets the status. See SmartSearchStatus.StatusXxx
        /// </summary>
        /// <value>The status.</value>
        public string Status { get; set; }
    }
}
#pragma warning restore CA1716
