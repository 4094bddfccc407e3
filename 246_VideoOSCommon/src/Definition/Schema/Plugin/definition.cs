#pragma warning disable 1591
namespace VideoOS.Common.Definition.Schema.Plugin
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class definition
    {

        private definitionPlugin[] pluginField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("plugin")]
        public definitionPlugin[] plugin
        {
            get
            {
                return this.pluginField;
            }
            set
            {
                this.pluginField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ItemInformationType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(capabilityType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class InformationType
    {

        private string nameField;

        private string referenceidField;

        private string tagField;

        private displayname[] displaynameField;

        private InformationTypeUsedbyproductids usedbyproductidsField;

        private InformationTypeNotusedbyproductids notusedbyproductidsField;

        /// <remarks/>
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "ID")]
        public string referenceid
        {
            get
            {
                return this.referenceidField;
            }
            set
            {
                this.referenceidField = value;
            }
        }

        /// <remarks/>
        public string tag
        {
            get
            {
                return this.tagField;
            }
            set
            {
                this.tagField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("displayname")]
        public displayname[] displayname
        {
            get
            {
                return this.displaynameField;
            }
            set
            {
                this.displaynameField = value;
            }
        }

        /// <remarks/>
        public InformationTypeUsedbyproductids usedbyproductids
        {
            get
            {
                return this.usedbyproductidsField;
            }
            set
            {
                this.usedbyproductidsField = value;
            }
        }

        /// <remarks/>
        public InformationTypeNotusedbyproductids notusedbyproductids
        {
            get
            {
                return this.notusedbyproductidsField;
            }
            set
            {
                this.notusedbyproductidsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class definitionPlugin : InformationType
    {

        private definitionPluginCapabilities capabilitiesField;

        private definitionPluginEvents eventsField;

        /// <remarks/>
        public definitionPluginCapabilities capabilities
        {
            get
            {
                return this.capabilitiesField;
            }
            set
            {
                this.capabilitiesField = value;
            }
        }

        /// <remarks/>
        public definitionPluginEvents events
        {
            get
            {
                return this.eventsField;
            }
            set
            {
                this.eventsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class capabilitiesType
    {

        private capabilityType[] capabilityField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("capability")]
        public capabilityType[] capability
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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class definitionPluginCapabilities : capabilitiesType
    {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class capabilityType : InformationType
    {

        private InformationType categoryField;

        private capabilityTypeType typeField;

        private access accessField;

        private object itemField;

        private bool reconnectrequiredField;

        private bool reconnectrequiredFieldSpecified;

        private bool complextypeField;

        private bool complextypeFieldSpecified;

        private bool hiddenField;

        private bool hiddenFieldSpecified;

        /// <remarks/>
        public InformationType category
        {
            get
            {
                return this.categoryField;
            }
            set
            {
                this.categoryField = value;
            }
        }

        /// <remarks/>
        public capabilityTypeType type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public access access
        {
            get
            {
                return this.accessField;
            }
            set
            {
                this.accessField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("data", typeof(dataType))]
        [System.Xml.Serialization.XmlElementAttribute("enumeration", typeof(enumerationType))]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        /// <remarks/>
        public bool reconnectrequired
        {
            get
            {
                return this.reconnectrequiredField;
            }
            set
            {
                this.reconnectrequiredField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reconnectrequiredSpecified
        {
            get
            {
                return this.reconnectrequiredFieldSpecified;
            }
            set
            {
                this.reconnectrequiredFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool complextype
        {
            get
            {
                return this.complextypeField;
            }
            set
            {
                this.complextypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool complextypeSpecified
        {
            get
            {
                return this.complextypeFieldSpecified;
            }
            set
            {
                this.complextypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool hidden
        {
            get
            {
                return this.hiddenField;
            }
            set
            {
                this.hiddenField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hiddenSpecified
        {
            get
            {
                return this.hiddenFieldSpecified;
            }
            set
            {
                this.hiddenFieldSpecified = value;
            }
        }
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class implementationType
    {

        private string assemblyfilenameField;

        private string assemblyclassnameField;

        private string tagField;

        private object customField;

        /// <remarks/>
        public string assemblyfilename
        {
            get
            {
                return this.assemblyfilenameField;
            }
            set
            {
                this.assemblyfilenameField = value;
            }
        }

        /// <remarks/>
        public string assemblyclassname
        {
            get
            {
                return this.assemblyclassnameField;
            }
            set
            {
                this.assemblyclassnameField = value;
            }
        }

        /// <remarks/>
        public string tag
        {
            get
            {
                return this.tagField;
            }
            set
            {
                this.tagField = value;
            }
        }

        /// <remarks/>
        public object custom
        {
            get
            {
                return this.customField;
            }
            set
            {
                this.customField = value;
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
    public partial class dynamiccapabilitiesTypeCapabilityControl
    {

        private bool relativesupportField;

        private bool speedsupportField;

        private bool automaticsupportField;

        private bool continuessupportField;

        private bool absolutesupportField;

        private dynamiccapabilitiesTypeCapabilityControlSpeedsettings speedsettingsField;

        private bool stopsupportField;

        private bool homesupportField;

        private bool diagonalsupportField;

        /// <remarks/>
        public bool relativesupport
        {
            get
            {
                return this.relativesupportField;
            }
            set
            {
                this.relativesupportField = value;
            }
        }

        /// <remarks/>
        public bool speedsupport
        {
            get
            {
                return this.speedsupportField;
            }
            set
            {
                this.speedsupportField = value;
            }
        }

        /// <remarks/>
        public bool automaticsupport
        {
            get
            {
                return this.automaticsupportField;
            }
            set
            {
                this.automaticsupportField = value;
            }
        }

        /// <remarks/>
        public bool continuessupport
        {
            get
            {
                return this.continuessupportField;
            }
            set
            {
                this.continuessupportField = value;
            }
        }

        /// <remarks/>
        public bool absolutesupport
        {
            get
            {
                return this.absolutesupportField;
            }
            set
            {
                this.absolutesupportField = value;
            }
        }

        /// <remarks/>
        public dynamiccapabilitiesTypeCapabilityControlSpeedsettings speedsettings
        {
            get
            {
                return this.speedsettingsField;
            }
            set
            {
                this.speedsettingsField = value;
            }
        }

        /// <remarks/>
        public bool stopsupport
        {
            get
            {
                return this.stopsupportField;
            }
            set
            {
                this.stopsupportField = value;
            }
        }

        /// <remarks/>
        public bool homesupport
        {
            get
            {
                return this.homesupportField;
            }
            set
            {
                this.homesupportField = value;
            }
        }

        /// <remarks/>
        public bool diagonalsupport
        {
            get
            {
                return this.diagonalsupportField;
            }
            set
            {
                this.diagonalsupportField = value;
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
}
