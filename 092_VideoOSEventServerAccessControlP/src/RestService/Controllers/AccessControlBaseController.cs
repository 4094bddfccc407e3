/*
 * Gives the access control REST controllers a shared wrapper that counts each request, resolves
 * the calling user and decides which user identities a handler runs for. Derived actions pass
 * their parameter object and a handler to CallWithUserValidation. It reads the optional
 * client-session-id header and, through GetResultingUserIds, builds the user array from the
 * signed-in user plus any ids the session cache maps to that session. The handler's result is
 * returned as the action result without change.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Plugin.SoapService;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.Platform.AccessControl;


namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Controllers
{
    /// <summary>
    /// The Bearer Authorize attribute is inherited, so every action in a derived controller
    /// requires a bearer token before CallWithUserValidation runs.
    /// </summary>
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public abstract class AccessControlBaseController : ControllerBase
    {
        private readonly IUserAuthorization _userAuthorization;
        internal readonly AccessControlServiceImplementation _service;
        /// <summary>
        /// May be null; the increment below is skipped in that case.
        /// </summary>
        private readonly IPerformanceCounter _accessControlRequestsPerSec;
        private readonly ISessionCacheManager _sessionCacheManager;

        protected AccessControlBaseController(
            IUserAuthorization userAuthorization,
            AccessControlServiceImplementation service,
            ISessionCacheManager sessionCacheManager,
            IPerformanceCounter accessControlRequestsPerSec)
        {
            _userAuthorization = userAuthorization;
            _service = service;
            _sessionCacheManager = sessionCacheManager;
            _accessControlRequestsPerSec = accessControlRequestsPerSec;
        }

        /// <summary>
        /// TResp converts implicitly to ActionResult&lt;TResp&gt;, so a handler can return either a
        /// plain response object or an error result such as NotFound.
        /// </summary>
        protected async Task<ActionResult<TResp>> CallWithUserValidation<TParams, TResp>(TParams parameters, string methodName, Func<IUser[], TParams, ActionResult<TResp>> func)
        {
            // The counter goes up before the user lookup, so a request counts even if the lookup
            // throws.
            _accessControlRequestsPerSec?.Increment();
            
            var user = await _userAuthorization.GetUserAsync().ConfigureAwait(false);
            
            // Takes only the first value if the header is repeated; a missing header gives null.
            var clientSessionIdStr = Request.Headers["client-session-id"].FirstOrDefault();
            // A header that is absent or not a valid Guid, such as "abc", falls through to the
            // single-user call below rather than failing the request.
            if (clientSessionIdStr != null && Guid.TryParse(clientSessionIdStr, out var clientSessionId))
            {
                // An all-zero client session id runs for the signed-in user alone, as
                // GetResultingUserIds does.
                return func(GetResultingUserIds(user, clientSessionId), parameters);
            }

            // With no usable session header, the handler sees a one-element array that holds only
            // the signed-in user.
            return func(new[] { user }, parameters);
        }

        /// <summary>
        /// [client session id] == Guid.Empty => method is requested by webserver/server -> user id contains just the original user
        /// [client session id] has a valid value (!= Guid.Empty) => method is requested by intermediate backend -> user ids contains also the ids from the keybindings
        /// </summary>
        public IUser[] GetResultingUserIds(IUser vmsUser, Guid clientSessionId)
        {
            // The signed-in user is always element 0, ahead of any ids from the session cache.
            var list = new System.Collections.Generic.List<IUser> { vmsUser };
            if (clientSessionId == Guid.Empty)
                return list.ToArray();
            // For a non-empty session id, these cached ids are appended after the user. Two cached
            // ids would give an array of three.
            var user1Ids = _sessionCacheManager.GetTransformedUserIds(clientSessionId);
            list.AddRange(user1Ids);
            return list.ToArray();
        }

    }
}
