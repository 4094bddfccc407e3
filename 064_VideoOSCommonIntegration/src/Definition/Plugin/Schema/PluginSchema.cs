// Classes of the plug-in definition schema (xsd) that the plug-in definition classes read.
namespace VideoOS.Common.Integration.Definition.Plugin.Schema {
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

    /// <summary>
    /// The events element of a plug-in definition.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class definitionPluginEvents
    {
    }

    /// <summary>
    /// A display name of the plug-in schema: the same element as the definition schema's display name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class displayname : VideoOS.Common.Integration.Definition.Schema.displaynameType
    {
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
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class InformationTypeUsedbyproductids
    {

        private string[] productidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("productid")]
        public string[] productid
        {
            get
            {
                return this.productidField;
            }
            set
            {
                this.productidField = value;
            }
        }
    }

    /// <summary>
    /// The product ids that an item is not used by; the counterpart of <see cref="InformationTypeUsedbyproductids"/>.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class InformationTypeNotusedbyproductids
    {

        private string[] productidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("productid")]
        public string[] productid
        {
            get
            {
                return this.productidField;
            }
            set
            {
                this.productidField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class dynamiccapabilitiesTypeCapabilityControlSpeedsettings
    {

        private double minvalueField;

        private double maxvalueField;

        /// <remarks/>
        public double minvalue
        {
            get
            {
                return this.minvalueField;
            }
            set
            {
                this.minvalueField = value;
            }
        }

        /// <remarks/>
        public double maxvalue
        {
            get
            {
                return this.maxvalueField;
            }
            set
            {
                this.maxvalueField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class dynamiccapabilitiesType
    {

        private dynamiccapabilitiesTypeCapability[] capabilityField;

        private dynamiccapabilitiesTypePresets presetsField;

        private dynamiccapabilitiesTypePtz ptzField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("capability")]
        public dynamiccapabilitiesTypeCapability[] capability
        {
            get
            {
                return this.capabilityField;
            }
            set
            {
                this.capabilityField = value;
            }
        }

        /// <remarks/>
        public dynamiccapabilitiesTypePresets presets
        {
            get
            {
                return this.presetsField;
            }
            set
            {
                this.presetsField = value;
            }
        }

        /// <remarks/>
        public dynamiccapabilitiesTypePtz ptz
        {
            get
            {
                return this.ptzField;
            }
            set
            {
                this.ptzField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class dynamiccapabilitiesTypeCapability : capabilityType
    {

        private dynamiccapabilitiesTypeCapabilityControl controlField;

        /// <remarks/>
        public dynamiccapabilitiesTypeCapabilityControl control
        {
            get
            {
                return this.controlField;
            }
            set
            {
                this.controlField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class dynamiccapabilitiesTypePresets
    {

        private dynamiccapabilitiesTypePresetsPresettype presettypeField;

        private dynamiccapabilitiesTypePresetsRelative relativeField;

        /// <remarks/>
        public dynamiccapabilitiesTypePresetsPresettype presettype
        {
            get
            {
                return this.presettypeField;
            }
            set
            {
                this.presettypeField = value;
            }
        }

        /// <remarks/>
        public dynamiccapabilitiesTypePresetsRelative relative
        {
            get
            {
                return this.relativeField;
            }
            set
            {
                this.relativeField = value;
            }
        }
    }

    /// <summary>
    /// The ptz element of the dynamic capabilities.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class dynamiccapabilitiesTypePtz
    {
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

    /// <summary>
    /// A display name of the minimum value of a plug-in data type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class dataTypeMinvaluedisplayname : VideoOS.Common.Integration.Definition.Schema.displaynameType
    {
    }

    /// <summary>
    /// A display name of the maximum value of a plug-in data type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class dataTypeMaxvaluedisplayname : VideoOS.Common.Integration.Definition.Schema.displaynameType
    {
    }

    /// <summary>
    /// A display name of the unit of a plug-in data type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class dataTypeUnitdisplayname : VideoOS.Common.Integration.Definition.Schema.displaynameType
    {
    }

    /// <summary>
    /// An enumeration of a plug-in capability: the same element as the definition schema's enumeration.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class enumerationType : VideoOS.Common.Integration.Definition.Schema.enumerationType
    {
    }
}
