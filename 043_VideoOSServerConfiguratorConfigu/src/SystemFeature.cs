/*
 * Lists the system features a configuration element can belong to, as data-contract enum values.
 */
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    [DataContract]
    public enum SystemFeature
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        IsManagementServer = 1,
        
    }
}
