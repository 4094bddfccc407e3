using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Search.Results
{
    /// <summary>
    /// Provides access to the properties of a bookmark.
    /// </summary>
    public class BookmarkSearchResultData : SearchResultData
    {
        /// <summary>
        /// Gets the underlying bookmark.
        /// </summary>
        public Bookmark Bookmark { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkSearchResultData"/> class.
        /// </summary>
        /// <param name="bookmark">The bookmark.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <c>bookmark</c> is <c>null</c>.</exception>
        public BookmarkSearchResultData(Bookmark bookmark)
            : base(bookmark?.BookmarkFQID.ObjectId ?? default(Guid))
        {
            UpdateBookmark(bookmark);
        }

        /// <summary>
        /// Updates the underlying bookmark.
        /// </summary>
        /// <param name="bookmark">The new bookmark.</param>
        public void UpdateBookmark(Bookmark bookmark)
        {
            if (bookmark == null) throw new ArgumentNullException(nameof(bookmark));

            // Once the id is set it stays fixed, and only a bookmark with the same ObjectId may
            // replace the current one. An empty id skips the check.
            if (Id != default(Guid) && bookmark.BookmarkFQID.ObjectId != Id)
            {
                throw new ArgumentException("Bookmark ObjectId can not be updated", nameof(bookmark));
            }

            // The properties cache is cleared first, so a later read builds properties from the
            // new bookmark.
            ResetPropertiesCache();

            Bookmark = bookmark;

            Title = bookmark.Header;
            BeginTime = bookmark.TimeBegin;
            EndTime = bookmark.TimeEnd;
            TriggerTime = bookmark.TimeTrigged;
            Item = bookmark.GetDeviceItem();
            RelatedItems = Enumerable.Empty<Item>();
        }

        /// <summary>
        /// Gets the result properties.
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> used to cancel the search action.</param>
        /// <returns></returns>
        protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<ICollection<ResultProperty>>(new Collection<ResultProperty>(new Collection<ResultProperty>
            {
                new ResultProperty(Resources.Strings.BookmarkSearchResultConfigurationPropertyTitleHeader,Bookmark.Header),
                new ResultProperty(Resources.Strings.BookmarkSearchResultConfigurationPropertyTitleDescription,Bookmark.Description),
                new ResultProperty(Resources.Strings.BookmarkSearchResultConfigurationPropertyTitleReference,Bookmark.Reference),
                new ResultProperty(Resources.Strings.BookmarkSearchResultConfigurationPropertyTitleUser,Bookmark.User)
            }));
        }

        /// <summary>
        /// Returns true if the specified object is equal to the current <see cref="BookmarkSearchResultData"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object is equal to the current <see cref="BookmarkSearchResultData"/>; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current <see cref="BookmarkSearchResultData"/>.</param>
        public override bool Equals(object obj)
        {
            var other = obj as BookmarkSearchResultData;
            if (other == null)
            {
                return false;
            }

            // Two results are equal only when the references match and the base comparison
            // matches. This must stay consistent with GetHashCode.
            return Equals(Bookmark.Reference, other.Bookmark.Reference) && base.Equals(obj);
        }

        /// <summary>
        /// Serves as a hash function for this type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="BookmarkSearchResultData"/>.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // A null Reference contributes zero to the hash.
                return base.GetHashCode() * 397 ^ (Bookmark.Reference?.GetHashCode() ?? 0);
            }
        }
    }
}
