/*
 * Holds plug-in servers in a dictionary keyed by plug-in id; a definition can be added with an
 * explicit id and server, or wrapped in an ESPluginServer under the definition's Id. Adding an id
 * twice makes Dictionary.Add throw, and Get returns null for an unknown id rather than throwing.
 */
using System;
using System.Collections.Generic;
using VideoOS.Central.PlugIn;
using VideoOS.Platform;
using VideoOS.EventServer.DRARIVEL.Plugins;
using IPlugInServer = VideoOS.EventServer.DRARIVEL.Plugins.IPlugInServer;

namespace VideoOS.Event.Server.DRARIVEL.Plugins
{
    internal class ESPluginRepository : IPluginServerRepository
    {
        private readonly Dictionary<Guid, IPlugInServer> _plugInServers = new Dictionary<Guid, IPlugInServer>();

        public void Add(Guid pluginId, IPlugInServer pluginDefinition)
        {
            _plugInServers.Add(pluginId, pluginDefinition);
        }

        public void Add(PluginDefinition pluginDefinition)
        {
            _plugInServers.Add(pluginDefinition.Id, new ESPluginServer(pluginDefinition));
        }

        public IEnumerable<IPlugInServer> GetAll()
        {
            // Returns the dictionary's live value collection, so later adds show up in it.
            return _plugInServers.Values;
        }

        public IPlugInServer Get(Guid pluginId)
        {
            return _plugInServers.TryGetValue(pluginId, out var plugin) ? plugin : null;
        }
    }
}
