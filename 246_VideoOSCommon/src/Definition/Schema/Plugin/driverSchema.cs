namespace VideoOS.Common.Definition.Schema.Plugin
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum dataTypeDatatype
    {

        /// <remarks/>
        boolean,

        /// <remarks/>
        @int,

        /// <remarks/>
        dateTime,

        /// <remarks/>
        @float,

        /// <remarks/>
        @double,

        /// <remarks/>
        @string,

        /// <remarks/>
        base64binary,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum capabilityTypeType
    {

        /// <remarks/>
        enumeration,

        /// <remarks/>
        data,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://VideoOS.example/Surveillance/XMLSchema", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum access
    {

        /// <remarks/>
        readwrite,

        /// <remarks/>
        @readonly,

        /// <remarks/>
        writeonly,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum dataTypeUnit
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("")]
        Item,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum dynamiccapabilitiesTypePresetsPresettype
    {

        /// <remarks/>
        absolute,

        /// <remarks/>
        relative,

        /// <remarks/>
        deviceonly,
    }
}
