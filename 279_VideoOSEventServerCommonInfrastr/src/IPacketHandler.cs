/*
 * Picks a packet handler by server type. Each handler has a queue, returns status sessions by id,
 * and can be started and closed.
 */
namespace VideoOS.EventServer.Common.Infrastructure
{
    using System;
    using VideoOS.EventServer.Common.Domain;

    public interface IPacketHandlerProvider
    {
        IPacketHandler GetPacketHandler(ConfigHost.ServerType serverType);
    }

    public interface IPacketHandler
    {
        XQueue Queue { get; }

        IStatusSession GetStatusSession(Guid id);

        void Start();

        void Close();
    }
}
