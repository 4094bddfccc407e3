/*
 * Loads bookmarks from the server for the sequence preview and turns them into sequence entries.
 * Each query casts the filter to a bookmark filter and clamps the start time and span into the
 * filter's MinTime..MaxTime window. It then runs a time-based or bookmark-based server search with
 * the filter's devices, users and search text. Results are wrapped one by one in server order. The
 * around-time query joins a backward time search with a search that continues from the last entry
 * that search found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class BookmarkLoader : ISequenceLoader
    {
        /// <summary>
        /// One-element array holding the enum's default value, passed as the device-type argument
        /// to both bookmark searches.
        /// </summary>
        private MediaDeviceType[] cameraDeviceType = new MediaDeviceType[1];

        /// <summary>
        /// Searches backward from centerTime by the negated limit. If that finds nothing, it falls
        /// back to a forward time search. Otherwise it appends a search that starts from the last
        /// backward entry and uses timeLimit as given. If that second search is empty, the backward
        /// results are returned alone.
        /// </summary>
        public ISequenceEntry[] SequencesGetAroundTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime centerTime, TimeSpan timeLimit, int countLimit)
        {
            ISequenceEntry[] lastEntries = new ISequenceEntry[] { };
            ISequenceEntry[] firstEntries = SequencesGetFromTime(endPointId, filter, centerTime, timeLimit.Negate(), countLimit);
            if (firstEntries.Length != 0)
            {
                lastEntries = SequencesGetFromSequence(endPointId, filter, firstEntries.Last(), timeLimit, countLimit);
                if (lastEntries.Length == 0)
                {
                    return firstEntries;
                }
            }
            else
            {
                return SequencesGetFromTime(endPointId, filter, centerTime, timeLimit, countLimit);
            }

            ISequenceEntry[] entries = new ISequenceEntry[firstEntries.Length + lastEntries.Length];
            firstEntries.CopyTo(entries, 0);
            lastEntries.CopyTo(entries, firstEntries.Length);
            return entries;
        }

        public ISequenceEntry[] SequencesGetFromTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime time, TimeSpan timeLimit, int countLimit)
        {
            // Throws InvalidCastException if filter is not a BookmarkLoaderFilter.
            BookmarkLoaderFilter bookmarkFilter = (BookmarkLoaderFilter)filter;

            time = AdjustFromTime(bookmarkFilter, time);
            // Uses the already clamped time, so the span is trimmed relative to where the search
            // really starts.
            timeLimit = AdjustTimeLimit(bookmarkFilter, time, timeLimit);

            Bookmark[] bookmarks = Application.ControllerManager.ServerCommandController.BookmarkSearchTime(endPointId, time, timeLimit, countLimit,
                                                                          cameraDeviceType, bookmarkFilter.DeviceIds, bookmarkFilter.Users, bookmarkFilter.SearchStr, false);

            return WrapResults(bookmarks);
        }

        public ISequenceEntry[] SequencesGetFromSequence(Guid endPointId, ISequenceLoaderFilter filter, ISequenceEntry fromEntry, TimeSpan timeLimit, int countLimit)
        {
            BookmarkLoaderFilter bookmarkFilter = (BookmarkLoaderFilter)filter;
            // fromEntry must wrap a BookmarkEntry; its bookmark id anchors the server search, and
            // its trigger time is used only to trim the span.
            BookmarkEntry bookmarkEntry = (BookmarkEntry)fromEntry.Entry;

            timeLimit = AdjustTimeLimit(bookmarkFilter, fromEntry.TimeTrigged, timeLimit);

            Bookmark[] bookmarks = Application.ControllerManager.ServerCommandController.BookmarkSearchFromBookmark(endPointId, bookmarkEntry.Bookmark.Id, timeLimit, countLimit,
                                                                                      cameraDeviceType, bookmarkFilter.DeviceIds, bookmarkFilter.Users, bookmarkFilter.SearchStr, false);

            return WrapResults(bookmarks);
        }

        private static DateTime AdjustFromTime(BookmarkLoaderFilter bookmarkFilter, DateTime fromTime)
        {
            if (fromTime < bookmarkFilter.MinTime)
            {
                return bookmarkFilter.MinTime;
            }
            if (fromTime > bookmarkFilter.MaxTime)
            {
                return bookmarkFilter.MaxTime;
            }
            return fromTime;
        }

        /// <summary>
        /// Shortens the span so that fromTime plus span stays inside the filter window; a negative
        /// span looks backward. Example: fromTime 10:00, span -2h and MinTime 9:00 give -1h;
        /// fromTime 10:00, span 3h and MaxTime 12:00 give 2h. Spans already inside the window are
        /// returned unchanged.
        /// </summary>
        private static TimeSpan AdjustTimeLimit(BookmarkLoaderFilter bookmarkFilter, DateTime fromTime, TimeSpan timeLimit)
        {
            //negative time
            if (timeLimit.Ticks < 0)
            {
                if (fromTime.Subtract(timeLimit.Negate()) < bookmarkFilter.MinTime)
                {
                    return fromTime.Subtract(bookmarkFilter.MinTime).Negate();
                }
            }
            else if (fromTime.Add(timeLimit) > bookmarkFilter.MaxTime)
            {
                return bookmarkFilter.MaxTime.Subtract(fromTime);
            }

            return timeLimit;
        }

        private static ISequenceEntry[] WrapResults(Bookmark[] bookmarks)
        {
            List<ISequenceEntry> entries = new List<ISequenceEntry>();

            foreach (Bookmark bookmark in bookmarks)
            {
                BookmarkEntry entry = new BookmarkEntry(bookmark);
                // Begin, trigger and end are all the bookmark's trigger time; the full span stays
                // available on the wrapped BookmarkEntry.
                SequenceEntry sequenceEntry = new SequenceEntry(bookmark.DeviceId, bookmark.TimeTrigged, bookmark.TimeTrigged,
                                                                bookmark.TimeTrigged, entry); //No other time available
                entries.Add(sequenceEntry);
            }
            return entries.ToArray();
        }
    }
}
