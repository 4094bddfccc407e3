#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A Bookmark object represents the stored version of a bookmark found in the system
    /// </summary>
    public class Bookmark
    {
        /// <summary>
        /// Gets and sets the Bookmark FQID
        /// </summary>
        public FQID BookmarkFQID { get; set; }

        /// <summary>
        /// Gets and sets the Bookmark description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets and sets the Bookmark header
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets and sets the external Bookmark reference
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Gets and sets the timestamp of the bookmark region start
        /// </summary>
        public DateTime TimeBegin { get; set; }

        /// <summary>
        /// Gets and sets the timestamp of the bookmark region end
        /// </summary>
        public DateTime TimeEnd { get; set; }

        /// <summary>
        /// Gets and sets the timestamp when the bookmark was originally created
        /// </summary>
        public DateTime TimeTrigged { get; set; }

        /// <summary>
        /// Gets and sets the user associated with this bookmark object
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// When temporarily stored with fqid header,  resolve and retrieve the full device item
        /// </summary>
        public Item GetDeviceItem()
        {
            // Looks up the parent id of the bookmark FQID as a camera first, then as a microphone,
            // then as a speaker, and returns the first item found, or null if none matches.
            // BookmarkFQID must be set or this throws.
            Item item = GetDeviceItem(BookmarkFQID.ParentId, Kind.Camera) ??
                GetDeviceItem(BookmarkFQID.ParentId, Kind.Microphone);

            if (item == null)
                item = GetDeviceItem(BookmarkFQID.ParentId, Kind.Speaker);
            return item;
        }

        private Item GetDeviceItem(Guid id, Guid kind)
        {
            // When the server id has a user context, that context's configuration is used instead
            // of the global one, so the lookup is scoped to that login.
            if (BookmarkFQID.ServerId.UserContext != null)
                return BookmarkFQID.ServerId.UserContext.Configuration.GetItem(id, kind);
            return Configuration.Instance.GetItem(id, kind);
        }
    }

    /// <summary>
    /// Bookmark Service class. Singleton pattern.
    /// </summary>
    public class BookmarkService
    {
        /// <summary>
        /// Lazily created, and not thread-safe: two threads reading Instance at the same time can
        /// each create an instance. The setter lets a subclass replace the default service.
        /// </summary>
        private static BookmarkService _instance;

        /// <summary>
        /// Gets the BookmarkService instance
        /// </summary>
        public static BookmarkService Instance
        {
            // The getter is marked DebuggerStepThrough so the debugger does not step into this
            // accessor.
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (_instance == null)
                    _instance = new BookmarkService();
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Create a new bookmark in the DRARIVEL environment
        /// </summary>
        /// <param name="deviceFqid"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        public virtual Bookmark BookmarkCreate(FQID deviceFqid, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            // The base class performs no work: it returns null, and the void overloads below do
            // nothing. A useful service comes from a subclass assigned to Instance.
            return null;
        }

        /// <summary>
        /// Search for bookmarks meeting search criterias
        /// </summary>
        /// <param name="serverId">The server where to search. If null, search will use a server ID associated with the first camera specified</param>
        /// <param name="time">The start of the timespan.</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <returns>A list of found bookmarks</returns>
        public virtual Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            // Returns null rather than an empty array, so callers must check for null before
            // iterating.
            return null;
        }

        /// <summary>
        /// Search for bookmarks meeting search criterias
        /// </summary>
        /// <param name="serverId">The server where to search. If null, search will use a server ID associated with the first camera specified</param>
        /// <param name="time">The start of the timespan.</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <param name="searchHeader">Use the search string for searches in the header</param>
        /// <param name="searchDescription">Use the search string for searches in the description</param>
        /// <param name="searchReference">Use the search string for searches in the reference</param>
        /// <param name="searchUser">Use the search string for searches in the user</param>
        /// <param name="headerFilter">Use the search string to filter the results, only for headers</param>
        /// <param name="descriptionFilter">Use the search string to filter the results, only for descriptions</param>
        /// <returns>A list of found bookmarks</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "fqids")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str")]
        public virtual Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // Base class returns null like the shorter overload; the extra flags and filters only
            // matter in an override.
            return null;
        }

        /// <summary>
        /// Search for bookmarks from a previous bookmark meeting search criterias
        /// </summary>
        /// <param name="fromBookmarkFQID">FQID of previous Bookmark object, original search result</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <returns>A list of found bookmarks</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "fqids")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str")]
        public virtual Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            // Base class returns null; paging on from a previous result depends on an override.
            return null;
        }

        /// <summary>
        /// Search for bookmarks from a previous bookmark meeting search criterias
        /// </summary>
        /// <param name="fromBookmarkFQID">FQID of previous Bookmark object, original search result</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <param name="searchHeader">Use the search string for searches in the header</param>
        /// <param name="searchDescription">Use the search string for searches in the description</param>
        /// <param name="searchReference">Use the search string for searches in the reference</param>
        /// <param name="searchUser">Use the search string for searches in the user</param>
        /// <param name="headerFilter">Use the search string to filter the results, only for headers</param>
        /// <param name="descriptionFilter">Use the search string to filter the results, only for descriptions</param>
        /// <returns>A list of found bookmarks</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "fqids")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str")]
        public virtual Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // Base class returns null, same as the shorter overload.
            return null;
        }

        /// <summary>
        /// Search for bookmarks meeting search criterias in an asynchronous way
        /// </summary>
        /// <param name="serverId">The server where to search. If null, search will use a server ID associated with the first camera specified</param>
        /// <param name="time">The start of the timespan.</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <param name="resultCallbackEventHandler">Delegate triggered when search has been completed (tip: handle the callback on the string TAG)</param>
        /// <param name="asyncState">Optional asynchronous state object</param>
        public virtual void BookmarkSearchTimeAsync(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        { }

        /// <summary>
        /// Search for bookmarks meeting search criterias in an asynchronous way
        /// </summary>
        /// <param name="serverId">The server where to search. If null, search will use a server ID associated with the first camera specified</param>
        /// <param name="time">The start of the timespan.</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <param name="searchHeader">Use the search string for searches in the header</param>
        /// <param name="searchDescription">Use the search string for searches in the description</param>
        /// <param name="searchReference">Use the search string for searches in the reference</param>
        /// <param name="searchUser">Use the search string for searches in the user</param>
        /// <param name="headerFilter">Use the search string to filter the results, only for headers</param>
        /// <param name="descriptionFilter">Use the search string to filter the results, only for descriptions</param>
        /// <param name="resultCallbackEventHandler">Delegate triggered when search has been completed (tip: handle the callback on the string TAG)</param>
        /// <param name="asyncState">Optional asynchronous state object</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "fqids")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str")]
        public virtual void BookmarkSearchTimeAsync(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        { }

        /// <summary>
        /// Search for bookmarks from a previous bookmark meeting search criterias
        /// </summary>
        /// <param name="fromBookmarkFQID">FQID of previous Bookmark object, original search result</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <param name="resultCallbackEventHandler">Delegate triggered when search has been completed (tip: handle the callback on the string TAG)</param>
        /// <param name="asyncState">Optional asynchronous state object</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "fqids")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str")]
        public virtual void BookmarkSearchFromBookmarkAsync(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        { }

        /// <summary>
        /// Search for bookmarks from a previous bookmark meeting search criterias
        /// </summary>
        /// <param name="fromBookmarkFQID">FQID of previous Bookmark object, original search result</param>
        /// <param name="timeLimitUSec">The duration of the timespan. Use 0 to ignore the timespan limit.</param>
        /// <param name="countLimit">Maximum number of results. Use 0 to ignore</param>
        /// <param name="kinds">List of Kind guids to include in the search. The Kind can be retrieved with <see cref="VideoOS.Platform.FQKind.Guid"></see></param>
        /// <param name="fqids">Optional list of devices to search</param>
        /// <param name="optUsers">Optional list of users to search. Use null to ignore</param>
        /// <param name="optSearchStr">Optional search string to search for in the header and description. Use null in not used</param>
        /// <param name="searchHeader">Use the search string for searches in the header</param>
        /// <param name="searchDescription">Use the search string for searches in the description</param>
        /// <param name="searchReference">Use the search string for searches in the reference</param>
        /// <param name="searchUser">Use the search string for searches in the user</param>
        /// <param name="headerFilter">Use the search string to filter the results, only for headers</param>
        /// <param name="descriptionFilter">Use the search string to filter the results, only for descriptions</param>
        /// <param name="resultCallbackEventHandler">Delegate triggered when search has been completed (tip: handle the callback on the string TAG)</param>
        /// <param name="asyncState">Optional asynchronous state object</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "fqids")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str")]
        public virtual void BookmarkSearchFromBookmarkAsync(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        { }

        /// <summary>
        /// Get bookmark data for this FQID
        /// </summary>
        /// <param name="bookmarkFQID">The FQID to retrieve bookmark data for</param>
        /// <returns>Bookmark object containing bookmark data</returns>
        public virtual Bookmark BookmarkGet(FQID bookmarkFQID)
        {
            // Returns null in the base class whether or not the bookmark exists.
            return null;
        }

        /// <summary>
        /// Get bookmark data for a bookmark id, as the user of userContext sees it
        /// </summary>
        public virtual Bookmark BookmarkGet(UserContext userContext, Guid objectId)
        {
            return null;
        }

        /// <summary>
        /// Search for bookmarks meeting search criterias, as the user of userContext sees them
        /// </summary>
        public virtual Bookmark[] BookmarkSearchTime(UserContext userContext, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            return null;
        }

        /// <summary>
        /// Search for bookmarks meeting search criterias, as the user of userContext sees them
        /// </summary>
        public virtual Bookmark[] BookmarkSearchTime(UserContext userContext, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return null;
        }

        /// <summary>
        /// Search for bookmarks from a previous bookmark, as the user of userContext sees them
        /// </summary>
        public virtual Bookmark[] BookmarkSearchFromBookmark(UserContext userContext, Guid fromBookmarkID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            return null;
        }

        /// <summary>
        /// Search for bookmarks from a previous bookmark, as the user of userContext sees them
        /// </summary>
        public virtual Bookmark[] BookmarkSearchFromBookmark(UserContext userContext, Guid fromBookmarkID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return null;
        }

        /// <summary>
        /// Updates a bookmark with header and description field.
        /// Only the header and description is updated
        /// </summary>
        /// <param name="bookmark">Bookmark object, where the BookmarkFQID must be set</param>
        /// <returns>Bookmark object containing updated bookmark data</returns>
        public virtual Bookmark BookmarkUpdate(Bookmark bookmark)
        {
            // Returns null in the base class, so a caller cannot tell success from having no
            // implementation.
            return null;
        }

        /// <summary>
        /// Delete a bookmark
        /// </summary>
        /// <param name="bookmarkFQID">The FQID to delete bookmark for</param>
        public virtual void BookmarkDelete(FQID bookmarkFQID)
        { }

        /// <summary>
        /// Delete a bookmark
        /// </summary>
        /// <param name="bookmark">The bookmark to delete for</param>
        public virtual void BookmarkDelete(Bookmark bookmark)
        { }

        /// <summary>
        /// Request a new external Bookmark reference. The reference is registered with the server
        /// as a pending reference awaiting confirmation. The system will automatically timeout the reference
        /// if not confirmed within a fixed timespan.
        /// </summary>
        /// <param name="deviceFQID">FQID of the device where the trigger was recorded</param>
        /// <param name="live">true if the trigger occurred in the live feed at the device</param>
        /// <returns>Returns the actual external Bookmark reference</returns>
        public virtual BookmarkReference BookmarkGetNewReference(FQID deviceFQID, bool live)
        {
            // Base class returns null and registers no pending reference.
            return null;
        }

        /// <summary>
        /// The BookmarkSearchCompletedEventArgs is used in conjunction with Async Bookmark Search
        /// </summary>
        public class BookmarkSearchCompletedEventArgs : AsyncResultEventArgs
        {
            /// <summary>
            /// Gets the exception object if the search did not complete successfully.
            /// null is returned if no error occurs.
            /// </summary>
            public Exception Exception
            {
                // The setters of Exception and Cancelled are internal, so only this assembly fills
                // them in.
                get; internal set;
            }

            /// <summary>
            /// A value indicating whether the asynchronous operation has been canceled. 
            /// In case of cancel the result array will have zero length, and AsyncState will have the same value as specified in BookmarkSearchTimeAsync
            /// </summary> 
            public bool Cancelled
            {
                get; internal set;
            }

            /// <summary>
            /// The search result
            /// </summary>
            public new Bookmark[] Result => (Bookmark[])base.Result;

            /// <summary>
            ///  Creates a new instance of BookmarkSearchCompletedEventArgs
            /// </summary>
            public BookmarkSearchCompletedEventArgs(Bookmark[] results, Exception exception, bool cancelled, object userState)
            {
                // Results are stored in base.Result, so the typed Result property reads the same
                // array back.
                base.Result = results;
                Exception = exception;
                Cancelled = cancelled;
                AsyncState = userState;
            }
        }
    }

    /// <summary>
    /// A BookmarkReference object represents the external reference of a bookmark trigger
    /// </summary>
    public class BookmarkReference
    {
        /// <summary>
        /// Gets and sets the external Bookmark reference
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Gets and sets the timestamp of the bookmark trigger
        /// </summary>
        public DateTime Time { get; set; }
    }
}
