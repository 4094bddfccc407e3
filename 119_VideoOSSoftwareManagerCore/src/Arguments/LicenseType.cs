using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VideoOS.SoftwareManager.Core.Arguments
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:calbevia-systems")]
    [GeneratedCode("xsd", "4.7.2053.0")]
    public enum LicenseType
    {
        LicenseKey,
        LicenseService,
        LicenseFile,
        Trial,
        None
    }
}
