using System.ServiceModel;

#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Property keys for identities. The trailing notes use identity initials (WU, WG, B, R, SCP)
    /// to show which identity kinds carry each list.
    /// </summary>
    public static class IdentityPropertyName
    {
        /// <summary>
        /// Sid property. Basically this is a key. Even a key for talking to the MeltaLio CS.
        /// </summary>
        public const string Sid = @"Sid";
        /// <summary>
        /// IdentityType property.
        /// </summary>
        public const string IdentityType = @"IdentityType";
        /// <summary>
        /// AccountName property. For WindowsUser type the plain user account name(without domain name, e.g. "CorpUser")
        /// </summary>
        public const string AccountName = @"AccountName";
        /// <summary>
        /// DisplayName property.
        /// </summary>
        public const string DisplayName = @"DisplayName";
        /// <summary>
        /// Domain property.For WindowsUser type the domain name only(e.g. "Corp")
        /// </summary>
        public const string Domain = @"Domain";
        /// <summary>
        /// DomainAccountName property.For WindowsUser type the full account name with domain name(e.g. "Corp\CorpUser")
        /// </summary>
        public const string DomainAccountName = @"DomainAccountName";
        /// <summary>
        /// DistinguishedName property.
        /// </summary>
        public const string DistinguishedName = @"DistinguishedName";
        /// <summary>
        /// Marks an identity as deleted. No description was given for this key.
        /// </summary>
        public const string Deleted = @"Deleted";
        /// <summary>
        /// Description property.
        /// </summary>
        public const string Description = @"Description";
        /// <summary>
        /// MemberOf information as Item list property.
        /// </summary>
        public const string MemberOf = @"MemberOf"; // WU, WG and B only
        /// <summary>
        /// MemberOfRoles information as Item list property.
        /// </summary>
        public const string MemberOfRoles = @"MemberOfRoles"; // SCP and B only
        /// <summary>
        /// Members (users) of group as Item list property.
        /// </summary>
        public const string Members = @"Members"; // WG and R only
    }
}
#pragma warning restore
