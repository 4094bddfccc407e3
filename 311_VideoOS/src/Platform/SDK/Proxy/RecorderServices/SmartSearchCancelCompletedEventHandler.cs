using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.CodeDom.Compiler;

namespace VideoOS.Platform.SDK.Proxy.RecorderServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [SuppressMessage("Microsoft.Maintainabililty", "CA1724")]
    public delegate void SmartSearchCancelCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
