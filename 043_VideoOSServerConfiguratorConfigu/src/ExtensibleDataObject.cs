using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Extensible data base model.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ExtensibleDataObject : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
