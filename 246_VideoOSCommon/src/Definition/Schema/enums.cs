using System.Xml.Serialization;

namespace VideoOS.Common.Definition.Schema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum notificationtype
    {

        /// <remarks/>
        TCP,

        /// <remarks/>
        SMTP,

        /// <remarks/>
        FTP,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum access
    {

        /// <remarks/>
        read,

        /// <remarks/>
        write,

        /// <remarks/>
        readwrite,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum datatype
    {
        /// <remarks/>
        @bool,

        /// <remarks/>
        @int,

        /// <remarks/>
        @double,

        /// <remarks/>
        @string,
        
        ptzcontrol,

        ptzpresets
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum typereferenceid
    {

        /// <remarks/>
        NETWORKCAMERA,

        /// <remarks/>
        NETWORKOUTPUT,

        /// <remarks/>
        NETWORKINPUT,

        /// <remarks/>
        NETWORKMICROPHONE,

        /// <remarks/>
        NETWORKSPEAKER,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum typename
    {

        /// <remarks/>
        enumeration,

        /// <remarks/>
        data,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum currentSchemaId{
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("http://www.VideoOS.example/Driver/Definition/Schema/Version1")]
        httpwwwVideoOSnetDriverDefinitionSchemaVersion1
    }
}
