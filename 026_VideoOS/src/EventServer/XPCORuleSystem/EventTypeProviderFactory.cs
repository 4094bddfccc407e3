/*
 * Creates the rule system's event type providers: one DRARIVEL provider for each plugin definition
 * except the access-control plugin, each given the same three injected plugin providers. A static
 * method builds the access-control provider from new wrapper and logger instances instead. Plugin
 * definitions are fetched on each call, so repeated calls return new provider objects.
 */
namespace VideoOS.EventServer.XPCORuleSystem
{
    using System.Collections.Generic;
    using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
    using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
    using VideoOS.EventServer.AccessControl.Plugin;
    using VideoOS.EventServer.Common.Infrastructure.Logging;
    using VideoOS.EventServer.Events.Domain.RuleItems;
    using VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders;
    using VideoOS.Platform;
    using VideoOS.Platform.Util;
    using VideoOS.EventServer.DRARIVEL.Plugins;

    internal class EventTypeProviderFactory
    {
        private readonly IPluginsEventTypesProvider _pluginsEventTypesProvider;
        private readonly IPluginsEventGroupsProvider _pluginsEventGroupsProvider;
        private readonly IPluginsStateGroupsProvider _pluginsStateGroupsProvider;

        /// <summary>
        /// The three plugin providers are shared by every DRARIVELEventTypeProvider this factory
        /// creates.
        /// </summary>
        public EventTypeProviderFactory(IPluginsEventTypesProvider pluginsEventTypesProvider, IPluginsEventGroupsProvider pluginsEventGroupsProvider, IPluginsStateGroupsProvider pluginsStateGroupsProvider)
        {
            _pluginsEventTypesProvider = pluginsEventTypesProvider;
            _pluginsEventGroupsProvider = pluginsEventGroupsProvider;
            _pluginsStateGroupsProvider = pluginsStateGroupsProvider;
        }

        internal IEnumerable<IDrarivelEventTypeProvider> CreateDRARIVELEventTypeProvider()
        {
            // The list is typed as the concrete class while it is filled, then returned through
            // IEnumerable covariance as an enumerable of the interface.
            var list = new List<DRARIVELEventTypeProvider>();
            foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
            {
                // The access-control plugin gets no DRARIVEL provider here;
                // CreateACEventTypeProvider covers it.
                if (plugin.Id != AccessControlPluginDefinition.AccessControlPluginDefinitionId)
                {
                    list.Add(new DRARIVELEventTypeProvider(plugin, this._pluginsEventTypesProvider, this._pluginsEventGroupsProvider, this._pluginsStateGroupsProvider));
                }
            }

            return list;
        }

        /// <summary>
        /// Being static, this method uses none of the injected plugin providers; each call builds a
        /// new provider with its own wrapper and logger.
        /// </summary>
        internal static IDrarivelEventTypeProvider CreateACEventTypeProvider()
        {
            return new AccessControlEventTypeProvider(
                AccessControlPluginDefinition.PluginDefinitionId,
                new AccessControlManagerWrapper(),
                new LogWrapper("AccessControlEventTypeProvider"));
        }
    }
}
