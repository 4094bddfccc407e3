/*
 * Lists the purposes a system configuration element can serve, as data-contract enum values.
 */
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    [DataContract]
    public enum ConfigurationPurpose
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        ChangeHostName = 1,

    }
}
