namespace VideoOS.Common.Definition.Schema
{
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ptzcomportType
    {

        private string nameField;

        private string valueField;

        private bool multipleprotocolsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool multipleprotocols
        {
            get
            {
                return this.multipleprotocolsField;
            }
            set
            {
                this.multipleprotocolsField = value;
            }
        }
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class eventparserType
    {
        private implementationType implementationField;

        private notificationtype notificationtypeField;

        /// <remarks/>
        public implementationType implementation
        {
            get
            {
                return this.implementationField;
            }
            set
            {
                this.implementationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public notificationtype notificationtype
        {
            get
            {
                return this.notificationtypeField;
            }
            set
            {
                this.notificationtypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class autodetectType
    {
        private string defaultloginnameField;

        private string defaultloginpasswordField;

        private string macaddressidentifierField;

        private implementationType implementationField;

        /// <remarks/>
        public string defaultloginname
        {
            get
            {
                return this.defaultloginnameField;
            }
            set
            {
                this.defaultloginnameField = value;
            }
        }

        /// <remarks/>
        public string defaultloginpassword
        {
            get
            {
                return this.defaultloginpasswordField;
            }
            set
            {
                this.defaultloginpasswordField = value;
            }
        }

        /// <remarks/>
        public string macaddressidentifier
        {
            get
            {
                return this.macaddressidentifierField;
            }
            set
            {
                this.macaddressidentifierField = value;
            }
        }

        /// <remarks/>
        public implementationType implementation
        {
            get
            {
                return this.implementationField;
            }
            set
            {
                this.implementationField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class enumValueType
    {
        private string nameField;
        private string tagField;
        private displaynameType displaynameField;
        private string[] textField;
        private string referenceidField;
        private bool numericvalueFieldSpecified;
        private double numericvalueField;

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
        public displaynameType displayname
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
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double numericvalue
        {
            get
            {
                return this.numericvalueField;
            }
            set
            {
                this.numericvalueField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool numericvalueSpecified
        {
            get
            {
                return this.numericvalueFieldSpecified;
            }
            set
            {
                this.numericvalueFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class typedefType
    {
        private typedefcontentType[] itemsField;

        private typename typenameField;

        private datatype datatypeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("data", typeof(datacontentType))]
        [System.Xml.Serialization.XmlElementAttribute("enumeration", typeof(enumerationType))]
        public typedefcontentType[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public typename typename
        {
            get
            {
                return this.typenameField;
            }
            set
            {
                this.typenameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public datatype datatype
        {
            get
            {
                return this.datatypeField;
            }
            set
            {
                this.datatypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class settingType
    {

        private string nameField;

        private string valueField;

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
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class firmwareTypeDeny
    {
        private string versionField;
        private string fromversionField;
        private string toversionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fromversion
        {
            get
            {
                return this.fromversionField;
            }
            set
            {
                this.fromversionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string toversion
        {
            get
            {
                return this.toversionField;
            }
            set
            {
                this.toversionField = value;
            }
        }
    }


}
