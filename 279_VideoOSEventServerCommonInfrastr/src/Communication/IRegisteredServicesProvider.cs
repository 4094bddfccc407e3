/*
 * Returns registered service info for a server, optionally narrowed to one service type.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    using System;

    public interface IRegisteredServicesProvider
    {
        RegisteredServiceInfo[] GetServiceInfo(Guid serverId);

        RegisteredServiceInfo[] GetServiceInfo(Guid serverId, Guid serviceType);
    }
}
