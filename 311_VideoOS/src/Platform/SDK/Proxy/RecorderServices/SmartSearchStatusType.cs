using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace VideoOS.Platform.SDK.Proxy.RecorderServices
{
    /// <summary>
    /// Smart search status type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [SuppressMessage("Microsoft.Maintainabililty", "CA1724")]
    public enum SmartSearchStatusType {
        
        UnspecifiedError,
        
        SearchInProgress,
        
        SearchResultReady,
        
        SearchEndTimeReached,
        
        SearchCancelled,
    }
}
