/*
 * Gathers the state groups of one plug-in definition across all the item kinds its plug-in server
 * knows, in the current culture.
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
    /// The state groups of the plug-ins in the repository, read from their plug-in servers.
    /// </summary>
    internal class PluginsStateGroupsProvider : IPluginsStateGroupsProvider
    {
        private readonly IPluginServerRepository _pluginRepository;

        public PluginsStateGroupsProvider(IPluginServerRepository pluginRepository)
        {
            _pluginRepository = pluginRepository;
        }

        public IEnumerable<StateGroup> GetStateGroups(PluginDefinition pluginDefinition)
        {
            var plugin = _pluginRepository.Get(pluginDefinition.Id);
            // A definition whose id is not in the repository gives an empty sequence.
            if (plugin == null)
                return Enumerable.Empty<StateGroup>();
            // A kind whose groups come back null adds nothing; ToList fixes the result at call
            // time.
            return plugin.GetKnownItemTypes()
                .SelectMany(itemKind => plugin.GetStateGroups(itemKind, CultureInfo.CurrentCulture) ?? Enumerable.Empty<StateGroup>())
                .ToList();
        }
    }
}
