/*
 * The serializable form of a security token, with three conversions: from the second DTO variant,
 * from a live token, and back to a token. Identity travels as an IdentityDto and is converted
 * through IdentityDto.Create and IdentityDto.CreateIdentity.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.Communication
{
    using SecurityToken = VideoOS.Common.Integration.Security.SecurityToken;

    /// <summary>
    /// DTO-class for <see cref="SecurityToken"/>.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SecurityTokenDto
    {
        [DataMember]
        public string Token;
        [DataMember]
        public IdentityDto Identity;
        [DataMember]
        public TimeSpan Expires;
        [DataMember]
        public DateTime RegistrationTime;

		/// <summary>
		/// Create a <see cref="SecurityTokenDto"/> -object from <see cref="SecurityTokenDto2"/>.
		/// </summary>
		public static SecurityTokenDto Create(SecurityTokenDto2 securityTokenDto2)
        {
            if (securityTokenDto2 == null)
                throw new ArgumentNullException("securityTokenDto2");

            // Identity is assigned as is from the other DTO, with no conversion.
            return new SecurityTokenDto{ Token = securityTokenDto2.Token, Identity = securityTokenDto2.Identity, Expires = securityTokenDto2.Expires, RegistrationTime = securityTokenDto2.RegistrationTime};
        }

        /// <summary>
        /// Create a <see cref="SecurityTokenDto"/> -object from a <see cref="SecurityToken"/> -object.
        /// </summary>
        public static SecurityTokenDto Create(SecurityToken securityToken)
        {
            if (securityToken == null)
                throw new ArgumentNullException("securityToken");

            // The token's Value becomes the Token string.
            return new SecurityTokenDto { Token = securityToken.Value, Identity = IdentityDto.Create(securityToken.Identity), Expires = securityToken.Expires, RegistrationTime = securityToken.RegistrationTime };
        }

        /// <summary>
        /// Create a <see cref="SecurityToken"/> -object from a <see cref="SecurityTokenDto"/> -object.
        /// </summary>
        public static SecurityToken CreateSecurityToken(SecurityTokenDto securityTokenDto)
        {
            if (securityTokenDto == null)
                throw new ArgumentNullException("securityTokenDto");

            // The constructor order is identity, token string, registration time, expiry, which
            // differs from the field order.
            return new SecurityToken(IdentityDto.CreateIdentity(securityTokenDto.Identity),securityTokenDto.Token,securityTokenDto.RegistrationTime, securityTokenDto.Expires);
        }
    }
}
