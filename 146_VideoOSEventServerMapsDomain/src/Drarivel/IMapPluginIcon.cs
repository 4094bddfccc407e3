/*
 * An icon as raw bytes, identified by a Guid that items and types refer to.
 */
using System;

namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPluginIcon
    {
        Guid IconId { get; }

        byte[] Data { get; }
    }
}
