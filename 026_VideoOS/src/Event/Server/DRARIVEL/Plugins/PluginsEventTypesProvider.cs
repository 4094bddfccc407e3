/*
 * Gathers plug-in event types in three ways: merged across all plug-ins by item kind, for one
 * plug-in and one kind, or for every kind of one plug-in definition; a null answer from a plug-in
 * becomes an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.DRARIVEL.Plugins;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.DRARIVEL.Plugins
{
    /// <summary>
    /// The event types of the plug-ins in the repository, read from their plug-in servers.
    /// </summary>
    internal class PluginsEventTypesProvider : IPluginsEventTypesProvider
    {
        private readonly IPluginServerRepository _pluginRepository;

        public PluginsEventTypesProvider(IPluginServerRepository pluginRepository)
        {
            _pluginRepository = pluginRepository;
        }

        public Dictionary<Guid, List<EventType>> GetEventTypes(CultureInfo culture)
        {
            var result = new Dictionary<Guid, List<EventType>>();
            foreach (var plugin in _pluginRepository.GetAll())
            {
                foreach (Guid itemKind in plugin.GetKnownItemTypes())
                {
                    // Plug-ins that share an item kind append to one list in repository order: if
                    // plug-in A gives 2 types and plug-in B gives 3 for kind K, result[K] holds 5
                    // types, A's first.
                    if (!result.TryGetValue(itemKind, out var eventTypes))
                    {
                        // The entry is added before the types are read, so a kind whose plug-in
                        // returns null still maps to an empty list.
                        eventTypes = new List<EventType>();
                        result.Add(itemKind, eventTypes);
                    }
                    eventTypes.AddRange(plugin.GetEventTypes(itemKind, culture) ?? Enumerable.Empty<EventType>());
                }
            }
            return result;
        }

        public List<EventType> GetEventTypes(CultureInfo culture, Guid pluginId, Guid itemKind)
        {
            var plugin = _pluginRepository.Get(pluginId);
            // An unknown plug-in id or a null answer gives a new empty list; otherwise the types
            // are copied into a fresh list the caller may change.
            return plugin?.GetEventTypes(itemKind, culture)?.ToList() ?? new List<EventType>();
        }

        public IEnumerable<EventType> GetEventTypes(PluginDefinition pluginDefinition)
        {
            var plugin = _pluginRepository.Get(pluginDefinition.Id);
            if (plugin == null)
                return Enumerable.Empty<EventType>();
            return plugin.GetKnownItemTypes()
                .SelectMany(itemKind => plugin.GetEventTypes(itemKind, CultureInfo.CurrentCulture) ?? Enumerable.Empty<EventType>())
                .ToList();
        }
    }
}
