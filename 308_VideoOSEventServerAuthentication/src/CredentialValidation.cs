using VideoOS.EventServer.Authentication.Data;

namespace VideoOS.EventServer.Authentication
{
	/// <summary>
	/// Adds lookup of the full identity to the event raising inherited from UserValidation.
	/// </summary>
	abstract public class CredentialValidation:UserValidation
	{
		/// <summary>
		/// Find the full user identity based on the user identity provided by the system performing credential validation
		/// </summary>
		/// <param name="userID">The user identity provided by the credential validation system</param>
		/// <returns>The full user identity</returns>
		public abstract UserId Validate(UserId userID);
	}
}
