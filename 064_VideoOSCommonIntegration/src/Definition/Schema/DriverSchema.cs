// Classes of the driver definition schema (xsd) that the definition classes read: driver, devices,
// streams, events, capabilities, PTZ settings, type definitions and their enumerations.
namespace VideoOS.Common.Integration.Definition.Schema {
    using System.Xml.Serialization;

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class deviceType {
    
    private implementationType implementationField;
    
    private capabilitiesType capabilitiesField;
    
    private deviceptzsettingsType ptzsettingsField;
    
    private outputsettingsType outputsettingsField;
    
    private streamType[] streamsField;
    
    private eventType[] eventsField;
    
    private string idField;
    
    private typereferenceid typereferenceidField;
    
    private string repeatcountField;

    /// <summary>
    /// Find a streamType object using a referenceId as key.
    /// </summary>
    /// <param name="referenceId">A referenceId</param>
    /// <returns>The stream if found, null if not</returns>
    public streamType FindStreamByReferenceId(string referenceId) {
      if (streams == null)
        return null;

      foreach (streamType stream in streams) {
        if (string.Compare(stream.referenceid, referenceId, true) == 0) {
          return stream;
        }
      }
      return null;      
    }

    /// <summary>
    /// Find an eventType object using a referenceId as key.
    /// </summary>
    /// <param name="referenceId">A referenceId</param>
    /// <returns>The event if found, null if not</returns>
    public eventType FindEventByReferenceId(string referenceId) {
      if (events == null)
        return null;

      foreach (eventType evt in events) {
        if (string.Compare(evt.referenceid, referenceId, true) == 0) {
          return evt;
        }
      }
      return null;
    }

    /// <remarks/>
    public implementationType implementation {
      get {
        return this.implementationField;
      }
      set {
        this.implementationField = value;
      }
    }
    
    /// <remarks/>
    public capabilitiesType capabilities {
      get {
        return this.capabilitiesField;
      }
      set {
        this.capabilitiesField = value;
      }
    }
    
    /// <remarks/>
    public deviceptzsettingsType ptzsettings {
      get {
        return this.ptzsettingsField;
      }
      set {
        this.ptzsettingsField = value;
      }
    }
    
    /// <remarks/>
    public outputsettingsType outputsettings {
      get {
        return this.outputsettingsField;
      }
      set {
        this.outputsettingsField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("stream", IsNullable=false)]
    public streamType[] streams {
      get {
        return this.streamsField;
      }
      set {
        this.streamsField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("event", IsNullable=false)]
    public eventType[] events {
      get {
        return this.eventsField;
      }
      set {
        this.eventsField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute()]
    public string ID {
      get {
        return this.idField;
      }
      set {
        this.idField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute()]
    public typereferenceid typereferenceid {
      get {
        return this.typereferenceidField;
      }
      set {
        this.typereferenceidField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute(DataType="integer")]
    public string repeatcount {
      get {
        return this.repeatcountField;
      }
      set {
        this.repeatcountField = value;
      }
    }
  }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class streamType {
        
        private string nameField;
        
        private displaynameType displaynameField;
        
        private capabilitiesType capabilitiesField;
        
        private string idField;
        
        private string selectField;
        
        private string referenceidField;
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public displaynameType displayname {
            get {
                return this.displaynameField;
            }
            set {
                this.displaynameField = value;
            }
        }
        
        /// <remarks/>
        public capabilitiesType capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string select {
            get {
                return this.selectField;
            }
            set {
                this.selectField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string referenceid {
            get {
                return this.referenceidField;
            }
            set {
                this.referenceidField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class hardwareptzsettingsType : ptzsettingsType {
        
        private ptzcomportType[] comportsField;
        
        private capabilitiesType capabilitiesField;
        
        private bool enabledField;
        
        private bool transparentsupportField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("comport", IsNullable=false)]
        public ptzcomportType[] comports {
            get {
                return this.comportsField;
            }
            set {
                this.comportsField = value;
            }
        }
        
        /// <remarks/>
        public capabilitiesType capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool transparentsupport {
            get {
                return this.transparentsupportField;
            }
            set {
                this.transparentsupportField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class deviceptzsettingsType : ptzsettingsType {
        
        private capabilitiesType capabilitiesField;
        
        /// <remarks/>
        public capabilitiesType capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class typedefType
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
  [System.Xml.Serialization.XmlIncludeAttribute(typeof(datacontentType))]
  [System.Xml.Serialization.XmlIncludeAttribute(typeof(enumerationType))]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class typedefcontentType {
    
    private string selectField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute()]
    public string select {
      get {
        return this.selectField;
      }
      set {
        this.selectField = value;
      }
    }
  }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class eventType {
        
        private string nameField;
        
        private displaynameType displaynameField;
        
        private capabilitiesType capabilitiesField;
        
        private string referenceidField;
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public displaynameType displayname {
            get {
                return this.displaynameField;
            }
            set {
                this.displaynameField = value;
            }
        }
        
        /// <remarks/>
        public capabilitiesType capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string referenceid {
            get {
                return this.referenceidField;
            }
            set {
                this.referenceidField = value;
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
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class enumerationType : typedefcontentType {
    
    private string defaultvalueField;
    
    private enumValueType[] valueField;

    /// <summary>
    /// Checks if there is a one-to-one match of all enum values between the two enumerationType objects.
    /// The name of the enum values is not checked.
    /// </summary>
    /// <param name="t1">First</param>
    /// <param name="t2">Second</param>
    /// <returns>True if match</returns>
    public static bool HasIdenticalRanges(enumerationType t1, enumerationType t2) {
      if (t1.value.Length != t2.value.Length)
        return false;

      foreach (enumValueType v1 in t1.value) {
        bool matchFound = false;
        foreach (enumValueType v2 in t2.value) {
          if (string.Compare(v1.referenceid, v2.referenceid, true) == 0) {
            matchFound = true;
            break;
          }
        }
        if (matchFound == false)
          return false;
      }
      return true;
    }

    /// <remarks/>
    public string defaultvalue {
      get {
        return this.defaultvalueField;
      }
      set {
        this.defaultvalueField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("value")]
    public enumValueType[] value {
      get {
        return this.valueField;
      }
      set {
        this.valueField = value;
      }
    }
  }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class enumValueType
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class driverType {
        
        private string versionField;
        
        private string nameField;
        
        private firmwareType firmwareField;
        
        private string idField;
        
        private string versionidField;
        
        /// <remarks/>
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public firmwareType firmware {
            get {
                return this.firmwareField;
            }
            set {
                this.firmwareField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string versionid {
            get {
                return this.versionidField;
            }
            set {
                this.versionidField = value;
            }
        }
    }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class capabilitiesType {
    
    private capabilityType[] capabilityField;
    
    private string hwidField;

    /// <summary>
    /// Find the capability with the specified category and type
    /// </summary>
    /// <param name="type">The type to find</param>
    /// <returns>The capability with the specified type or null</returns>
    public capabilityType FindCapabilityByType(typeType type) {
      if (type == null)
        return null;
      
      return FindCapabilityByTypeName(type.name);
    }

    /// <summary>
    /// Find the capability with the specified category and type
    /// </summary>
    /// <param name="type">The type name to find</param>
    /// <returns>The capability with the specified type or null</returns>
    public capabilityType FindCapabilityByTypeName(string typeName) {
      foreach (capabilityType c in capability) {
	if (c.type == typeName)
	  return c;
      }
      return null;
    }

    public capabilityType FindCapabilityByName(string name) {
      foreach (capabilityType c in capability) {
        if (c.name == name)
          return c;
      }
      return null;
    }

    public capabilityType FindCapabilityByTypeNames(string[] typeNames) {
      foreach (string typeName in typeNames) {
        foreach (capabilityType c in capability) {
          if (c.type == typeName)
            return c;
        }
      }
      return null;
    }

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
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute()]
    public string hwid {
      get {
        return this.hwidField;
      }
      set {
        this.hwidField = value;
      }
    }
  }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class capabilityType {
        
        private string nameField;
        
        private string getField;
        
        private string setField;
        
        private dependantType[] dependantsField;
        
        private string typeField;
        
        private bool resetfeedField;
        
        private bool resetfeedFieldSpecified;
        
        private string resetwaitmsField;
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string get {
            get {
                return this.getField;
            }
            set {
                this.getField = value;
            }
        }
        
        /// <remarks/>
        public string set {
            get {
                return this.setField;
            }
            set {
                this.setField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("dependant", IsNullable=false)]
        public dependantType[] dependants {
            get {
                return this.dependantsField;
            }
            set {
                this.dependantsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool resetfeed {
            get {
                return this.resetfeedField;
            }
            set {
                this.resetfeedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool resetfeedSpecified {
            get {
                return this.resetfeedFieldSpecified;
            }
            set {
                this.resetfeedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string resetwaitms {
            get {
                return this.resetwaitmsField;
            }
            set {
                this.resetwaitmsField = value;
            }
        }
    }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class datacontentType : typedefcontentType {
    
    private string minvalueField;
    
    private string maxvalueField;
    
    private string resolutionField;
    
    private string defaultvalueField;
    
    private string conversionfactorField;
    
    private string conversionoffsetField;

    /// <summary>
    /// Check if the count and all fields are identical between the two specified datacontentType objects.
    /// </summary>
    /// <param name="t1">First object</param>
    /// <param name="t2">Second object</param>
    /// <returns>True if identical.</returns>
    public static bool HasIdenticalRanges(datacontentType t1, datacontentType t2) {
      return (t1.minvalue == t2.minvalue && t1.maxvalue == t2.maxvalue);
    }

    /// <remarks/>
    public string minvalue {
      get {
        return this.minvalueField;
      }
      set {
        this.minvalueField = value;
      }
    }
    
    /// <remarks/>
    public string maxvalue {
      get {
        return this.maxvalueField;
      }
      set {
        this.maxvalueField = value;
      }
    }
    
    /// <remarks/>
    public string resolution {
      get {
        return this.resolutionField;
      }
      set {
        this.resolutionField = value;
      }
    }
    
    /// <remarks/>
    public string defaultvalue {
      get {
        return this.defaultvalueField;
      }
      set {
        this.defaultvalueField = value;
      }
    }
    
    /// <remarks/>
    public string conversionfactor {
      get {
        return this.conversionfactorField;
      }
      set {
        this.conversionfactorField = value;
      }
    }
    
    /// <remarks/>
    public string conversionoffset {
      get {
        return this.conversionoffsetField;
      }
      set {
        this.conversionoffsetField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class displaynameType {
    
    private string referenceidField;
    
    private string valueField;

    /// <summary>
    /// Resolves the correct value for the specified item's displayname.  Uses
    /// the localization file matching either the regional settings in Windows or
    /// the active UI culture during the execution of the application.
    /// </summary>
    /// <returns>Localized displayname or the value of the Value property.</returns>
    public string Resolve() {
      return DefinitionUtility.ResolveDisplayName(this);
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute()]
    public string referenceid {
      get {
        return this.referenceidField;
      }
      set {
        this.referenceidField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value {
      get {
        return this.valueField;
      }
      set {
        this.valueField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("macaddressidentifier", IsNullable = false)]
        public string[] macaddressidentifiers { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum currentSchemaId{
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("http://www.VideoOS.example/Driver/Definition/Schema/Version1")]
        httpwwwVideoOSnetDriverDefinitionSchemaVersion1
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
    public enum notificationtype
    {

        /// <remarks/>
        tcp,

        /// <remarks/>
        smtp,

        /// <remarks/>
        http,

        /// <remarks/>
        alert,

        /// <remarks/>
        poll,
    }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class implementationType {
    
    private string assemblyclassnameField;
    
    private string assemblyfilenameField;
    
    private string tagField;

    /// <summary>
    /// Create a clone / deep copy of this object
    /// </summary>
    /// <returns>A clone of this object</returns>
    public implementationType Clone() {
      implementationType clone = new implementationType();
      clone.assemblyfilename = this.assemblyfilename;
      clone.assemblyclassname = this.assemblyclassname;
      clone.tag = this.tag;
      return clone;
    }

    /// <remarks/>
    public string assemblyclassname {
      get {
        return this.assemblyclassnameField;
      }
      set {
        this.assemblyclassnameField = value;
      }
    }
    
    /// <remarks/>
    public string assemblyfilename {
      get {
        return this.assemblyfilenameField;
      }
      set {
        this.assemblyfilenameField = value;
      }
    }
    
    /// <remarks/>
    public string tag {
      get {
        return this.tagField;
      }
      set {
        this.tagField = value;
      }
    }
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class outputsettingsType {
        
        private bool setstatesupportedField;
        
        private bool triggersupportedField;
        
        /// <remarks/>
        public bool setstatesupported {
            get {
                return this.setstatesupportedField;
            }
            set {
                this.setstatesupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool triggersupported {
            get {
                return this.triggersupportedField;
            }
            set {
                this.triggersupportedField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(deviceptzsettingsType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(hardwareptzsettingsType))]
    public class ptzsettingsType {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class firmwareType {
        
        private object[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("accept", typeof(firmwareTypeAccept))]
        [System.Xml.Serialization.XmlElementAttribute("deny", typeof(firmwareTypeDeny))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class firmwareTypeAccept {
        
        private string versionField;
        
        private string fromversionField;
        
        private string toversionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fromversion {
            get {
                return this.fromversionField;
            }
            set {
                this.fromversionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string toversion {
            get {
                return this.toversionField;
            }
            set {
                this.toversionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class dependantType {
        
        private string hwidField;
        
        private string capabilityField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hwid {
            get {
                return this.hwidField;
            }
            set {
                this.hwidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string capability {
            get {
                return this.capabilityField;
            }
            set {
                this.capabilityField = value;
            }
        }
    }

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

}

namespace VideoOS.Common.Integration.Definition.Schema {
  // Members of the newer schema that the definition classes read.

  public partial class deviceType {

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("supportedstreamtype", IsNullable=false)]
    public supportedstreamtypeType[] supportedstreamtypes { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("metadataitem", IsNullable=false)]
    public metadataitemType[] metadataitems { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("event", IsNullable=false)]
    public supportedeventType[] supportedevents { get; set; }

    /// <summary>The device's index, from the hwid of its capabilities.</summary>
    public int GetDeviceIndex() {
      return new VideoOS.Common.Integration.Definition.DeviceHwid(capabilities.hwid).Index;
    }

    /// <summary>The device's type (a DeviceTypeEnum value), from the hwid of its capabilities.</summary>
    public int GetDeviceType() {
      return (int)new VideoOS.Common.Integration.Definition.DeviceHwid(capabilities.hwid).Type;
    }
  }

  public partial class driverType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string number { get; set; }

    /// <remarks/>
    public proxyprocessType proxyprocess { get; set; }

    /// <remarks/>
    public deviceconnectionType deviceconnection { get; set; }
  }

  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class proxyprocessType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool supportsdistribution { get; set; }
  }

  public partial class eventType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string countereventreferenceid { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("metadataentry", IsNullable=false)]
    public metadataentryType[] metadata { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string dynamic { get; set; }

    /// <summary>The event's reference id as a Guid.</summary>
    public System.Guid GetReferenceGuid()
    {
      return new System.Guid(referenceid);
    }
  }

  public partial class streamType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string streamtype { get; set; }
  }

  public partial class enumValueType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string select { get; set; }
  }

  public partial class typedefType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string select { get; set; }
  }

  public partial class capabilityType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool initset { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool initsetSpecified { get; set; }
  }

  public partial class eventsType {

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string maxcount { get; set; }
  }

  public partial class metadataitemType {

    /// <remarks/>
    public displaynameType displayname { get; set; }
  }
}
