/*
 * Returns a session token string for the server with the given Guid.
 */
using System;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public interface IServerSessionTokenProvider
    {
        string GetServerSessionToken(Guid serverId);
    }
}
