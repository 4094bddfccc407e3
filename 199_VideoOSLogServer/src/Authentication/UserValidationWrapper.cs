/*
 * Authenticates callers of the log server's WCF service through a user authentication cache,
 * either by a supplied token or by the caller's own credentials. It can also check that the user
 * may perform a given SecurityAction. A failed validation and a denied permission both surface as
 * FaultException<UserValidationFault>, so the client receives a typed fault. The wrapper takes
 * ownership of the cache and disposes it when it is disposed itself.
 */
using System;
using System.ServiceModel;

using VideoOS.Common.UserAuthenticationCache;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Authentication
{
	interface IUserValidationWrapper : IDisposable
	{
		IUser ValidateWithCredentials();
		IUser ValidateWithToken(string token);
		IUser ValidateWithCredentials(SecurityAction.Action action);
		IUser ValidateWithToken(string token, SecurityAction.Action action);
	}

	class UserValidationWrapper : IUserValidationWrapper
	{
		private readonly IUserAuthenticationCache _userAuthenticationCache;
		private bool _disposed;

		public UserValidationWrapper(IUserAuthenticationCache userAuthenticationCache)
		{
			if (userAuthenticationCache == null)
			{
				throw new ArgumentNullException("userAuthenticationCache");
			}
			_userAuthenticationCache = userAuthenticationCache;
		}

		public IUser ValidateWithToken(string token)
		{
			return DoValidate(token);
		}

		public IUser ValidateWithCredentials()
		{
			return DoValidate();
		}

		public IUser ValidateWithCredentials(SecurityAction.Action action)
		{
			var user = DoValidate();
			CheckPermission(user, action);
			return user;
		}

		public IUser ValidateWithToken(string token, SecurityAction.Action action)
		{
			var user = DoValidate(token);
			CheckPermission(user, action);
			return user;
		}

		/// <summary>
		/// A null or empty token selects credential validation, which is why the credential
		/// overloads call this without an argument; the fault message tells the two paths apart.
		/// </summary>
		IUser DoValidate(string token = null)
		{
			IUser user = string.IsNullOrEmpty(token)
				? _userAuthenticationCache.ValidateCredential(Identities.GetServiceCaller())
				: _userAuthenticationCache.ValidateToken(token);

			if (user == null)
			{
				throw new FaultException<UserValidationFault>(
					new UserValidationFault()
					{
						Message = string.IsNullOrEmpty(token) ? "Credential validation failed" : "Token validation failed"
					}
				);
			}

			return user;
		}

		void CheckPermission(IUser user, SecurityAction.Action action)
		{
			string securityNamespace = SecurityAction.GetSecurityNamespace(action);
			string securityAction = SecurityAction.GetSecurityAction(action);

			// An action that maps to no namespace or no action string is not checked, so any
			// validated user passes.
			if (string.IsNullOrEmpty(securityNamespace) || string.IsNullOrEmpty(securityAction))
			{
				return;
			}

			if(!_userAuthenticationCache.HasPermission(user, securityNamespace, securityAction))
			{
				throw new FaultException<UserValidationFault>(
					new UserValidationFault()
					{
						Message = "Action is not allowed."
					}
				);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Later calls return early here, so the cache is disposed only once.
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				_userAuthenticationCache.Dispose();
			}

			_disposed = true;
		}

		public void Dispose()
		{
			Dispose(true);
		}
	}
}
