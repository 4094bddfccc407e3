namespace VideoOS.Common.Integration.Definition.Plugin.Schema {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://VideoOS.net/Surveillance/XmlSchema")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://VideoOS.net/Surveillance/XmlSchema", IsNullable=false)]
    public class definition {
        
        private definitionPlugin[] pluginField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("plugin")]
        public definitionPlugin[] plugin {
            get {
                return this.pluginField;
            }
            set {
                this.pluginField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://VideoOS.net/Surveillance/XmlSchema")]
    public class definitionPlugin : InformationType {
        
        private definitionPluginCapabilities capabilitiesField;
        
        private definitionPluginEvents eventsField;

        /// <remarks/>
        public definitionPluginCapabilities capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }

        /// <remarks/>
        public definitionPluginEvents events {
            get {
                return this.eventsField;
            }
            set {
                this.eventsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://VideoOS.net/Surveillance/XmlSchema")]
    public class definitionPluginCapabilities : capabilitiesType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://VideoOS.net/Surveillance/XmlSchema")]
    public class capabilitiesType {
        
        private capabilityType[] capabilityField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("capability")]
        public capabilityType[] capability {
            get {
                return this.capabilityField;
            }
            set {
                this.capabilityField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://VideoOS.net/Surveillance/XmlSchema")]
    public class capabilityType : InformationType {
        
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
        public InformationType category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }

        /// <remarks/>
        public capabilityTypeType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public access access {
            get {
                return this.accessField;
            }
            set {
                this.accessField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("data", typeof(dataType))]
        [System.Xml.Serialization.XmlElementAttribute("enumeration", typeof(enumerationType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        /// <remarks/>
        public bool reconnectrequired {
            get {
                return this.reconnectrequiredField;
            }
            set {
                this.reconnectrequiredField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reconnectrequiredSpecified {
            get {
                return this.reconnectrequiredFieldSpecified;
            }
            set {
                this.reconnectrequiredFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool complextype {
            get {
                return this.complextypeField;
            }
            set {
                this.complextypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool complextypeSpecified {
            get {
                return this.complextypeFieldSpecified;
            }
            set {
                this.complextypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool hidden {
            get {
                return this.hiddenField;
            }
            set {
                this.hiddenField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hiddenSpecified {
            get {
                return this.hiddenFieldSpecified;
            }
            set {
                this.hiddenFieldSpecified = value;
            }
        }
    }
}
