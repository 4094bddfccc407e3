/*
 * Contract for dual authorization keyed by a request context, an authorization id and an action
 * type. It checks an authorization, extends its cookie time, issues one for another user by SID
 * and domain name, and deletes its cookie.
 */
using System;

using VideoOS.Management.Common;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    internal interface IDualAuthorizationHandling
    {
        bool CheckDualAuthorization(IGeminiRequestContext context, string authorizationId, AuthorizationActionType action);
        void ExtendCookieTime(IGeminiRequestContext context, string authorizationId, TimeSpan addedTime);
        string Authorize(IGeminiRequestContext context, string userToBeAuthorizedSid, string userToBeAuthorizedDomainName, AuthorizationActionType action);
        void DeleteCookie(IGeminiRequestContext context, string authorizationId, AuthorizationActionType action);
    }
}
