using System.Runtime.Serialization;

using VideoOS.WebRTC.ServerCommandService;

using ProxyServer = VideoOS.Common.Proxy.Server;

namespace VideoOS.Common.Proxy.Server;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="ViewGroupInternalData", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]
public class ViewGroupInternalData : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private int DataVersionField;
    
    private string ViewGroupDataXmlField;

    private int XmlVersionField;

    public System.Runtime.Serialization.ExtensionDataObject ExtensionData
    {
        get
        {
            return this.extensionDataField;
        }
        set
        {
            this.extensionDataField = value;
        }
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public int DataVersion
    {
        get
        {
            return this.DataVersionField;
        }
        set
        {
            this.DataVersionField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string ViewGroupDataXml
    {
        get
        {
            return this.ViewGroupDataXmlField;
        }
        set
        {
            this.ViewGroupDataXmlField = value;
        }
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public int XmlVersion
    {
        get
        {
            return this.XmlVersionField;
        }
        set
        {
            this.XmlVersionField = value;
        }
    }
}
