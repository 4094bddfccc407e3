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
}
