/*
 * Three search keys, Sid, AccountName and DistinguishedName, serialized by member name.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract]
    public enum SearchFactor
    {
        [EnumMember]
        Sid = 0,

        [EnumMember]
        AccountName = 1,

        [EnumMember]
        DistinguishedName = 2,
    }
}
