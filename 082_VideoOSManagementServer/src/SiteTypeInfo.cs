using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// site type
    /// </summary>
    [DataContract(Name = "SiteTypeInfo",
    Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    enum SiteTypeInfo
    {
        /// <summary>
        /// Home Site
        /// </summary>      
        [EnumMember]
        Home = 1,

        /// <summary>
        /// Master Site
        /// </summary>       
        [EnumMember]
        Master = 2,

        /// <summary>
        /// Slave Site
        /// </summary>       
        [EnumMember]
        Slave = 3,
    }
}
