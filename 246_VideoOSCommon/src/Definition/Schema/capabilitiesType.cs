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
  public class capabilitiesType {
    
    private capabilityType[] capabilityField;
    
    private string hwidField;

    /// <summary>
    /// Find the capability with the specified category and type
    /// </summary>
    /// <param name="type">The type to find</param>
    /// <returns>The capability with the specified type or null</returns>
    public VideoOS.Common.Definition.Schema.capabilityType FindCapabilityByType(typeType type) {
      if (type == null)
        return null;
      
      return FindCapabilityByType(type.name);
    }

    /// <summary>
    /// Find the capability with the specified category and type
    /// </summary>
    /// <param name="type">The type name to find</param>
    /// <returns>The capability with the specified type or null</returns>
    public VideoOS.Common.Definition.Schema.capabilityType FindCapabilityByType(string typeName) {
      foreach (capabilityType c in capability) {
	if (c.type == typeName)
	  return c;
      }
      return null;
    }

    public VideoOS.Common.Definition.Schema.capabilityType FindCapabilityByName(string name) {
      foreach (capabilityType c in capability) {
        if (c.name == name)
          return c;
      }
      return null;
    }

    public VideoOS.Common.Definition.Schema.capabilityType FindCapabilityByTypeNames(string[] typeNames) {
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
}
