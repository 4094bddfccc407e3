/*
 * Collects event groups from plug-in servers by walking each plug-in's known item kinds and asking
 * it for the groups of each kind in a given culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.DRARIVEL.Plugins;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.DRARIVEL.Plugins
{
    /// <summary>
    /// The event groups of the plug-ins in the repository, read from their plug-in servers.
    /// </summary>
    internal class PluginsEventGroupsProvider : IPluginsEventGroupsProvider
    {
        private readonly IPluginServerRepository _pluginRepository;

        public PluginsEventGroupsProvider(IPluginServerRepository pluginRepository)
        {
            _pluginRepository = pluginRepository;
        }

        public IEnumerable<EventGroup> GetEventGroups(CultureInfo culture)
        {
            // ToList runs the query now, so every plug-in is asked once per call and not again
            // each time the caller enumerates the result.
            return _pluginRepository.GetAll().SelectMany(plugin => GetEventGroups(plugin, culture)).ToList();
        }

        public IEnumerable<EventGroup> GetEventGroups(PluginDefinition pluginDefinition)
        {
            var plugin = _pluginRepository.Get(pluginDefinition.Id);
            // An id that is not in the repository yields an empty sequence rather than an error;
            // the current culture is used here.
            return plugin == null ? Enumerable.Empty<EventGroup>() : GetEventGroups(plugin, CultureInfo.CurrentCulture).ToList();
        }

        private static IEnumerable<EventGroup> GetEventGroups(IPlugInServer plugin, CultureInfo culture)
        {
            // A kind for which the plug-in returns null adds nothing to the result.
            return plugin.GetKnownItemTypes()
                .SelectMany(itemKind => plugin.GetEventTypeGroups(itemKind, culture) ?? Enumerable.Empty<EventGroup>());
        }
    }
}
