using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    public sealed class SecurityTokenCollectionDto2
    {
        /// <summary>
        /// Only this array is sent; a null input collection still gives an empty array, never null,
        /// when built through Create.
        /// </summary>
        [DataMember]
        private SecurityTokenDto2[]? securityTokenDtos;

        /// <summary>
        /// Neither this nor nextUpdate is set by Create; both stay 0 until the caller sets them.
        /// </summary>
        private long lastUpdate;
        /// <summary>
        /// Can be used in the next call to request updated list of security tokens. <see cref="Providers.UserContext.GetSecurityTokens"/>
        /// </summary>
        /// <remarks>Optimization: Next call can be issued after (this.lastUpdate + nextUpdate). This can increase performance by avoiding unnecessary call.</remarks>
        [DataMember]
        public long LastUpdate { [DebuggerStepThrough] get => lastUpdate; [DebuggerStepThrough] set => lastUpdate = value; }

        private long nextUpdate;
        /// <summary>
        /// Can be used in the next call to request updated list of security tokens. <see cref="Providers.UserContext.GetSecurityTokens"/>
        /// </summary>
        /// <remarks>Optimization: Next call can be issued after nextUpdate. This can increase performance by avoiding unnecessary call.</remarks> 
        [DataMember]
        public long NextUpdate { [DebuggerStepThrough] get => nextUpdate; [DebuggerStepThrough] set => nextUpdate = value; }

        /// <summary>
        /// Create a DTO with a single security token
        /// </summary>
        /// <param name="securityToken">the security token to create DTO from</param>
        public static SecurityTokenCollectionDto2 Create(SecurityToken securityToken)
        {
            // A single null token still gives a one-element array, and SecurityTokenDto2.Create
            // then throws ArgumentNullException.
            return Create(new[] { securityToken });
        }

        /// <summary>
        /// Create a DTO from a collection of security tokens
        /// </summary>
        /// <param name="securityTokens">The collection of security tokens to create DTO from</param>
        public static SecurityTokenCollectionDto2 Create(SecurityToken[]? securityTokens)
        {
            SecurityTokenCollectionDto2 dto = new SecurityTokenCollectionDto2();
            List<SecurityTokenDto2> dtos = new List<SecurityTokenDto2>();
            // A null array gives an empty collection instead of an exception.
            if (securityTokens != null)
                foreach (var securityToken in securityTokens)
                {
                    SecurityTokenDto2 securityTokenDto = SecurityTokenDto2.Create(securityToken);
                    dtos.Add(securityTokenDto);
                }

            dto.securityTokenDtos = dtos.ToArray();
            return dto;
        }

        /// <summary>
        /// Convert from DTO to collection of <see cref="SecurityToken"/>
        /// </summary>
        /// <param name="securityTokenCollectionDto2">the dto to convert from</param>
        /// <returns>Array of <see cref="SecurityToken"/></returns>
        /// <exception cref="ArgumentNullException">Thrown if <see cref="securityTokenCollectionDto2"/> is null</exception>
        /// <exception cref="ArgumentException">Thrown if <see cref="SecurityTokenDto2.Create(SecurityToken)"/> fails for any member of the collection</exception>
        public static SecurityToken[] GetSecurityTokens(SecurityTokenCollectionDto2 securityTokenCollectionDto2)
        {
            if (securityTokenCollectionDto2 == null) throw new ArgumentNullException(nameof(securityTokenCollectionDto2));
            var securityTokens = new List<SecurityToken>();

            // The null-forgiving operator only silences the warning; a deserialized instance
            // without the array throws NullReferenceException here.
            foreach (SecurityTokenDto2 securityTokenDto in securityTokenCollectionDto2.securityTokenDtos!)
            {
                SecurityToken securityToken = SecurityTokenDto2.CreateSecurityToken(securityTokenDto);
                securityTokens.Add(securityToken);
            }

            return securityTokens.ToArray();
        }
    }
}
