using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Common;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
	/// <summary>
	/// A search result, either single or combined, shown in the results list. The time properties
	/// describe the clip; the padded begin and end times extend it on each side.
	/// </summary>
	public interface ISearchResultDataWrapper
	{
		/// <summary>
		/// Event that is raised when <see cref="SearchResultData"/> has changed.
		/// </summary>
		event EventHandler DataChanged;

		/// <summary>
		/// Gets the id of the search result.
		/// </summary>
		Guid Id { get; }

		/// <summary>
		/// Gets a value indicating whether this search result is partial result.
		/// </summary>
		bool IsPartialResult { get; }

		/// <summary>
		/// Return the begin time with padding.
		/// </summary>
		/// <Remarks>More in depth explanation found in the DRARIVEL Documentation.</Remarks>
		DateTime BeginTimeWithPadding { get; }

		/// <summary>
		/// Gets the begin time.
		/// </summary>
		DateTime BeginTime { get; }

		/// <summary>
		/// Gets the trigger time.
		/// </summary>
		/// <value>The trigger time.</value>
		DateTime TriggerTime { get; }

		/// <summary>
		/// Gets the end time.
		/// </summary>
		DateTime EndTime { get; }

		/// <summary>
		/// Return the end time with padding.
		/// </summary>
		/// <Remarks>More in depth explanation found in the DRARIVEL Documentation.</Remarks>
		DateTime EndTimeWithPadding { get; }

		/// <summary>
		/// Gets the title.
		/// </summary>
		string Title { get; }

		/// <summary>
		/// Gets the item for this result.
		/// </summary>
		Item Item { get; }

		/// <summary>
        /// Gets the search result user control type.
        /// </summary>
        Guid SearchResultUserControlType { get; }

		/// <summary>
		/// Gets the warning text.
		/// </summary>
		/// <remarks>Returns null if there are no warnings.</remarks>
		string WarningText { get; }

		/// <summary>
		/// Search filters that may have been ignored when generating the result.
		/// </summary>
		IEnumerable<SearchFilter> IgnoredSearchFilters { get; }

        /// <summary>
        /// Gets the properties of this result.
        /// </summary>
        /// <param name="token">Cancellation token to allow cancellation of retrieval if necessary.</param>
        /// <returns>The properties associated with this result.</returns>
        Task<System.Collections.Generic.ICollection<VideoOS.Platform.Search.Results.ResultProperty>> GetPropertiesAsync(System.Threading.CancellationToken token);

        /// <summary>
        /// Gets the metadata objects of this result.
        /// </summary>
        /// <param name="token">Cancellation token to allow cancellation of retrieval if necessary.</param>
        /// <returns>The metadata objects associated with this result.</returns>
        Task<System.Collections.Generic.ICollection<VideoOS.Platform.Search.SearchResultDataMetadataObjects>> GetMetadataObjectsAsync(System.Threading.CancellationToken token);

        /// <summary>
        /// Gets the bounding shapes at the given time within the result. Retrieval can be cancelled
        /// with the token.
        /// </summary>
        Task<System.Collections.Generic.ICollection<BoundingShape>> GetBoundingShapesAsync(DateTime time, System.Threading.CancellationToken token);

		/// <summary>
		///   If the search result is used in another thread, you should do a call like this.
		/// </summary>
		/// <param name="clearCachedData">Property</param>
		/// <remarks>
		///   clearCachedData. When your search result data wrapper class has a cached version of the data, that is set to false to make the wrapper know new results may be available.
		///   DataChanged event will be called if any of this
		/// </remarks>
		void SearchResultDataHasChanged(bool clearCachedData);

		/// <summary>
		/// Gets if search result wrapper has search result from a search definition.
		/// </summary>
		bool HasSearchResultFromSearchDefinition(ISearchDefinitionWrapper searchDefinitionWrapper);

		/// <summary>
		/// Returns trigger time information for each event contained in the result.
		/// </summary>
		List<EventTriggerTimeInformation> GetEventTriggerTimeInformation();

        /// <summary>
        /// Convert to DRARIVEL SearchResultData
        /// </summary>
        SearchResultData ToDrarivelSearchResultData();
	}
}
