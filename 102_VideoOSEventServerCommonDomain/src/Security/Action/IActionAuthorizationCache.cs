/*
 * Answers whether a user may perform an action on an item or on a plugin definition, with Start,
 * Close and Dispose covering the cache's lifetime.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Security.Action
{
    public interface IActionAuthorizationCache : IDisposable
    {
        AuthorizationType CheckAuthorization(FQID itemId, string actionId, IUser user);

        AuthorizationType CheckAuthorization(Guid pluginDefinitionId, string actionId, IUser user);

        void Start();

        void Close();
    }
}
