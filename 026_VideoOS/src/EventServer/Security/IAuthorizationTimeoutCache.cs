using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security
{
	/// <summary>
	/// Interface for Authorization which uses Oauth token as user identifier
	/// </summary>
	public interface IAuthorizationTimeoutCache<T>
	{
		/// <summary>
		/// Returns the authorization result for the key, which is the user identifier held in the
		/// cache.
		/// </summary>
		AuthorizationType CheckAuthorization(T key);
		/// <summary>
		/// Start is called before the cache is used.
		/// </summary>
		void Start();
		/// <summary>
		/// Close ends the cache once it is no longer needed.
		/// </summary>
		void Close();
	}
}
