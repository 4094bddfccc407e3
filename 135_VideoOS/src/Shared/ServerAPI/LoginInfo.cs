/*
 * Wraps a registered session's login data and forwards every read to the ILoginInfo it holds
 * instead of copying it.
 */
using System;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// LoginInfo contains information relating to a registered client session.
    /// </summary>
    public class LoginInfo
    {
        /// <summary>
        /// Shared with whoever created it: the RegistrationTime setter writes into this object, so
        /// the change is visible to every other holder of the same ILoginInfo.
        /// </summary>
        private ILoginInfo _loginInfo;

        /// <summary>
        /// Access to the registration token
        /// </summary>
        public string Token
        {
            get { return _loginInfo.Token; }
        }

        /// <summary>
        /// Time for last login
        /// </summary>
        public DateTime RegistrationTime
        {
            get
            {
                return _loginInfo.RegistrationTime;
            }
            set
            {
                _loginInfo.RegistrationTime = value;
            }
        }

        /// <summary>
        /// Access to the time to live information for the login validation
        /// </summary>
        public TimeDuration TimeToLive { get { return new TimeDuration(_loginInfo.TimeToLive); } }

        /// <summary>
        /// Access to the flag indicating if login token will expire after ttlDuration
        /// or only after start of server
        /// </summary>
        public bool TimeToLiveLimited { get { return _loginInfo.TimeToLiveLimited; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loginInfo">Underlying low level object</param>
        public LoginInfo(ILoginInfo loginInfo)
        {
            // Stored without a null check, so a null argument only fails on the first property
            // read.
            _loginInfo = loginInfo;
        }
    }
}
