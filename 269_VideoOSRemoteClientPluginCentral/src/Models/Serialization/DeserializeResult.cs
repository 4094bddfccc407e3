/*
 * Carries the outcome of reading a saved search: the errors collected, the rebuilt search data and
 * the filter categories of the parsed definitions. When the XML itself cannot be parsed, the
 * result holds a single error and no data.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization
{
    public class DeserializeResult
    {
        public IReadOnlyCollection<SerializerError> Errors { get; }
        public SerializerData SerializerData { get; }
        public IEnumerable<SearchFilterCategory> SearchFilterCategories { get; }

        public DeserializeResult([CanBeNull] IReadOnlyCollection<SerializerError> errors = default,
           [CanBeNull] SerializerData serializerData = default,
           [CanBeNull] IEnumerable<SearchFilterCategory> searchFilterCategories = default)
        {
            // Null error and category arguments become empty arrays so callers can enumerate them
            // without checks, while SerializerData stays null when nothing was parsed.
            Errors = errors ?? new SerializerError[0];
            SerializerData = serializerData;
            SearchFilterCategories = searchFilterCategories ?? new SearchFilterCategory[0];
        }
    }
}
