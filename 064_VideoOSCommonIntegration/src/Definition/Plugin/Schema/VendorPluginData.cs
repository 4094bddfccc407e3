namespace VideoOS.Common.Integration.Definition.Plugin.Schema {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(capabilityType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ItemInformationType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://surveillance.example/XmlSchema")]
    public partial class InformationType {
        
        private string nameField;
        
        private string referenceidField;
        
        private string tagField;
        
        private displayname[] displaynameField;
        
        private InformationTypeUsedbyproductids usedbyproductidsField;
        
        private InformationTypeNotusedbyproductids notusedbyproductidsField;
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string referenceid {
            get {
                return this.referenceidField;
            }
            set {
                this.referenceidField = value;
            }
        }
        
        public string tag {
            get {
                return this.tagField;
            }
            set {
                this.tagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("displayname")]
        public displayname[] displayname {
            get {
                return this.displaynameField;
            }
            set {
                this.displaynameField = value;
            }
        }
        
        public InformationTypeUsedbyproductids usedbyproductids {
            get {
                return this.usedbyproductidsField;
            }
            set {
                this.usedbyproductidsField = value;
            }
        }
        
        public InformationTypeNotusedbyproductids notusedbyproductids {
            get {
                return this.notusedbyproductidsField;
            }
            set {
                this.notusedbyproductidsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://surveillance.example/XmlSchema")]
    public partial class implementationType {
        
        private string assemblyfilenameField;
        
        private string assemblyclassnameField;
        
        private string tagField;
        
        private object customField;
        
        public string assemblyfilename {
            get {
                return this.assemblyfilenameField;
            }
            set {
                this.assemblyfilenameField = value;
            }
        }
        
        public string assemblyclassname {
            get {
                return this.assemblyclassnameField;
            }
            set {
                this.assemblyclassnameField = value;
            }
        }
        
        public string tag {
            get {
                return this.tagField;
            }
            set {
                this.tagField = value;
            }
        }
        
        public object custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://surveillance.example/XmlSchema")]
    public partial class dynamiccapabilitiesTypeCapabilityControl {
        
        private bool relativesupportField;
        
        private bool speedsupportField;
        
        private bool automaticsupportField;
        
        private bool continuessupportField;
        
        private bool absolutesupportField;
        
        private dynamiccapabilitiesTypeCapabilityControlSpeedsettings speedsettingsField;
        
        private bool stopsupportField;
        
        private bool homesupportField;
        
        private bool diagonalsupportField;
        
        public bool relativesupport {
            get {
                return this.relativesupportField;
            }
            set {
                this.relativesupportField = value;
            }
        }
        
        public bool speedsupport {
            get {
                return this.speedsupportField;
            }
            set {
                this.speedsupportField = value;
            }
        }
        
        public bool automaticsupport {
            get {
                return this.automaticsupportField;
            }
            set {
                this.automaticsupportField = value;
            }
        }
        
        public bool continuessupport {
            get {
                return this.continuessupportField;
            }
            set {
                this.continuessupportField = value;
            }
        }
        
        public bool absolutesupport {
            get {
                return this.absolutesupportField;
            }
            set {
                this.absolutesupportField = value;
            }
        }
        
        public dynamiccapabilitiesTypeCapabilityControlSpeedsettings speedsettings {
            get {
                return this.speedsettingsField;
            }
            set {
                this.speedsettingsField = value;
            }
        }
        
        public bool stopsupport {
            get {
                return this.stopsupportField;
            }
            set {
                this.stopsupportField = value;
            }
        }
        
        public bool homesupport {
            get {
                return this.homesupportField;
            }
            set {
                this.homesupportField = value;
            }
        }
        
        public bool diagonalsupport {
            get {
                return this.diagonalsupportField;
            }
            set {
                this.diagonalsupportField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://surveillance.example/XmlSchema")]
    public partial class dynamiccapabilitiesTypePresetsRelative {
        
        private bool isnumberedField;
        
        private int minnumberField;
        
        private bool minnumberFieldSpecified;
        
        private int maxnumberField;
        
        private bool maxnumberFieldSpecified;
        
        private bool loadfromdeviceField;
        
        private bool devicelistonlyField;
        
        public bool isnumbered {
            get {
                return this.isnumberedField;
            }
            set {
                this.isnumberedField = value;
            }
        }
        
        public int minnumber {
            get {
                return this.minnumberField;
            }
            set {
                this.minnumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool minnumberSpecified {
            get {
                return this.minnumberFieldSpecified;
            }
            set {
                this.minnumberFieldSpecified = value;
            }
        }
        
        public int maxnumber {
            get {
                return this.maxnumberField;
            }
            set {
                this.maxnumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxnumberSpecified {
            get {
                return this.maxnumberFieldSpecified;
            }
            set {
                this.maxnumberFieldSpecified = value;
            }
        }
        
        public bool loadfromdevice {
            get {
                return this.loadfromdeviceField;
            }
            set {
                this.loadfromdeviceField = value;
            }
        }
        
        public bool devicelistonly {
            get {
                return this.devicelistonlyField;
            }
            set {
                this.devicelistonlyField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://surveillance.example/XmlSchema")]
    public partial class dataType {
        
        private dataTypeDatatype datatypeField;
        
        private object minvalueField;
        
        private object maxvalueField;
        
        private dataTypeMinvaluedisplayname[] minvaluedisplaynameField;
        
        private dataTypeMaxvaluedisplayname[] maxvaluedisplaynameField;
        
        private dataTypeUnit unitField;
        
        private bool unitFieldSpecified;
        
        private object resolutionField;
        
        private dataTypeUnitdisplayname[] unitdisplaynameField;
        
        private object defaultvalueField;
        
        public dataTypeDatatype datatype {
            get {
                return this.datatypeField;
            }
            set {
                this.datatypeField = value;
            }
        }
        
        public object minvalue {
            get {
                return this.minvalueField;
            }
            set {
                this.minvalueField = value;
            }
        }
        
        public object maxvalue {
            get {
                return this.maxvalueField;
            }
            set {
                this.maxvalueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("minvaluedisplayname")]
        public dataTypeMinvaluedisplayname[] minvaluedisplayname {
            get {
                return this.minvaluedisplaynameField;
            }
            set {
                this.minvaluedisplaynameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("maxvaluedisplayname")]
        public dataTypeMaxvaluedisplayname[] maxvaluedisplayname {
            get {
                return this.maxvaluedisplaynameField;
            }
            set {
                this.maxvaluedisplaynameField = value;
            }
        }
        
        public dataTypeUnit unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool unitSpecified {
            get {
                return this.unitFieldSpecified;
            }
            set {
                this.unitFieldSpecified = value;
            }
        }
        
        public object resolution {
            get {
                return this.resolutionField;
            }
            set {
                this.resolutionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("unitdisplayname")]
        public dataTypeUnitdisplayname[] unitdisplayname {
            get {
                return this.unitdisplaynameField;
            }
            set {
                this.unitdisplaynameField = value;
            }
        }
        
        public object defaultvalue {
            get {
                return this.defaultvalueField;
            }
            set {
                this.defaultvalueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://surveillance.example/XmlSchema")]
    public partial class ItemInformationType : InformationType {
        
        private double versionField;
        
        private bool versionFieldSpecified;
        
        private string fullversionField;
        
        private string serialnumberField;
        
        public double version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified {
            get {
                return this.versionFieldSpecified;
            }
            set {
                this.versionFieldSpecified = value;
            }
        }
        
        public string fullversion {
            get {
                return this.fullversionField;
            }
            set {
                this.fullversionField = value;
            }
        }
        
        public string serialnumber {
            get {
                return this.serialnumberField;
            }
            set {
                this.serialnumberField = value;
            }
        }
    }
}
