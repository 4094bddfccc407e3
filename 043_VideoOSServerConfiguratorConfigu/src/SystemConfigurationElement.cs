using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds system information for a registered configuration element
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class SystemConfigurationElement : ExtensibleDataObject
    {
        /// <summary>
        /// System Configuration element id
        /// </summary>
        [DataMember(Order = 0)]
        public Guid ConfigurationElementId { get; set; }

        /// <summary>
        /// Display name
        /// </summary>
        [DataMember(Order = 1)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Configuration registrar type
        /// </summary>
        [DataMember(Order = 2)]
        public string ConfigurationRegistrarType { get; set; }

        /// <summary>
        /// Configuration registrar location
        /// </summary>
        [DataMember(Order = 3)]
        public string RegistrarImplementationLocation { get; set; }
        
        /// <summary>
        /// System feature
        /// </summary>
        [DataMember(Order = 4)]
        public SystemFeature SystemFeature { get; set; }
        
        /// <summary>
        /// The purpose of the configuration element.
        /// </summary>
        [DataMember(Order = 5)]
        public ConfigurationPurpose Purpose { get; set; }
    }
}
