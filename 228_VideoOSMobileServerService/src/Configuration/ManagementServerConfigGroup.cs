using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// The MobileServer configuration for connection to the DRARIVEL system (managememt server).
    /// </summary>
    [DataContract]
    public class ManagementServerConfigGroup : IConfigGroup
    {
        /// <summary>
        /// The address configuration item.
        /// </summary>
        [DataMember]
        public AddressConfig Address { get; private set; }

        /// <summary>
        /// The credentials configuration item.
        /// </summary>
        [DataMember]
        public CredentialsConfig Credentials { get; private set; }

        public TimeoutConfig ConnectionTimeout { get; private set; }

        /// <summary>
        /// Creates a new configuration file for the MobileServer when the service is connected
        /// to the DRARIVEL system through a management server.
        /// </summary>
        public ManagementServerConfigGroup()
        {
            Address = new AddressConfig();
            Credentials = new CredentialsConfig();
            ConnectionTimeout = new TimeoutConfig(new TimeSpan(0, 0, 2), "ConnectionTimeout");
            // Items holds the same instances as the properties, so loading through Items
            // updates those properties too.
            Items = new List<IConfigSection> { Address, Credentials, ConnectionTimeout };
        }

        /// <summary>
        /// Get a list of the configuration items that belong to this group.
        /// </summary>
        public List<IConfigSection> Items { get; private set; }

        /// <summary>
        /// Get the name of this configuration group.
        /// </summary>
        public string GroupName
        {
            get { return "ManagementServer"; }
        }
    }
}
