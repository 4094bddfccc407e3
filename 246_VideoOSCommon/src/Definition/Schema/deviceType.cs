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
  public class deviceType {
    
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
}
