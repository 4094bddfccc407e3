/*
 * Resolves the caller of the current WCF operation to a single user id: a token from the incoming
 * message headers is validated first, the service's Windows identity is the fallback, and if both
 * fail it throws.
 */
using System.ServiceModel;
using System.Threading.Tasks;

using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.CommandExceptions;

namespace VideoOS.EventServer.GisMap.Services.Security
{
	public class UserValidator : IUserValidator
	{
		public async Task<UserId[]> ValidateUser()
		{
			UserId userId = null;

			string token = ExtractToken();
			if (token != null)
			{
				userId = await GisMapUserValidation.Instance.ValidateTokenAsync(token);
			}

			// The Windows fallback runs only when no token was sent or the token did not resolve
			// to a user.
			if (userId == null && ServiceSecurityContext.Current?.WindowsIdentity != null)
			{
				userId = await GisMapUserValidation.Instance.ValidateCurrentServiceIdentityAsync();
			}

			if (userId == null)
			{
				throw new MapCommandInvalidAuthenticationException("Invalid authentication");
			}
			return new UserId[] { userId };
        }

		private static string ExtractToken()
		{
			string token = null;
			// Without an operation context, or without a Token header in the given namespace, the
			// token stays null.
			if ((OperationContext.Current != null) &&
				(OperationContext.Current.IncomingMessageHeaders != null) &&
				(OperationContext.Current.IncomingMessageHeaders.FindHeader("Token", "http://videoos.net/2/GisMapCommand") > -1))
			{
				token = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>("Token", "http://videoos.net/2/GisMapCommand");
			}
			return token;
		}
	}
}
