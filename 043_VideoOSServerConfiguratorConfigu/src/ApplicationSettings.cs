using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds the application settings
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class ApplicationSettings : ExtensibleDataObject
    {
        /// <summary>
        /// The user culture
        /// </summary> 
        [DataMember(Order = 0)]
        public string UICulture { get; set; }
    }
}
