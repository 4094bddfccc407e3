/*
 * Wraps a server bookmark as a sequence entry, taking its device and its begin, trigger and end
 * times from the bookmark.
 */
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class BookmarkEntry : Entry
    {
        public Bookmark Bookmark { get; private set; }

        public BookmarkEntry(Bookmark bookmark)
            : base(bookmark.DeviceId, bookmark.TimeBegin, bookmark.TimeTrigged, bookmark.TimeEnd)
        {
            Bookmark = bookmark;
        }

        /// <summary>
        /// An entry of any other type, or null, is never a duplicate; otherwise the bookmark ids
        /// alone decide.
        /// </summary>
        public override bool IsDuplicate(IEntry entry)
        {
            BookmarkEntry bmDuplicateTest = entry as BookmarkEntry;
            if (bmDuplicateTest == null)
            {
                return false;
            }
            return Bookmark.Id == bmDuplicateTest.Bookmark.Id;
        }
    }
}
