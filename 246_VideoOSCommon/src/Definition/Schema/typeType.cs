namespace VideoOS.Common.Definition.Schema {
  using System.Diagnostics;
  using System.Xml.Serialization;
  using System;
  using System.Xml.Schema;
  using System.ComponentModel;

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class typeType {
    
    private typedefType typedefField;
    
    private displaynameType displaynameField;
    
    private string nameField;
    
    private VideoOS.Common.Definition.Schema.access accessField;
    
    private bool visibleField;
    
    private bool visibleFieldSpecified;
    
    private string referenceidField;

    /// <summary>
    /// Returns the .net runtime type corresponding to this datatype
    /// </summary>
    /// <returns>typeof(int|double|bool|string)</returns>
    public System.Type ResolveType() {
      switch (typedef.datatype) {
        case VideoOS.Common.Definition.Schema.datatype.@bool:
	  return typeof(bool);

        case VideoOS.Common.Definition.Schema.datatype.@int:
	  return typeof(int);

        case VideoOS.Common.Definition.Schema.datatype.@double:
	  return typeof(double);

        case VideoOS.Common.Definition.Schema.datatype.@string:
	  return typeof(string);

        case VideoOS.Common.Definition.Schema.datatype.ptzpresets:
        default:
	  throw new System.Exception();
      }
    }

    /// <remarks/>
    public typedefType typedef {
      get {
        return this.typedefField;
      }
      set {
        this.typedefField = value;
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
    [System.Xml.Serialization.XmlAttribute()]
    public string name {
      get {
        return this.nameField;
      }
      set {
        this.nameField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute()]
    public VideoOS.Common.Definition.Schema.access access {
      get {
        return this.accessField;
      }
      set {
        this.accessField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttribute()]
    public bool visible {
      get {
        return this.visibleField;
      }
      set {
        this.visibleField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool visibleSpecified {
      get {
        return this.visibleFieldSpecified;
      }
      set {
        this.visibleFieldSpecified = value;
      }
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
}
