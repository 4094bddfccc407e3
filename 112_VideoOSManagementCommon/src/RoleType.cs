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
    }
}
