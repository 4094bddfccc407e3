/*
 * Turns the loaded configuration into search agents, one per visible category with a recognized
 * ID. Categories that are hidden, have an empty GUID, or match none of People, Vehicles or
 * Location are skipped. Each agent gets the whole configuration and finds its own category in it.
 * The overload that takes a `ConfigurationManager` reads `Configuration`, which is null until a
 * `Load` has succeeded.
 */
using System;
using System.Collections.Generic;
using VideoOS.MetadataSearch.Common;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.MetadataSearch.Plugin.LoginPlugin;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    static class SearchAgentFactory
    {
        public static IEnumerable<SearchAgentPlugin> CreateAgents(ConfigurationManager configurationManager)
        {
            return CreateAgents(configurationManager.Configuration);
        }

        public static List<SearchAgentPlugin> CreateAgents(IMetadataSearchConfiguration configuration)
        {
            var result = new List<SearchAgentPlugin>();

            foreach (var category in configuration.Categories)
            {
                // Hidden categories and categories with `Guid.Empty` produce no agent, even if
                // their ID would otherwise be recognized.
                if (category.Visibility == false || category.ID == Guid.Empty)
                {
                    continue;
                }

                // There is no duplicate check: two visible categories with the same recognized ID
                // each produce an agent.
                if (category.ID.Equals(Common.Categories.People))
                {
                    result.Add(new PeopleSearchAgentPlugin(configuration));
                }
                else if (category.ID.Equals(Common.Categories.Vehicles))
                {
                    result.Add(new VehicleSearchAgentPlugin(configuration));
                }
                else if (category.ID.Equals(Common.Categories.Location))
                {
                    result.Add(new LocationSearchAgentPlugin(configuration));
                }
            }

            return result;
        }
    }
}
