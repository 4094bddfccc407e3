/*
 * Holds a set of security tokens in serializable form, with two update timestamps, for both binary
 * and data-contract serialization. Every Create overload funnels into the array overload, which
 * converts each token through SecurityTokenDto.Create. GetSecurityTokens converts the stored DTOs
 * back. The timestamps are filled only when the source is a SecurityTokenCollectionDto2; the other
 * overloads leave them at zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.Communication
{
    using SecurityToken = VideoOS.Common.Integration.Security.SecurityToken;

    [Serializable]
    [DataContract]
    public sealed class SecurityTokenCollectionDto
    {
        /// <summary>
        /// The field is private but marked as a data member, so the data-contract serializer still
        /// carries it. Create always sets it to an array, which is empty when there are no tokens.
        /// </summary>
        [DataMember]
        private SecurityTokenDto[] securityTokenDtos;

		private long lastUpdate;
		private long nextUpdate;

		/// <summary>
		/// The data member attribute sits on the property rather than on the backing field, so the
		/// data-contract serializer writes and reads through these accessors.
		/// </summary>
		[DataMember]
		public long LastUpdate
        {
            [DebuggerStepThrough]
            get { return lastUpdate; }
            [DebuggerStepThrough]
            set { lastUpdate = value; }
        }

		[DataMember]
		public long NextUpdate
		{
			[DebuggerStepThrough]
			get { return nextUpdate; }
			[DebuggerStepThrough]
			set { nextUpdate = value; }
		}

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Create <see cref="SecurityTokenCollectionDto"/> -object from <see cref="SecurityTokenCollectionDto2"/>.
		/// </summary>
		public static SecurityTokenCollectionDto Create(SecurityTokenCollectionDto2 securityTokenCollectionDto2)
        {
			// The tokens are extracted by the other type's own converter and rebuilt here, and
			// then the two timestamps are copied over.
			var sec = Create(SecurityTokenCollectionDto2.GetSecurityTokens(securityTokenCollectionDto2));
			sec.LastUpdate = securityTokenCollectionDto2.LastUpdate;
			sec.NextUpdate = securityTokenCollectionDto2.NextUpdate;
			return sec;
        }

		/// <summary>
		/// Create <see cref="SecurityTokenCollectionDto"/> -object from <see cref="SecurityToken"/>.
		/// </summary>
		public static SecurityTokenCollectionDto Create(SecurityToken securityToken)
        {
            // A null token becomes a one-element array holding null, which SecurityTokenDto.Create
            // rejects with ArgumentNullException.
            return Create(new[]{securityToken});
        }

        /// <summary>
        /// Create <see cref="SecurityTokenCollectionDto"/> -object from <see cref="SecurityToken"/> -collection.
        /// </summary>
        public static SecurityTokenCollectionDto Create(SecurityToken[] securityTokens)
        {
            SecurityTokenCollectionDto returnSecurityTokenCollectionDto = new SecurityTokenCollectionDto();
            List<SecurityTokenDto> securityTokenDtos = new List<SecurityTokenDto>();

            // A null array yields an empty token array rather than an exception.
            if (securityTokens != null)
            {
                foreach (SecurityToken securityToken in securityTokens)
                {
                    SecurityTokenDto securityTokenDto = SecurityTokenDto.Create(securityToken);
                    securityTokenDtos.Add(securityTokenDto);
                }
            }
            returnSecurityTokenCollectionDto.securityTokenDtos = securityTokenDtos.ToArray();
            return returnSecurityTokenCollectionDto;
        }

        /// <summary>
        /// Create <see cref="SecurityToken"/> -array from <see cref="SecurityTokenCollectionDto"/> -object.
        /// </summary>
        public static SecurityToken[] GetSecurityTokens(SecurityTokenCollectionDto securityTokenCollectionDto)
        {
            if (securityTokenCollectionDto == null)
                throw new ArgumentNullException("securityTokenCollectionDto");

            List<SecurityToken> securityTokens = new List<SecurityToken>();

            // This expects the stored array to be non-null, which every Create overload
            // guarantees.
            foreach (SecurityTokenDto securityTokenDto in securityTokenCollectionDto.securityTokenDtos)
            {
                SecurityToken securityToken = SecurityTokenDto.CreateSecurityToken(securityTokenDto);
                securityTokens.Add(securityToken);
            }

            return securityTokens.ToArray();
        }
    }
}
