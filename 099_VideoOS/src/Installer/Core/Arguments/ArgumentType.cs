namespace VideoOS.Installer.Core.Arguments
{
    using System.Xml.Serialization;

    /// <summary>
    /// One Argument element of the V2 arguments XML (see Resources/CommanLineArgumentsV2.xsd).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:calbevia-systems")]
    public partial class ArgumentType {

        /// <remarks/>
        public string Name { get; set; }

        /// <remarks/>
        public string Description { get; set; }

        /// <remarks/>
        public string Value { get; set; }
    }
}
