using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds the configuration data
    /// </summary>
    [Serializable]
    [XmlRoot("ConfigurationData")]
    public class ConfigurationData : ConfigurationDataBase
    {
        /// <summary>
        /// The application settings of the configuration provider
        /// </summary>
        public ApplicationSettings ApplicationSettings { get; set; }

        /// <summary>
        /// Client registration server settings
        /// </summary>
        public ClientRegistrationServer ClientRegistrationServer { get; set; }

        /// <summary>
        /// The list of certificate group data
        /// </summary> 
        public Collection<CertificateGroupData> CertificateGroupsData { get; }

        /// <summary>
        /// The list of server certificate configuration data
        /// </summary> 
        public Collection<ServerCertificateConfigData> ServersCertificateConfigData { get; }

        /// <summary>
        /// The list of client registration configuration data
        /// </summary> 
        public Collection<ClientRegistrationConfigData> ClientsRegistrationConfigData { get; }

        /// <summary>
        /// The list of volatile server certificate configuration data
        /// </summary> 
        public Collection<ServerCertificateConfigData> VolatileServersCertificateConfigData { get; }

        /// <summary>
        /// The list of volatile client registration configuration data - not stored in the XML file
        /// </summary> 
        public Collection<ClientRegistrationConfigData> VolatileClientsRegistrationConfigData { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationData()
        {
            // Every member is created here, so a freshly constructed instance holds empty
            // collections and default settings, never null.
            ApplicationSettings = new ApplicationSettings();
            ClientRegistrationServer = new ClientRegistrationServer();
            // The collections have no setter, so callers and the XML serializer fill these
            // instances rather than replacing them.
            CertificateGroupsData = new Collection<CertificateGroupData>();
            ServersCertificateConfigData = new Collection<ServerCertificateConfigData>();
            ClientsRegistrationConfigData = new Collection<ClientRegistrationConfigData>();
            // The volatile lists are created alongside the stored ones so callers can add to them
            // without a null check.
            VolatileServersCertificateConfigData = new Collection<ServerCertificateConfigData>();
            VolatileClientsRegistrationConfigData = new Collection<ClientRegistrationConfigData>();
        }
    }
}
