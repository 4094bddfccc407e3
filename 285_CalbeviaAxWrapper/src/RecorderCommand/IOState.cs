namespace Calbevia.AxWrapper.RecorderCommand
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public enum IOState
    {

        Unknown = 0,

        Activated = 1,

        Deactivated = 2,
    }
}
