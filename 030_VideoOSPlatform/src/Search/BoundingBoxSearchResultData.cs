using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Contains details about a bounding box search result.
    /// </summary>
    public class BoundingBoxSearchResultData : SearchResultData
    {
        /// <summary>
        /// List <see cref="SearchResultType"/> for this bounding box search result.
        /// </summary>
        public override Guid ListResultType => SearchResultTypes.ListVideoBoundingBoxSearchResult;

        /// <summary>
        /// Tile <see cref="SearchResultType"/> for this bounding box search result.
        /// </summary>
        public override Guid TileResultType => SearchResultTypes.TileVideoBoundingBoxSearchResult;

        /// <summary>
        /// Get related <see cref="BoundingBox"/>es for the current search result.<br/>
        /// <b>Note:</b> If you are going to execute this method in the provider plugin<br/>
        /// you will have to wrap it into a <see cref="Task"/> (see example below)<br/>
        /// </summary>
        /// <returns><see cref="IEnumerable{BoundingBox}"/> describing bounding boxes connected to this search result.</returns>
        /// <example>
        /// Wrapping the <code>GetRelatedBoundingBoxesAsync()</code> into a <see cref="Task"/><br/>
        /// that wasn't performed <b>OnProviderSearchResultReady()</b>:
        /// <code lang="C#"><![CDATA[
        /// public Task<IEnumerable<BoundingBox>> SomeFunction()
        /// {
        /// 	var searchResultData = SearchResultsUserControl.SearchResults.FirstOrDefault() as BoundingBoxSearchResultData;
        /// 	return searchResultData.GetRelatedBoundingBoxesAsync();
        /// }
        /// ]]></code>
        /// </example>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO Remove this when implementation is done!")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This operation can be very time consuming, or throw an Exception")]
        public Task<IEnumerable<BoundingBox>> GetRelatedBoundingBoxesAsync()
        {
            // The task is returned already completed, so awaiting it or calling Wait on it
            // returns at once. It yields an empty sequence.
            return Task.FromResult(Enumerable.Empty<BoundingBox>());
        }
    }
}
