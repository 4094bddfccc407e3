/*
 * Sends a security token together with the sender's UTC clock reading, so the receiver can move
 * the registration time onto its own clock. Create stamps the time, and CreateSecurityToken shifts
 * RegistrationTime by the clock difference before rebuilding the token.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.Communication
{
    using SecurityToken = VideoOS.Common.Integration.Security.SecurityToken;

    [Serializable]
    [DataContract]
    public sealed class SecurityTokenWithServerTimeDto
    {
        [DataMember]
        public SecurityTokenDto SecurityToken;

        /// <summary>
        /// The field is private, so only Create sets it, but the data contract still serializes it.
        /// </summary>
        [DataMember]
        private DateTime ServerTime;

		/// <summary>
		/// Create <see cref="SecurityTokenWithServerTimeDto"/> -object from <see cref="VideoOS.Common.Integration.Security.SecurityToken"/> -object.
		/// </summary>
		public static SecurityTokenWithServerTimeDto Create(SecurityToken securityToken)
        {
            // A null token is allowed and travels as a null SecurityToken, for which the reverse
            // method returns null.
            return new SecurityTokenWithServerTimeDto { SecurityToken =(securityToken == null ? null: SecurityTokenDto.Create(securityToken)), ServerTime = DateTime.UtcNow};

        }

        /// <summary>
        /// Create <see cref="VideoOS.Common.Integration.Security.SecurityToken"/> -object from <see cref="SecurityTokenWithServerTimeDto"/> -object.
        /// </summary>
        public static SecurityToken CreateSecurityToken(SecurityTokenWithServerTimeDto securityTokenWithServerTimeDto)
        {
            if (securityTokenWithServerTimeDto == null)
                throw new ArgumentNullException("securityTokenWithServerTimeDto");

            if (securityTokenWithServerTimeDto.SecurityToken != null)
            {
                // For example, if the sender stamps 10:00:00 and the receiver's clock reads
                // 10:00:03, the difference is three seconds, which also includes transit time. The
                // change is made on the passed-in DTO, so converting the same DTO twice adds the
                // difference twice.
                TimeSpan timeDiff = DateTime.UtcNow - securityTokenWithServerTimeDto.ServerTime;
                securityTokenWithServerTimeDto.SecurityToken.RegistrationTime += timeDiff; //Dto RegistrationTime can not be used until corrected with this timediff
                return SecurityTokenDto.CreateSecurityToken(securityTokenWithServerTimeDto.SecurityToken);
            }
            return null;
        }
    }
}
