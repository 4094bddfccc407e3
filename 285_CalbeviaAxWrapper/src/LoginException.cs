/*
 * Exception for failed logins that can carry a VideoOS.Platform LoginStatus along with its message
 * and inner cause.
 */
using System;
using VideoOS.Platform;

namespace Calbevia.AxWrapper
{
	public class LoginException : ApplicationException
	{
		/// <summary>
		/// LoginStatus keeps its type's default value when this constructor is used.
		/// </summary>
		public LoginException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public LoginException(string message, LoginStatus loginStatus, Exception innerException) : base(message, innerException)
		{
			LoginStatus = loginStatus;
		}

		public LoginStatus LoginStatus { get; protected set; }
	}
}
