using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Audit;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Telemetry;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utilities;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.EvaluationResults;
using VideoOS.Utilities.Validation;
using VideoOS.Utilities.Utilities;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    /// <summary>
    /// The model behind one search window: its scope, the search definitions, and running, aborting
    /// and serializing a search. It owns resources and must be disposed.
    /// </summary>
    internal interface ISearchModel : IDisposable
    {
        /// <summary>
        /// Event raised when search results are ready.
        /// </summary>
        event EventHandler<SearchResultsReadyEventArgs> SearchResultsReady;

        /// <summary>
        /// Event raised when search results cleared.
        /// </summary>
        event EventHandler SearchResultsCleared;

        /// <summary>
        /// Gets the <see cref="SearchScope"/>.
        /// </summary>
        [NotNull]
        SearchScope Scope { get; }

        /// <summary>
        /// All <see cref="SearchFilterCategory"/>s that are available in DRARIVEL.
        /// </summary>
        [NotNull]
        IReadOnlyCollection<SearchFilterCategory> Categories { get; }

        /// <summary>
        /// Check if search is in progress.
        /// </summary>
        bool IsSearchInProgress { get; }

        /// <summary>
        /// Event that is raised when changes to <see cref="IsSearchInProgress"/>.
        /// </summary>
        event EventHandler IsSearchInProgressChanged;

        /// <summary>
        /// Gets the <see cref="ISearchDefinitionWrapper"/>s in this search model.
        /// </summary>
        IReadOnlyCollection<ISearchDefinitionWrapper> SearchDefinitions { get; }

        /// <summary>
        /// Creates search definition wrapper.
        /// </summary>
        /// <param name="category">Search category.</param>
        /// <param name="autoAddFilters">Auto add search filters for <paramref name="category"/>.</param>
        /// <returns>Instance of <see cref="ISearchDefinitionWrapper"/> or <b>null</b> if <paramref name="category"/> was not valid.</returns>
        [CanBeNull]
        SearchDefinitionWrapper CreateDefinition([NotNull] SearchFilterCategory category, bool autoAddFilters = true);

        /// <summary>
        /// Removes search definition wrapper 
        /// </summary>
        void RemoveDefinition(ISearchDefinitionWrapper definition);

        /// <summary>
        /// Raised when an error occurs.
        /// </summary>
        event EventHandler<ErrorEventArgs> ErrorOccurred;

        /// <summary>
        /// Gets the last search error wrapper.
        /// </summary>
        ISearchErrorWrapper LastSearchError { get; }

        /// <summary>
        /// Gets or sets the search sort order.
        /// </summary>
        SearchSortOrder SortOrder { get; set; }

        /// <summary>
        ///  Starts a search.
        ///  If you call this method when another search is already in progress, that search is aborted first.
        /// </summary>
        void StartSearch(DateTime from, DateTime to, IEnumerable<Item> items, IEnumerable<ISearchDefinitionWrapper> searchDefinitions);

        /// <summary>
        /// Serializes search query data.
        /// </summary>
        /// <param name="combineType">Result combine type.</param>
        /// <param name="serializeTimeScope">Serialize Time Scope?</param>
        /// <param name="serializeScopeItems">Serialize Scope Items?</param>
        /// <param name="serializeSearchDefinitions">Serialize Search Definitions?</param>
        /// <returns>Serialized xml.</returns>
        string Serialize(SearchResultCombineType combineType, bool serializeTimeScope, bool serializeScopeItems, bool serializeSearchDefinitions);

        /// <summary>
        /// Populates the search definitions from the serialized data.
        /// </summary>
        /// <param name="data">Serialized search query data.</param>
        /// <param name="deserializeTimeScope">Deserialize Time Scope?</param>
        /// <param name="deserializeScopeItems">Deserialize Scope Items?</param>
        /// <param name="deserializeSearchDefinitions">Deserialize Search Definitions?</param>
        /// <param name="timeZone">The local time zone.</param>
        /// <returns>Result information about the deserialization.</returns>
        (SearchResultCombineType combineType, IEnumerable<SerializerError> serializerErrors) Deserialize(string data, bool deserializeTimeScope, bool deserializeScopeItems, bool deserializeSearchDefinitions, TimeZoneInfo timeZone);
    }
}
