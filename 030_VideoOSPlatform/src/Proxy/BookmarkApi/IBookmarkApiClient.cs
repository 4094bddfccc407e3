/*
 * Defines the internal contract for a bookmark client. It is set up with login settings and a
 * debug-log flag and shut down with Close. In between it offers get, create, update and delete
 * calls, plus two searches that return arrays of bookmark data models.
 */
using System;

namespace VideoOS.Platform.Proxy.BookmarkApi
{
    internal interface IBookmarkApiClient
    {
        void Initialize(VideoOS.Platform.Login.LoginSettings loginSettings, bool debugLog);
        void Close();
        BookmarkDataModel BookmarkGet(Guid bookmarkId);
        NewBookmarkReferenceDataModel BookmarkGetNewReference(Guid deviceId, bool live);
        /// <summary>
        /// timeBegin and timeEnd are nullable but timeTrigged is required, so a bookmark can be
        /// created with only its trigger time.
        /// </summary>
        BookmarkDataModel BookmarkCreate(Guid deviceId, DateTime? timeBegin, DateTime timeTrigged,
            DateTime? timeEnd, string reference, string header, string description);
        void BookmarkDelete(Guid bookmarkId);
        /// <summary>
        /// Unlike create, every time argument here is nullable, timeTrigged included.
        /// </summary>
        void BookmarkUpdate(Guid bookmarkId, DateTime? timeBegin, DateTime? timeTrigged, DateTime? timeEnd,
            string reference, string header, string description);
        BookmarkDataModel[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit,
            string[] resourceTypes, Guid[] deviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerContains, string descriptionContains);
        /// <summary>
        /// Takes the same filters as BookmarkSearchTime, but the search starts from a bookmark id
        /// passed as a string rather than from a time.
        /// </summary>
        BookmarkDataModel[] BookmarkSearchFromBookmark(string fromBookmarkId, TimeSpan timeLimit, int countLimit,
            string[] resourceTypes, Guid[] deviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerContains, string descriptionContains);
    }
}
