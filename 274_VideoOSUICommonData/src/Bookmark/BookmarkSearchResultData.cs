using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search.Results;
using VideoOS.Platform.Resources;

namespace VideoOS.UI.Common.Data.Bookmark
{
    /// <summary>
    /// Represents the results of a bookmark search.
    /// </summary>
    public sealed class BookmarkSearchResultData : VideoOS.Platform.Search.SearchResultData
    {
        /// <summary>
        /// The bookmark.
        /// </summary>
        public VideoOS.Platform.Data.Bookmark Bookmark { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkSearchResultData"/> class.
        /// </summary>
        /// <param name="bookmark">The bookmark to associate with this instance.</param>
        public BookmarkSearchResultData(VideoOS.Platform.Data.Bookmark bookmark)
            : base(bookmark?.BookmarkFQID.ObjectId ?? default(Guid))
        {
            // The base id is taken before this call, so a null bookmark gives an empty id and then
            // throws here.
            UpdateBookmark(bookmark);
        }

        /// <summary>
        /// Updates the bookmark.
        /// </summary>
        /// <param name="bookmark">The bookmark.</param>
        /// <exception cref="System.ArgumentNullException">bookmark</exception>
        /// <exception cref="System.ArgumentException">Bookmark ObjectId can not be updated - bookmark</exception>
        public void UpdateBookmark(VideoOS.Platform.Data.Bookmark bookmark)
        {
            if (bookmark == null)
            {
                throw new ArgumentNullException(nameof(bookmark));
            }
            // The result's identity is fixed at construction. A later bookmark must carry the same
            // ObjectId, unless the id was empty.
            if (Id != Guid.Empty && bookmark.BookmarkFQID.ObjectId != Id)
            {
                throw new ArgumentException("Bookmark ObjectId can not be updated", nameof(bookmark));
            }

            Bookmark = bookmark;

            // Bookmarks have no padding, so the padded times equal the plain begin and end times.
            Title = bookmark.Header;
            BeginTimeWithPadding = bookmark.TimeBegin;
            BeginTime = bookmark.TimeBegin;
            EndTime = bookmark.TimeEnd;
            EndTimeWithPadding = bookmark.TimeEnd;
            TriggerTime = bookmark.TimeTrigged;
            Item = bookmark.GetDeviceItem();
            // Reset on each update so no related items from an earlier bookmark remain.
            RelatedItems = Enumerable.Empty<VideoOS.Platform.Item>();
        }

        /// <summary>
        /// Retrieves the properties of the search result.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The header, description, reference and user of the bookmark.</returns>
        protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            // Values come from the current Bookmark at call time, so they reflect the latest
            // UpdateBookmark.
            return Task.FromResult<ICollection<ResultProperty>>(
                new Collection<ResultProperty>
                (
                    new Collection<ResultProperty>
                    {
                        new ResultProperty
                        (
                            Strings.BookmarkSearchResultConfigurationPropertyTitleHeader,
                            Bookmark.Header
                        ),
                        new ResultProperty
                        (
                            Strings.BookmarkSearchResultConfigurationPropertyTitleDescription,
                            Bookmark.Description
                        ),
                        new ResultProperty
                        (
                            Strings.BookmarkSearchResultConfigurationPropertyTitleReference,
                            Bookmark.Reference
                        ),
                        new ResultProperty
                        (
                            Strings.BookmarkSearchResultConfigurationPropertyTitleUser,
                            Bookmark.User
                        )
                    }
                )
            );
        }
    }
}
