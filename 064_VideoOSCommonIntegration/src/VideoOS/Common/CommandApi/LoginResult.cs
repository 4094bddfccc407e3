using System;

namespace VideoOS.Common.CommandApi
{
	/// <summary>
	/// LoginResult gives information about a specific server login.
	/// </summary>
    public class LoginResult
    {
        /// <summary>
        /// Specifies the time of the login.
        /// </summary>
        public DateTime SessionRegistrationTime;
        /// <summary>
        /// Specifies the valid time of the session.
        /// </summary>
        public TimeSpan SessionTimeToLive;
    }
}
