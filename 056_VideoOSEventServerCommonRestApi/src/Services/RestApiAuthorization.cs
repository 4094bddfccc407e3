/*
 * Resolves who a REST request acts for: the authenticated user, plus any users tied to a client
 * session named in the client-session-id header. A request with no resolvable user is reported as
 * a service user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.EventServer.Common.RestApi.Services
{
	public class RestApiAuthorization : IRestApiAuthorization
	{
		public RestApiAuthorization(IUserAuthorization userAuthorization, ISecurityPermissionsManager securityPermissionsManager, ISessionCacheManager sessionCacheManager, IHttpRequestHeaderReader requestHeaderReader)
		{
			_userAuthorization = userAuthorization ?? throw new ArgumentNullException(nameof(userAuthorization));
			_securityPermissionsManager = securityPermissionsManager ?? throw new ArgumentNullException(nameof(securityPermissionsManager));
			_sessionCacheManager = sessionCacheManager ?? throw new ArgumentNullException(nameof(sessionCacheManager));
			_requestHeaderReader = requestHeaderReader ?? throw new ArgumentNullException(nameof(requestHeaderReader)); 
		}

		/// <summary>
		/// In the returned tuple, isServiceUser is true only when no user resolved, and
		/// isVmsAdministrator is then false. The users array is empty for a service user; otherwise
		/// it starts with the user itself.
		/// </summary>
		public async Task<(bool isServiceUser, bool isVmsAdministrator, IUser sender, IUser[] users)> ResolveUsers()
		{
			var senders = Array.Empty<IUser>();
			var isServiceUser = false;

			var user = await _userAuthorization.GetUserAsync();
			if (user == null)
			{
				isServiceUser = true;
			}
			else
			{
				var senderList = new List<IUser> { user };

				// Make sure permissions have been read
				_securityPermissionsManager.CheckUserPermissionsLoaded(user, true);

				// Session users are added only when the header exists and parses as a Guid. A
				// missing or malformed header leaves just the user in the list.
				if (_requestHeaderReader.TryGetHeaderValue("client-session-id", out var clientSessionIdString) && Guid.TryParse(clientSessionIdString, out var clientSessionId))
				{
					var elevatedUsers = _sessionCacheManager.GetTransformedUserIds(clientSessionId);
					senderList.AddRange(elevatedUsers);
				}

				senders = senderList.ToArray();
			}

			return (isServiceUser, user?.IsAdministrator ?? false, user, senders);
		}

		private readonly IUserAuthorization _userAuthorization;
		private readonly ISecurityPermissionsManager _securityPermissionsManager;
		private readonly ISessionCacheManager _sessionCacheManager;
		private readonly IHttpRequestHeaderReader _requestHeaderReader;
	}
}
