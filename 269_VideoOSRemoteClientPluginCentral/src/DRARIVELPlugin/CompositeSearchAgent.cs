/*
 * Presents several search agent plugins as one agent. Its filter category is built from the
 * filters of all the inner plugins, with duplicates removed by default equality. Each call to
 * CreateSearchDefinition builds a new search manager over those inner plugins and passes it to the
 * definition factory, so no two definitions share a manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    public sealed class CompositeSearchAgent : SearchAgentPlugin
    {
        private readonly Func<IEnumerable<SearchAgentPlugin>, ISearchManager> _searchManagerFactory;
        private readonly IList<SearchAgentPlugin> _searchAgentPlugins;
        private readonly Func<ISearchManager, SearchScope, CompositeSearchDefinition> _searchDefinitionFactory;

        public override Guid Id { get; protected set; }

        public override string Name { get; protected set; }

        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        public CompositeSearchAgent(
            [NotNull] Func<IEnumerable<SearchAgentPlugin>, ISearchManager> searchManagerFactory,
            Guid searchAgentId,
            string name,
            VideoOSIconSourceBase iconSource,
            [NotNull] IList<SearchAgentPlugin> searchAgentPlugins,
            [NotNull] Func<ISearchManager, SearchScope, CompositeSearchDefinition> searchDefinitionFactory)
        {
            searchManagerFactory.NullCheck();
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));
            searchAgentPlugins.NullCheck();
            searchDefinitionFactory.NullCheck();
            // An empty inner list is rejected, which means the composite always offers the filters
            // of at least one agent.
            if (searchAgentPlugins.Count == 0) throw new ArgumentException("List of search agents must contain at least one element.", nameof(searchAgentPlugins));
            _searchManagerFactory = searchManagerFactory;
            _searchAgentPlugins = searchAgentPlugins;
            _searchDefinitionFactory = searchDefinitionFactory;

            // Distinct keeps one copy of a filter object that several inner plugins share, so it
            // appears only once in the combined category.
            var filters = searchAgentPlugins.SelectMany(p => p.SearchFilterCategory.Filters).Distinct();
            Id = searchAgentId;
            Name = name;
            SearchFilterCategory = new OtherSearchFilterCategory(name, iconSource, filters);
        }

        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            // A new manager is built on every call, so closing one definition leaves the others
            // untouched.
            var searchManager = _searchManagerFactory(_searchAgentPlugins);
            return _searchDefinitionFactory(searchManager, searchScope);
        }
    }
}
