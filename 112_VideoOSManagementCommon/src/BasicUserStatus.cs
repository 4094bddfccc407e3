using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// The status of a basic user account.
    /// </summary>
    [DataContract (Name="BasicUserStatus", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum BasicUserStatus 
    {
        /// <summary>
        /// User account is enabled or temporarily disabled by the user.
        /// </summary>
        [EnumMember]
        Enabled,
        /// <summary>
        /// Basic user account locked out by administrator.
        /// </summary>
        [EnumMember]
        LockedOutByAdmin,
        /// <summary>
        /// Basic user account locked out by system, because of three successive failed login attempts.
        /// </summary>
        [EnumMember]
        LockedOutBySystem,
    }
}
