namespace Calbevia.AxWrapper.ServerCommand {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum EventSource {
        
        /// <remarks/>
        Undefined,
        
        /// <remarks/>
        Device,
        
        /// <remarks/>
        External,
        
        /// <remarks/>
        Hardware,
        
        /// <remarks/>
        Recorder,
        
        /// <remarks/>
        Server,
        
        /// <remarks/>
        System,
        
        /// <remarks/>
        Timer,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum MediaDeviceType {
        
        /// <remarks/>
        Camera,
        
        /// <remarks/>
        Microphone,
        
        /// <remarks/>
        Speaker,
    }
}
