using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Security;

#nullable enable
namespace VideoOS.Common.Integration.Communication
{
    using SecurityToken = VideoOS.Common.Integration.Security.SecurityToken;

    /// <summary>
    /// Dto for transmitting <see cref="SecurityToken"/> over the network
    /// </summary>
    /// <remarks>Introduced in MeltaLio 2018 R3</remarks>
    [Serializable]
    [DataContract]
    public sealed class SecurityTokenDto2
    {
        /// <summary>
        /// The token.
        /// </summary>
        [Required]
        [DataMember]
        public string? Token { get; set; }

        /// <summary>
        /// The identity.
        /// </summary>
        [Required]
        [DataMember]
        public IdentityDto? Identity { get; set; }

        /// <summary>
        /// The timespan before it expires.
        /// </summary>
        [Required]
        [DataMember]
        public TimeSpan Expires { get; set; }

        /// <summary>
        /// The next refresh.
        /// </summary>
        [Required]
        [DataMember]
        public DateTime RegistrationTime { get; set; }

        /// <summary>
        /// Determines whether the token is created for Management Client or not, basically for Provider API Client
        /// </summary>
        [DataMember]
        public bool ManagementClientToken { get; set; }

        /// <summary>
        /// Create a DTO for a token.
        /// </summary>
        /// <remarks>Either an arguments or a call to a member of the token will throw an exception if validation fails, not both</remarks>
        /// <param name="securityToken">The <see cref="SecurityToken"/> to create DTO from</param>
        /// <returns>A DTO object created from the arguments</returns>
        /// <exception cref="ArgumentNullException">Thrown if <see cref="securityToken"/> is null</exception>
        /// <exception cref="ArgumentException">Thrown by if <see cref="securityToken"/> fails validation</exception>
        public static SecurityTokenDto2 Create(SecurityToken securityToken)
        {
            // A token with a null Identity makes IdentityDto.Create throw ArgumentNullException
            // despite the null-forgiving operator.
            if (securityToken == null) throw new ArgumentNullException(nameof(securityToken));

            return new SecurityTokenDto2
            {
                Token = securityToken.Value,
                Identity = IdentityDto.Create(securityToken.Identity!),
                Expires = securityToken.Expires,
                RegistrationTime = securityToken.RegistrationTime,
                ManagementClientToken = securityToken.ManagementClientToken
            };
        }

        /// <summary>
        /// Create a token.
        /// </summary>
        /// <param name="securityTokenDto2">The info to create token from</param>
        /// <exception cref="ArgumentNullException">Thrown if <see cref="securityTokenDto2"/> is null</exception>
        /// <exception cref="ArgumentException">Thrown if <see cref="SecurityToken"/> constructor with parameters fails</exception>
        public static SecurityToken CreateSecurityToken(SecurityTokenDto2 securityTokenDto2)
        {
            if (securityTokenDto2 == null) throw new ArgumentNullException(nameof(securityTokenDto2));
            // Any Required member missing from a deserialized DTO reaches the SecurityToken
            // constructor or IdentityDto.CreateIdentity, which throws.
            return new SecurityToken(IdentityDto.CreateIdentity(securityTokenDto2.Identity!),
                securityTokenDto2.Token!, securityTokenDto2.RegistrationTime,
                securityTokenDto2.Expires, securityTokenDto2.ManagementClientToken);
        }
    }
}
