/*
 * Represents an issued session token: a string tied to an Identity, stamped with a UTC
 * registration time and a lifetime. The public constructor builds a fresh token with a new GUID
 * and the one-hour default lifetime, while the internal constructor keeps whatever values it is
 * given. The expiry checks compare DateTime.UtcNow with registration time plus lifetime, with a
 * warning window before that point and a grace period after it.
 */
using System;

namespace VideoOS.Common
{
    [Serializable]
    public class SecurityToken
    {
        string _token;
        Identity _identity;
        /// <summary>
        /// With the one-hour default, IsCloseToExpire turns true after 54 minutes (the last tenth
        /// of the lifetime), IsExpired after 60 minutes, and IsExpiredAndOkToRemove after 7 hours,
        /// adding the 6-hour ExtraTimeBeforeRemoval.
        /// </summary>
        TimeSpan _expires;
        /// <summary>
        /// The checks compare this against DateTime.UtcNow, so a local time here would shift every
        /// window.
        /// </summary>
        DateTime _registrationTime;

        /// <summary>
        /// The identity.
        /// </summary>
        public Identity Identity { get { return _identity; } }
        /// <summary>
        /// The token value.
        /// </summary>
        public string Value { get { return _token; } }
        /// <summary>
        /// The token is empty.
        /// </summary>
        public bool IsNull { get { return (_token == null); } }
        /// <summary>
        /// How long before the token expires.
        /// </summary>
        public TimeSpan Expires { get { return _expires; } }
        public DateTime RegistrationTime { get { return _registrationTime; } }

        /// <summary>
        /// Default time till expiration.
        /// </summary>
        public static readonly TimeSpan DefaultExpires = TimeSpan.FromHours(1);

        /// <summary>
        /// Extra time before removal.
        /// </summary>
        public static readonly TimeSpan ExtraTimeBeforeRemoval = TimeSpan.FromHours(6);

        /// <summary>
        /// The token is expired.
        /// </summary>
        public bool IsExpired { get { return DateTime.UtcNow > _registrationTime + _expires; } }
        /// <summary>
        /// The token is alive, but closing in to expire.
        /// </summary>
        public bool IsCloseToExpire { get { return DateTime.UtcNow > _registrationTime + _expires - new TimeSpan(_expires.Ticks / 10); } }
        /// <summary>
        /// The token is expired - and has been expired for a while.
        /// </summary>
        public bool IsExpiredAndOkToRemove { get { return DateTime.UtcNow > _registrationTime + _expires + ExtraTimeBeforeRemoval; } }


        /// <summary>
        /// Creates a new instance on each access with no identity, an empty token string and zero
        /// lifetime, so it counts as expired as soon as UtcNow moves past its creation time.
        /// </summary>
        public static SecurityToken Empty { get { return new SecurityToken(null, string.Empty, DateTime.UtcNow, new TimeSpan()); } }

        /// <summary>
        /// Stores all four values unchanged; both the public constructor and Empty route through
        /// here.
        /// </summary>
        internal SecurityToken(Identity identity, string token, DateTime registrationTime, TimeSpan expires)
        {
            _identity = identity;
            _expires = expires;
            _registrationTime = registrationTime;
            _token = token;
        }

        public SecurityToken(Identity identity, string lanAddress, string wanAddress)
            : this(identity, NewToken(lanAddress, wanAddress), DateTime.UtcNow, DefaultExpires)
        { }

        static string NewToken(string lanAddress, string wanAddress)
        {
            string lanServerConnectorAddress = lanAddress;
            if (string.IsNullOrEmpty(lanServerConnectorAddress) == false)
            {
                if (lanServerConnectorAddress.StartsWith("http://"))
                {
                    lanServerConnectorAddress = lanServerConnectorAddress.Substring("http://".Length);
                }
                lanServerConnectorAddress = string.Format("{0}/{1}", lanServerConnectorAddress, "ServerConnector");

            }

            string wanServerConnectorAddress = wanAddress;
            if (string.IsNullOrEmpty(wanServerConnectorAddress) == false)
            {
                if (wanServerConnectorAddress.StartsWith("http://"))
                {
                    wanServerConnectorAddress = wanServerConnectorAddress.Substring("http://".Length);
                }
                wanServerConnectorAddress = string.Format("{0}/{1}", wanServerConnectorAddress, "ServerConnector");

            }
            // The new GUID makes each token distinct even when both addresses are the same.
            string token = string.Format("TOKEN#{0}#{1}#{2}", Guid.NewGuid(), lanServerConnectorAddress, wanServerConnectorAddress);
            return token;
        }
    }
}
