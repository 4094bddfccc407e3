/*
 * Builds a ServerId from a kind Guid and a server Guid.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public interface IServerIdProvider
    {
        ServerId GetServerId(Guid kind, Guid serverGuid);
    }
}
