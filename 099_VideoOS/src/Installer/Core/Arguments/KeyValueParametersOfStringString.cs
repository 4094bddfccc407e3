namespace VideoOS.Installer.Core.Arguments
{
    using System.Xml.Serialization;

    /// <summary>
    /// One key/value parameter of the V1 arguments XML (see Resources/CommanLineArgumentsV1.xsd).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:calbevia-systems")]
    public partial class KeyValueParametersOfStringString {

        /// <remarks/>
        public string Key { get; set; }

        /// <remarks/>
        public string Value { get; set; }
    }
}
