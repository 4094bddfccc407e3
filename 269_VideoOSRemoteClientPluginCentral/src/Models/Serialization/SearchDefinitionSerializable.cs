/*
 * Holds a search definition together with the Guid that identifies it; both are fixed at
 * construction, and SearchAgentPluginId is read from the wrapped definition on every access.
 */
using System;

using VideoOS.Platform.Search;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization
{
    /// <summary>
    /// Encapsulates the state of a search.
    /// </summary>
    public class SearchDefinitionSerializable
    {
        public Guid Id { get; }

        public SearchDefinition Instance { get; }
        public Guid SearchAgentPluginId => Instance.SearchAgentPluginId;

        public SearchDefinitionSerializable(Guid id, [NotNull] SearchDefinition instance)
        {
            instance.NullCheck();
            Id = id;
            Instance = instance;
        }
    }
}
