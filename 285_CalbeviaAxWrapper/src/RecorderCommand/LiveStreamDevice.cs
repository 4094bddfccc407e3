using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.RecorderCommand
{
    /// <summary>
    /// A device of a ControlLiveStream request and the name/value settings of its live stream.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [Serializable()]
    [DebuggerStepThroughAttribute()]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class LiveStreamDevice {
        
        [XmlElement(Order = 0)]
        public Guid DeviceID { get; set; }
        
        [XmlElement(Order = 1)]
        public LiveStreamSetting[] LiveStreamSettings { get; set; }
    }
    
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [Serializable()]
    [DebuggerStepThroughAttribute()]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class LiveStreamSetting {
        
        [XmlElement(Order = 0)]
        public string Name { get; set; }
        
        [XmlElement(Order = 1)]
        public string Value { get; set; }
    }
}
