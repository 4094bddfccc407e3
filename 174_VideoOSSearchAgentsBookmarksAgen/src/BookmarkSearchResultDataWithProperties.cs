/*
 * Wraps a single bookmark as a search result that exposes its header, description, reference and
 * user to the search client as titled properties. The constructor only hands the bookmark to the
 * base result type, and the property list is built on demand from that bookmark.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search.Results;
using VideoOS.SearchAgents.BookmarksAgent.Properties;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.SearchAgents.BookmarksAgent
{
    /// <summary>
    /// This class implements custom properties for a search results with more data
    /// </summary>
    public sealed class BookmarkSearchResultDataWithProperties : BookmarkSearchResultData
    {
        /// <summary>
        /// Construct without particular Properties ordering
        /// </summary>
        /// <param name="bookmark"></param>
        public BookmarkSearchResultDataWithProperties(Bookmark bookmark) : base(bookmark)
        {
        }

        /// <summary>
        /// The list is built synchronously and returned as an already completed task, so the
        /// cancellation token is never checked. Entries appear in header, description, reference,
        /// user order, each titled from the localized resource strings.
        /// </summary>
        protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            // Return collection of ResultProperty
            return Task.FromResult((ICollection<ResultProperty>)new Collection<ResultProperty>(new Collection<ResultProperty>()
            {               
                new ResultProperty(Strings.BookmarkSearchResultConfigurationPropertyTitleHeader, Bookmark.Header),
                new ResultProperty(Strings.BookmarkSearchResultConfigurationPropertyTitleDescription, Bookmark.Description),
                new ResultProperty(Strings.BookmarkSearchResultConfigurationPropertyTitleReference, Bookmark.Reference),
                new ResultProperty(Strings.BookmarkSearchResultConfigurationPropertyTitleUser, Bookmark.User)
            }));
        }
    }
}
