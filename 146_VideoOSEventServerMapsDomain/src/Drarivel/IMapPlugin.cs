/*
 * Describes one map plug-in: its id, name, kind, icon and the item types it offers.
 */
using System;

namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPlugin
    {
        Guid Id { get; }

        string Name { get; }

        IMapPluginType[] Types { get; }

        IMapPluginIcon Icon { get; }

        Guid PluginKind { get; }
    }
}
