using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VideoOS.Common.LogService
{
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioLogService")]
    public enum Status
    {

        /// <remarks/>
        StatusQuo,

        /// <remarks/>
        Success,

        /// <remarks/>
        Failure,
    }
}
