/*
 * Builds the agent list for the base search manager. Built-in groups are handled in
 * case-insensitive name order. For each group, the environment plugins whose filter category has
 * exactly the group's runtime type are wrapped in one composite agent that uses the group's id,
 * name and icon. A group with no matching plugins adds no agent. All remaining plugins with a
 * filter category are appended after the composites, sorted by category name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    internal class ScSearchManager : SearchManager, IScSearchManager
    {
        public ScSearchManager(
            [NotNull] IEnumerable<IBuiltInSearchFilterCategoryGroup> builtInSearchFilterCategoryGroups,
            [NotNull] IEnumerable<SearchAgentPlugin> environmentSearchAgentPlugins,
            [NotNull] Func<Guid, string, VideoOSIconSourceBase, IList<SearchAgentPlugin>, CompositeSearchAgent> compositeSearchAgentFactory)
            : base(AccumulateSearchAgentPlugins(builtInSearchFilterCategoryGroups, environmentSearchAgentPlugins.ToList(), compositeSearchAgentFactory))
        {
        }

        private static IEnumerable<SearchAgentPlugin> AccumulateSearchAgentPlugins(
            IEnumerable<IBuiltInSearchFilterCategoryGroup> builtInSearchFilterCategoryGroups,
            IReadOnlyCollection<SearchAgentPlugin> environmentSearchAgentPlugins,
            Func<Guid, string, VideoOSIconSourceBase, IList<SearchAgentPlugin>, CompositeSearchAgent> compositeSearchAgentFactory)
        {
            var searchAgents = new List<SearchAgentPlugin>();
            var agentsAssociatedWithOurFilterCategories = new List<SearchAgentPlugin>();
            foreach (var builtInGroup in builtInSearchFilterCategoryGroups.OrderBy(g => g.Name, StringComparer.OrdinalIgnoreCase))
            {
                var agentsForBuiltInGroup = environmentSearchAgentPlugins
                    .Where(p => p.SearchFilterCategory?.GetType() == builtInGroup.SearchFilterCategoryType)
                    .ToList();
                if (agentsForBuiltInGroup.Any())
                {
                    var compositeSearchAgent = compositeSearchAgentFactory(
                        builtInGroup.SearchAgentPluginId,
                        builtInGroup.Name,
                        builtInGroup.IconSource,
                        agentsForBuiltInGroup);
                    searchAgents.Add(compositeSearchAgent);
                    agentsAssociatedWithOurFilterCategories.AddRange(agentsForBuiltInGroup);
                }
            }
            // Except uses default equality and also removes repeated plugins. Plugins with no
            // filter category are left out.
            searchAgents.AddRange(environmentSearchAgentPlugins
                .Except(agentsAssociatedWithOurFilterCategories)
                .Where(p => p.SearchFilterCategory != null)
                .OrderBy(p => p.SearchFilterCategory.Name, StringComparer.OrdinalIgnoreCase)
                .ToList());
            return searchAgents;
        }
    }
}
