using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// The actual storage of the configuration data in version 2
    /// </summary>
    [Serializable]
    [DataContract(Name = "ConfigurationData", Namespace = "")]
    [XmlRoot("ConfigurationData")]
    public class ConfigurationData2 : ConfigurationDataBase
    {
        /// <summary>
        /// Gets or sets the application settings, such as UTI
        /// </summary>
        [DataMember(Order = 0)]
        public ApplicationSettings ApplicationSettings { get; set; }

        /// <summary>
        /// Gets or sets the management server address.
        /// </summary>
        /// <value>The management server address.</value>
        [DataMember(Order = 1)]
        public ManagementServerAddress ManagementServerAddress { get; set; }

        /// <summary>
        /// Gets or sets the authorization server address.
        /// </summary>
        /// <value>
        /// The authorization server address.
        /// </value>
        [DataMember(Order = 2)]
        public AuthorizationServerAddress AuthorizationServerAddress { get; set; }

        /// <summary>
        /// Gets or sets the Host Name.
        /// </summary>
        /// <value>
        /// The Host Name.
        /// </value>
        [DataMember(Order = 3)]
        public string HostName { get; set; }

        /// <summary>
        /// Gets the certificate groups configuration.
        /// </summary>
        /// <value>The certificate groups configuration.</value>
        [DataMember(Order = 4)]
        public Collection<CertificateGroupData> CertificateGroupsData { get; private set; }

        /// <summary>
        /// Gets the servers certificate configuration.
        /// </summary>
        /// <value>The servers certificate configuration.</value>
        [DataMember(Order = 5)]
        public Collection<ServerEndpointConfiguration> ServerEndpointConfigurations { get; private set; }

        /// <summary>
        /// Gets the clients client server storage configuration.
        /// </summary>
        /// <value>The clients client server storage configuration.</value>
        [DataMember(Order = 6)]
        public Collection<ClientEndpointConfiguration> ClientEndpointConfigurations { get; private set; }

        /// <summary>
        /// Gets the configuration elements.
        /// </summary>
        /// <value>The configuration elements.</value>
        [DataMember(Order = 7)]
        public Collection<SystemConfigurationElement> ConfigurationElements { get; private set; }

        /// <summary>
        /// Gets the volatile servers certificate configuration.
        /// </summary>
        /// <value>The volatile servers certificate configuration.</value>
        [DataMember(Order = 8)]
        public Collection<ServerEndpointConfiguration> VolatileServersCertificateConfigData { get; private set; }

        /// <summary>
        /// Gets the volatile clients registration configuration.
        /// </summary>
        /// <value>The volatile clients registration configuration.</value>
        [DataMember(Order = 9)]
        public Collection<ClientEndpointConfiguration> VolatileClientsRegistrationConfigData { get; private set; }

        /// <summary>
        /// Gets the volatile system configuration elements.
        /// </summary>
        /// <value>The volatile system configuration elements.</value>
        [DataMember(Order = 10)]
        public Collection<SystemConfigurationElement> VolatileSystemConfigurationElements { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether to override a locally managed management server with an automatically selected management server.
        /// </summary>
        [DataMember(Order = 11)]
        public bool OverrideLocalManagementServer { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether ClientNegotiate should prefer secure (true) or unsecure (false).
        /// </summary>
        [DataMember(Order = 12)]
        public bool PreferredSecureState { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationData2"/> class from old data.
        /// </summary>
        /// <param name="configurationData">The configuration data.</param>
        /// <exception cref="System.ArgumentNullException">configurationData</exception>
        public ConfigurationData2(ConfigurationData configurationData)
            : this()
        {
            // The conversion copies only the settings, groups, endpoints and server addresses.
            // ConfigurationElements, HostName, the volatile lists and both flags keep the defaults
            // set by Initialize().
            if (configurationData == null)
            {
                throw new ArgumentNullException(nameof(configurationData));
            }

            this.ApplicationSettings = configurationData.ApplicationSettings;
            // The collections are shared with the version 1 object, not copied. A null value here
            // would replace the empty collection set by Initialize().
            this.CertificateGroupsData = configurationData.CertificateGroupsData;
            // A null list of version 1 servers reaches the Collection constructor as null and
            // throws ArgumentNullException. The client list below has no null check at all, so a
            // null there throws NullReferenceException.
            ServerEndpointConfigurations = new Collection<ServerEndpointConfiguration>(configurationData.ServersCertificateConfigData?.Select(x => new ServerEndpointConfiguration(x)).ToList());
            ClientEndpointConfigurations = new Collection<ClientEndpointConfiguration>(configurationData.ClientsRegistrationConfigData.Select(x => new ClientEndpointConfiguration(x)).ToList());

            // Both addresses are parsed from the same version 1 URIs. If either address is null or
            // not absolute, the Uri constructor throws and the upgrade fails.
            this.SetManagementServerAddress(configurationData);
            this.SetAuthorizationServerAddress(configurationData);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationData2" /> class.
        /// </summary>
        public ConfigurationData2()
        {
            Initialize();
        }

        /// <summary>
        /// Performs additional <seealso cref="DataMemberAttribute"/> deserialization operations.
        /// </summary>
        /// <param name="context">The <seealso cref="StreamingContext"/>.</param>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this hook recreates the
            // defaults before the members are filled in. Without it, sections absent from the file
            // would be null.
            this.Initialize();
        }

        private void Initialize()
        {
            this.ApplicationSettings = new ApplicationSettings();
            this.ManagementServerAddress = new ManagementServerAddress();
            this.AuthorizationServerAddress = new AuthorizationServerAddress();
            this.CertificateGroupsData = new Collection<CertificateGroupData>();
            this.ServerEndpointConfigurations = new Collection<ServerEndpointConfiguration>();
            this.ClientEndpointConfigurations = new Collection<ClientEndpointConfiguration>();
            this.ConfigurationElements = new Collection<SystemConfigurationElement>();
            this.VolatileServersCertificateConfigData = new Collection<ServerEndpointConfiguration>();
            this.VolatileClientsRegistrationConfigData = new Collection<ClientEndpointConfiguration>();
            this.VolatileSystemConfigurationElements = new Collection<SystemConfigurationElement>();
        }

        private void SetManagementServerAddress(ConfigurationData configurationData)
        {
            this.ManagementServerAddress = new ManagementServerAddress();
            var secureUri = new Uri(configurationData.ClientRegistrationServer.SecureIdpAddress);
            var unsecureUri = new Uri(configurationData.ClientRegistrationServer.UnsecureIdpAddress);
            this.ManagementServerAddress.FullyQualifiedDomainName = secureUri.Host;
            this.ManagementServerAddress.SecurePort = secureUri.Port;
            // When a URI has no explicit port, Uri.Port gives the scheme default, such as 443 for
            // https and 80 for http.
            this.ManagementServerAddress.UnsecurePort = unsecureUri.Port;
        }

        private void SetAuthorizationServerAddress(ConfigurationData configurationData)
        {
            this.AuthorizationServerAddress = new AuthorizationServerAddress();
            var secureUri = new Uri(configurationData.ClientRegistrationServer.SecureIdpAddress);
            var unsecureUri = new Uri(configurationData.ClientRegistrationServer.UnsecureIdpAddress);
            this.AuthorizationServerAddress.FullyQualifiedDomainName = secureUri.Host;
            this.AuthorizationServerAddress.Path = secureUri.AbsolutePath;
            this.AuthorizationServerAddress.SecurePort = secureUri.Port;
            this.AuthorizationServerAddress.UnsecurePort = unsecureUri.Port;
        }
    }
}
