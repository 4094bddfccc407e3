/*
 * Reads identity claims from the current request's principal and turns the subject claim into a
 * validated user through the async authentication service. GetUserAsync relies on GetUserId to
 * filter out subjects that are not users.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.RestApi.Services
{
	public class UserAuthorization : IUserAuthorization
	{
		public UserAuthorization(IUserAuthenticationAsync userAuthenticationAsync, IHttpContextAccessor httpContextAccessor)
		{
			_userAuthenticationAsync = userAuthenticationAsync;
			_httpContextAccessor = httpContextAccessor;
		}

		public string GetUserId()
		{
			var user = _httpContextAccessor.HttpContext.User;

			// If there is a specific type, it must be "user". Otherwise ignore the user id.
			var vmsSubType = user.FindFirst("vms_sub_type")?.Value;
			// A token whose vms_sub_type is, for example, "client" yields null here, and
			// GetUserAsync then returns null without validating anything.
			if (vmsSubType != null && vmsSubType != "user")
			{
				return null;
			}

			return user.FindFirst("sub")?.Value;
		}

		public string GetClientId()
		{
			var user = _httpContextAccessor.HttpContext.User;
			return user.FindFirst("client_id")?.Value;
		}

		public async Task<IUser> GetUserAsync()
		{
			var userId = GetUserId();
			if (string.IsNullOrEmpty(userId))
			{
				return null;
			}

			try
			{
				var identity = await _userAuthenticationAsync.ValidateWithSidAsync(userId);
				return identity;
			}
			catch (UserValidationException)
			{
				// The exception is rethrown as is, and ExceptionToStatusMiddleware turns a
				// UserValidationException into a forbid response.
				throw;
			}
		}

		private readonly IUserAuthenticationAsync _userAuthenticationAsync;
		private readonly IHttpContextAccessor _httpContextAccessor;
	}
}
