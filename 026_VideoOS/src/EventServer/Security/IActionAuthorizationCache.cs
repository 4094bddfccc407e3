/*
 * Declares a disposable cache, started and closed, that answers as an AuthorizationType whether a
 * user may use an action of a plugin definition.
 */
using System;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security
{
    // events needed by rule system
    public interface IActionAuthorizationCache : IDisposable
    {
        AuthorizationType CheckAuthorization(Guid pluginDefinitionId, string actionId, UserId userId);

        void Start();
        void Close();
    }
}
