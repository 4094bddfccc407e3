/*
 * Creates event source providers: a DRARIVEL source provider for each plugin definition except the
 * access-control plugin, each sharing the injected event types provider. A separate static method
 * builds the access-control source provider from new wrapper and logger instances.
 */
namespace VideoOS.EventServer.XPCORuleSystem
{
    using System.Collections.Generic;
    using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
    using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
    using VideoOS.EventServer.AccessControl.Plugin;
    using VideoOS.EventServer.Common.Infrastructure.Logging;
    using VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders;
    using VideoOS.Platform;
    using VideoOS.Platform.Util;
    using VideoOS.EventServer.DRARIVEL.Plugins;

    internal class SourceProviderFactory
    {
        private readonly IPluginsEventTypesProvider _pluginsEventTypesProvider;

        public SourceProviderFactory(IPluginsEventTypesProvider pluginsEventTypesProvider)
        {
            _pluginsEventTypesProvider = pluginsEventTypesProvider;
        }

        internal IEnumerable<DRARIVELSourceProvider> CreateDRARIVELSourceProvider()
        {
            var list = new List<DRARIVELSourceProvider>();
            // Definitions are read anew on each call, so every call yields fresh provider objects.
            foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
            {
                // The access-control plugin is skipped here; CreateAccessControlSourceProvider
                // supplies its provider.
                if (plugin.Id != AccessControlPluginDefinition.AccessControlPluginDefinitionId)
                {
                    list.Add(new DRARIVELSourceProvider(plugin, this._pluginsEventTypesProvider));
                }
            }

            return list;
        }

        /// <summary>
        /// Static and independent of the injected provider, unlike the per-plugin method above;
        /// each call builds a new provider.
        /// </summary>
        internal static AccessControlEventSourceProvider CreateAccessControlSourceProvider()
        {
            return new AccessControlEventSourceProvider(
                AccessControlPluginDefinition.PluginDefinitionId,
                new AccessControlManagerWrapper(),
                new LogWrapper("AccessControlEventSourceProvider"));
        }
    }
}
