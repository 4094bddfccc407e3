using System;
using System.Runtime.Serialization;

using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Management.Common;



namespace VideoOS.Common.Integration.Communication
{
    using Identity = VideoOS.Management.Common.Identity;

    /// <summary>
    /// Information about an Identity
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class IdentityDto
    {
        /// <summary>
        /// Security identifier of the Identity
        /// </summary>
        [DataMember]
        public string Sid;
        /// <summary>
        /// Type of Identity
        /// </summary>
        [DataMember]
        public  IdentityTypeDto Type;
        /// <summary>
        /// The account name of the Identity. If the domain name is known, it may be prefixed to the account name with a separator, like '/'.
        /// For MeltaLioVMS use the account name format 'Domain\User'.
        /// </summary>
        [DataMember]
        public string AccountName;
        /// <summary>
        /// The display name of the Identity.
        /// </summary>
        [DataMember]
        public string DisplayName;
        /// <summary>
        /// The fully qualified domain name of the Identity. For MeltaLioVMS use SAMAccountName format, e.g 'SomeDomain.ParentDomain'.
        /// </summary>
        [DataMember]
        public string Domain;
        /// <summary>
        ///  The unambiguous path to the container containing the entry.
        /// </summary>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/ms675421(v=vs.85).aspx"/>
        [DataMember]
        public string DistinguishedName;
        /// <summary>
        /// Is the Identity deleted? Only applicable if SID is present.
        /// </summary>
        [DataMember]
        public bool Deleted;
        /// <summary>
        /// The description of the identity
        /// </summary>
        [DataMember]
        public string Description;
        /// <summary>
        /// The security principals of which the identity is a member.
        /// </summary>
        [DataMember]
        public string[] MemberOf;
        /// <summary>
		/// The members of the identity.
		/// </summary>
		[DataMember]
        public string[] Members;

        /// <summary>
        /// Create an <see cref="IdentityDto"/> from an <see cref="Identity"/>.
        /// </summary>
        /// <param name="identity">The <see cref="Identity"/> to convert.</param>
        /// <returns>The <see cref="IdentityDto"/>.</returns>
        public static IdentityDto Create(Identity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException(nameof(identity));
            }
            // The arrays are cloned, so later changes to the source arrays do not reach the DTO; a
            // null MemberOf or Members stays null.
            return new IdentityDto
            {
                Sid = identity.Sid,
                Type = identity.Type.ToIdentityTypeDto(),
                AccountName = identity.AccountName,
                DisplayName = identity.DisplayName,
                Domain = identity.Domain,
                DistinguishedName = identity.DistinguishedName,
                Deleted = identity.Deleted,
                Description = identity.Description,
                MemberOf = (string[])identity.MemberOf?.Clone(),
                Members = (string[])identity.Members?.Clone()
            };
        }

        /// <summary>
        /// Create an <see cref="Identity"/> from an <see cref="IdentityDto"/>.
        /// </summary>
        /// <param name="identityDto">the<see cref="IdentityDto"/> to convert.</param>
        /// <returns>The <see cref="Identity"/>.</returns>
        public static Identity CreateIdentity(IdentityDto identityDto)
        {
            if (identityDto == null)
            {
                throw new ArgumentNullException(nameof(identityDto));
            }
            // The cloning mirrors Create; a DTO deserialized without MemberOf or Members gets
            // empty arrays, as a new Identity has.
            return new Identity
            {
                Sid = identityDto.Sid,
                Type = identityDto.Type.ToIdentityType(),
                AccountName = identityDto.AccountName,
                DisplayName = identityDto.DisplayName,
                Domain = identityDto.Domain,
                DistinguishedName = identityDto.DistinguishedName,
                Deleted = identityDto.Deleted,
                Description = identityDto.Description,
                MemberOf = (string[])identityDto.MemberOf?.Clone() ?? new string[0],
                Members = (string[])identityDto.Members?.Clone() ?? new string[0]
            };
        }
    }
}
