namespace VideoOS.SoftwareManager.Core.Arguments {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:calbevia-systems")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:calbevia-systems", IsNullable=false)]
    public class CommandLineArguments {
        
        private InstallEnvironment installEnvironmentField;
        
        /// <remarks/>
        public InstallEnvironment InstallEnvironment {
            get {
                return this.installEnvironmentField;
            }
            set {
                this.installEnvironmentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:calbevia-systems")]
    public class InstallEnvironment {
        
        private KeyValueParametersOfStringString[] parametersField;
        
        private LicenseType licenseField;

        private bool licenseFieldSpecified;

        /// <remarks/>
        public KeyValueParametersOfStringString[] Parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LicenseType License {
            get {
                return this.licenseField;
            }
            set {
                this.licenseField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LicenseSpecified {
            get {
                return this.licenseFieldSpecified;
            }
            set {
                this.licenseFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:calbevia-systems")]
    public class KeyValueParametersOfStringString {
        
        private string keyField;
        
        private string valueField;
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    }
