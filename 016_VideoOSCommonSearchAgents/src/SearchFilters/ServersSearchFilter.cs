/*
 * Multi-selection filter over management servers, keyed by Guid and shown by server name, with its
 * name and description taken from resource strings.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SearchAgents.Properties;

namespace VideoOS.Common.SearchAgents.SearchFilters
{
    public abstract class ServersSearchFilter : MultiSelectionSearchFilter<ManagementServerSettings>
    {
        protected ServersSearchFilter()
        {
            Name = Messages.ServersSearchAttributeName;
            Description = Messages.ServersSearchAttributeDescription;
        }

        /// <summary>
        /// Chains to the parameterless constructor for name and description, then replaces the
        /// empty dictionary with the given one.
        /// </summary>
        protected ServersSearchFilter(IReadOnlyDictionary<Guid, ManagementServerSettings> managementServersItems): this()
        {
            SearchItems = managementServersItems;
        }

        protected override string GetSearchItemStringValue(ManagementServerSettings searchItem)
        {
            return searchItem.ServerName;
        }
    }
}
