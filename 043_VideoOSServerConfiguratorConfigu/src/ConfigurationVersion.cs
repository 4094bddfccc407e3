using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class for holding version and versiondate
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class ConfigurationVersion : ExtensibleDataObject
    {
        /// <summary>
        /// Configuration file version
        /// </summary>
        [DataMember]
        public int Version { get; set; } = 2;
    }
}
