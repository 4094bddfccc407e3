using System;

namespace VideoOS.Common.Integration.Security
{
    using Identity = VideoOS.Management.Common.Identity;

    /// <summary>
    /// A class that abstracts a security token from each connection type on the different server implementations.
    /// </summary>
    [Serializable]
    public class SecurityToken
    {
        private string _token;
        private Identity _identity;
        private TimeSpan _expires;
        private DateTime _registrationTime;

        /// <summary>
        /// Every token has a default expiration time of 60 minutes.
        /// </summary>
        public static readonly TimeSpan DefaultExpires = TimeSpan.FromHours(1);
        
        /// <summary>
        /// An expired token may be removed once it has been expired for 6 hours.
        /// </summary>
        public static readonly TimeSpan ExtraTimeBeforeRemoval = TimeSpan.FromHours(6);

        /// <summary>
        /// A reference to the identity of token's principal.
        /// </summary>
        public Identity Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        /// <summary>
        /// Whether the token was issued to a management client.
        /// </summary>
        public bool ManagementClientToken { get; private set; }

        /// <summary>
        /// Accessor to the value of the SecurityToken in it's original form as a string.
        /// </summary>
        public string Value
        {
            get { return _token; }
        }

        public bool IsNull
        {
            // Only a null token string counts here. Empty carries string.Empty, so Empty.IsNull is
            // false.
            get { return _token == null; }
        }

        /// <summary>
        /// Accessor to the expires time in TimeSpan.
        /// </summary>
        public TimeSpan Expires
        {
            get { return _expires;}
        }

        /// <summary>
        /// The registration time of this token.
        /// </summary>
        public DateTime RegistrationTime
        {
            get { return _registrationTime; }
        }

        /// <summary>
        /// Property indicating that the token is expired and therefore invalid.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                // The comparison is strict and uses UTC, so RegistrationTime must be a UTC value.
                // The public constructor ensures this with DateTime.UtcNow.
                return DateTime.UtcNow > _registrationTime + _expires;
            }
        }

        /// <summary>
        /// Property that indicates that a token is close to expiring and that it should be renewed.
        /// </summary>
        public bool IsCloseToExpire
        {
            get
            {
                // The renewal window is the last tenth of the lifetime, so with the 60 minute
                // default it opens after 54 minutes. A zero expiry gives a zero-length window.
                return DateTime.UtcNow > _registrationTime + _expires - new TimeSpan(_expires.Ticks/10);
            }
        }

        /// <summary>
        /// Property that indicates whether the token has been expired enough to be removed.
        /// </summary>
        public bool IsExpiredAndOkToRemove
        {
            get
            {
                // With the defaults a token becomes removable 7 hours after registration: a 1 hour
                // lifetime plus 6 hours extra.
                return DateTime.UtcNow > _registrationTime + _expires + ExtraTimeBeforeRemoval;
            }
        }

        /// <summary>
        /// Creates an empty SecurityToken.
        /// </summary>
        public static SecurityToken Empty
        {
            get
            {
                // Each call builds a new instance with no identity and zero expiry, so it reports
                // expired as soon as the clock moves past its creation.
                return new SecurityToken(null, string.Empty, DateTime.UtcNow, new TimeSpan());
            }
        }

        /// <summary>
        /// Constructor used for the Securitytoken class. This will ultimately contain a representation for the authorization
        /// granted to the user. Depending on the server implementation a default expires time will be set and a callback will 
        /// be able re-authenticate the user at a given interval. The expires time should be stored and indicated properly.
        /// </summary>
        internal SecurityToken(Identity identity, string token, DateTime registrationTime, TimeSpan expires)
        {
            _identity = identity;
            _expires = expires;
            _registrationTime = registrationTime;
            _token = token;
        }

        /// <summary>
        /// Constructor used for the Securitytoken class. This will ultimately contain a representation for the authorization
        /// granted to the user. Depending on the server implementation a default expires time will be set and a callback will 
        /// be able re-authenticate the user at a given interval. The expires time should be stored and indicated properly.
        /// </summary>
        public SecurityToken(Identity identity, string lanAddress, string wanAddress):this(identity, NewToken(lanAddress, wanAddress), DateTime.UtcNow, DefaultExpires)
        {
        }

        /// <summary>
        /// A new token that expires after <paramref name="timeoutMinutes"/> minutes.
        /// </summary>
        public SecurityToken(Identity identity, string lanAddress, string wanAddress, int timeoutMinutes)
            : this(identity, NewToken(lanAddress, wanAddress), DateTime.UtcNow, TimeSpan.FromMinutes(timeoutMinutes))
        {
        }

        /// <summary>
        /// A token as another service issued it.
        /// </summary>
        public SecurityToken(Identity identity, string token, DateTime registrationTime, TimeSpan expires, bool managementClientToken)
            : this(identity, token, registrationTime, expires)
        {
            ManagementClientToken = managementClientToken;
        }

        /// <summary>
        /// A token whose grant the issuing server could not give (unavailable), as it was handed in.
        /// </summary>
        public SecurityToken(string token, bool isUnavailable)
            : this(null, token, DateTime.UtcNow, new TimeSpan())
        {
            IsUnavailable = isUnavailable;
        }

        /// <summary>
        /// True for a token that the issuing server could not give.
        /// </summary>
        public bool IsUnavailable { get; private set; }

        /// <summary>
        /// True when the token's lifetime was cut short (the login's time profile ends before the token timeout).
        /// </summary>
        public bool ExpireTimeLimited { get; set; }

        private static string NewToken(string lanAddress, string wanAddress)
        {
            string lan = lanAddress;
            // A null or empty address leaves its segment empty and gets no suffix.
            if (!string.IsNullOrEmpty(lan))
            {
                if (lan.StartsWith("http://"))
                    lan = lan.Substring("http://".Length);
                lan = string.Format("{0}/{1}", lan, "ServerConnector");
            }

            string wan = wanAddress;
            if (!string.IsNullOrEmpty(wan))
            {
                if (wan.StartsWith("http://"))
                    wan = wan.Substring("http://".Length);
                wan = string.Format("{0}/{1}", wan, "ServerConnector");
            }

            return string.Format("TOKEN#{0}#{1}#{2}", Guid.NewGuid(), lan, wan);
        }
    }
}
