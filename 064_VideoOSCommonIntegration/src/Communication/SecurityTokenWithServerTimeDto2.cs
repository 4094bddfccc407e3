using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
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
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class SecurityTokenWithServerTimeDto2
    {
        /// <summary>
        /// The token.
        /// </summary>
        [DataMember]
        public SecurityTokenDto2? SecurityToken { get; set; }

        /// <summary>
        /// The server time at creation, sent by the data contract serializer, Json.NET (opt-in)
        /// and binary serialization.
        /// </summary>
        [DataMember]
        private DateTime ServerTime;

        /// <summary>
        /// Create a DTO for a token.
        /// </summary>
        public static SecurityTokenWithServerTimeDto2 Create(SecurityToken? securityToken)
        {
            // Server time is taken at creation so the receiver can measure elapsed time against
            // its own clock.
            return new SecurityTokenWithServerTimeDto2
            {
                SecurityToken = securityToken == null ? null : SecurityTokenDto2.Create(securityToken),
                ServerTime = DateTime.UtcNow
            };
        }

        /// <summary>
        /// Convert from DTO to <see cref="SecurityToken"/>
        /// </summary>
        /// <param name="securityTokenWithServerTimeDto2">The dto to convert.</param>
        /// <returns>The token.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <see cref="securityTokenWithServerTimeDto2"/> is null</exception>
        /// <exception cref="ArgumentException">Thrown if <see cref="SecurityTokenDto2.Create(SecurityToken)"/> fails</exception>
        public static SecurityToken? CreateSecurityToken(SecurityTokenWithServerTimeDto2 securityTokenWithServerTimeDto2)
        {
            if (securityTokenWithServerTimeDto2 == null) throw new ArgumentNullException(nameof(securityTokenWithServerTimeDto2));

            if (securityTokenWithServerTimeDto2.SecurityToken != null)
            {
                var offset = (DateTime.UtcNow - securityTokenWithServerTimeDto2.ServerTime);
                // Shifts the registration time by the clock difference, for example a receiver
                // clock 5 seconds ahead moves it forward by 5 seconds; this changes the DTO passed
                // in.
                securityTokenWithServerTimeDto2.SecurityToken.RegistrationTime += offset;
                
                return SecurityTokenDto2.CreateSecurityToken(securityTokenWithServerTimeDto2.SecurityToken);
            }

            return null;
        }
    }
}
