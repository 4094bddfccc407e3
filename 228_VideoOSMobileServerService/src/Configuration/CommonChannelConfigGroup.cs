using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// Configuration group for a communication channel.
    /// </summary>
    [DataContract]
    public class CommonChannelConfigGroup : IConfigGroup
    {
        /// <summary>
        /// The address configuration item.
        /// </summary>
        [DataMember]
        public AddressConfig Address { get; private set; }

        /// <summary>
        /// Creates a new configuration file for a listening channel.
        /// </summary>
        public CommonChannelConfigGroup()
        {
            Address = new AddressConfig();
            // Items holds the same instance as Address.
            Items = new List<IConfigSection> { Address };
        }

        /// <summary>
        /// Get a list of the configuration items that belong to this group.
        /// </summary>
        public List<IConfigSection> Items { get; private set; }

        /// <summary>
        /// Get the name of this configuration group.
        /// </summary>
        public virtual string GroupName
        {
            get { return "CommonChannel"; }
        }
    }

    /// <summary>
    /// Configuration group for a TCP constant connection channel.
    /// </summary>
    public class TcpMetaChannelConfigGroup : CommonChannelConfigGroup
    {
        /// <summary>
        /// Get the name of this configuration group.
        /// </summary>
        public override string GroupName
        {
            get { return "TcpMetaChannel"; }
        }
    }

    /// <summary>
    /// Configuration group for an HTTP short connection channel.
    /// </summary>
    public class HttpMetaChannelConfigGroup : CommonChannelConfigGroup
    {
        /// <summary>
        /// Get the name of this configuration group.
        /// </summary>
        public override string GroupName
        {
            get { return "HttpMetaChannel"; }
        }
    }

    /// <summary>
    /// Configuration group for an HTTPS (secure web) short connection channel.
    /// </summary>
    public class HttpSecureMetaChannelConfigGroup : CommonChannelConfigGroup
    {
        /// <summary>
        /// Get the name of this configuration group.
        /// </summary>
        public override string GroupName
        {
            get { return "HttpSecureMetaChannel"; }
        }
    }

}
