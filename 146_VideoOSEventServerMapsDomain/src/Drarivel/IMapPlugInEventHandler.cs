/*
 * Describes a map plug-in handler by id, name, icon, kind and the type ids it serves, and inherits
 * the logging callback.
 */
using System;

namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPlugInEventHandler : IMapPluginEvents
    {
        Guid[] TypeIDs { get; }

        Guid Id { get; }

        string Name { get; }

        byte[] Icon { get; }

        Guid PluginKind { get; }
    }
}
