using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace VideoOS.Platform.SDK.Proxy.RecorderServices.Net
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public enum IOState
    {
        Unknown,
        Activated,
        Deactivated,
    }
}
