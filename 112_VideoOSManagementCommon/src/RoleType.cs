using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// The value 1 is unused; keep numbers fixed because they are serialized.
    /// </summary>
    [DataContract]
    public enum RoleType
    {
        [EnumMember]
        Adminstrative = 0,

        [EnumMember]
        UserDefined = 2,

        // Role types that the admin client's roles screen and reports (080) test roles for; this
        // build's own values (no role of this version has them).
        [EnumMember]
        Basic = 3,

        [EnumMember]
        CROSS_PRODUCT = 4,
    }
}
