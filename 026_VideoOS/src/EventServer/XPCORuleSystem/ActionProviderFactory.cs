/*
 * Builds the rule system's action providers: one DRARIVEL provider for each plugin definition
 * except the access-control plugin, plus a separate access-control provider built from new
 * wrapper, manager-provider, handler-factory and logger instances. Neither method keeps state, so
 * each call returns new objects.
 */
namespace VideoOS.EventServer.XPCORuleSystem
{
    using System.Collections.Generic;

    using VideoOS.EventServer.AccessControl.Domain.EventRuleActions;
    using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
    using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
    using AccessControlActionManager = VideoOS.EventServer.AccessControl.EventServerPluginIntegration.AccessControlActionManager;
    using VideoOS.EventServer.AccessControl.Plugin;
    using VideoOS.EventServer.Common.Infrastructure.Logging;
    using VideoOS.EventServer.Events.Domain.RuleItems;
    using VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders;
    using VideoOS.Platform;
    using VideoOS.Platform.Util;

    internal static class ActionProviderFactory
    {
        internal static IEnumerable<IActionProvider> CreateDRARIVELActionProvider()
        {
            var list = new List<DRARIVELActionProvider>();
            // Plugin definitions are fetched again on every call, so the list matches what
            // PluginManager returns at that moment.
            foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
            {
                // The access-control plugin is left out of this list; CreateACActionProvider
                // supplies its provider instead.
                if (plugin.Id != AccessControlPluginDefinition.AccessControlPluginDefinitionId)
                {
                    list.Add(new DRARIVELActionProvider(plugin));
                }
            }

            return list;
        }

        internal static IActionProvider CreateACActionProvider()
        {
            // The new ActionHandlerFactory passed here creates a handler with its own type
            // converter each time it is asked.
            return new AccessControlActionProvider(
                AccessControlPluginDefinition.PluginDefinitionId,
                AccessControlActionManager.AccessRequestNotificationActionId,
                new AccessControlManagerWrapper(),
                new AccessControlActionManagerProvider(),
                new ActionHandlerFactory(),
                new LogWrapper("AccessControlActionProvider"));
        }
    }
}
