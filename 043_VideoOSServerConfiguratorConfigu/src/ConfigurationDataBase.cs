using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds the configuration data
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataBase", Justification = "It meant to be a 'Base' class and not mean Database as in SQL Database")] 
    [XmlRoot("ConfigurationData")]
    public class ConfigurationDataBase : ExtensibleDataObject
    {
        /// <summary>
        /// This is part of the configuration to hold the right version of the configuration
        /// </summary>
        [DataMember]
        public ConfigurationVersion ConfigurationVersion { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationDataBase()
        {
            // Created here so every configuration, including one read from a file without a
            // version element, starts with the default version of 2 rather than null.
            ConfigurationVersion = new ConfigurationVersion();
        }
    }
}
