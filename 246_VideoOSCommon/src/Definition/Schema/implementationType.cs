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
}
