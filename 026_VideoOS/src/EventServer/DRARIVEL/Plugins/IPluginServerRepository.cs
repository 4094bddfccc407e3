using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.EventServer.DRARIVEL.Plugins
{
    /// <summary>
    /// The plug-in servers of the loaded platform plug-ins, by plug-in id.
    /// </summary>
    public interface IPluginServerRepository
    {
        void Add(Guid pluginId, IPlugInServer pluginDefinition);

        void Add(PluginDefinition pluginDefinition);

        IEnumerable<IPlugInServer> GetAll();

        IPlugInServer Get(Guid pluginId);
    }
}
