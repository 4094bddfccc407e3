/*
 * Three membership query modes, serialized by member name through data contracts.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract]
    public enum QueryMembership
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Direct = 1,

        [EnumMember]
        Expanded = 2,
    }
}
