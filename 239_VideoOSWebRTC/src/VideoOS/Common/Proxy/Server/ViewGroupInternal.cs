using System.Runtime.Serialization;
using VideoOS.WebRTC.ServerCommandService;

using ProxyServer = VideoOS.Common.Proxy.Server;

namespace VideoOS.Common.Proxy.Server;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="ViewGroupInternal", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]
public class ViewGroupInternal : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private ProxyServer.ViewGroupInternalData ViewGroupDataField;

    private VideoOS.WebRTC.ServerCommandService.ViewGroupInfo ViewGroupInfoField;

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
    public ProxyServer.ViewGroupInternalData ViewGroupData
    {
        get
        {
            return this.ViewGroupDataField;
        }
        set
        {
            this.ViewGroupDataField = value;
        }
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public VideoOS.WebRTC.ServerCommandService.ViewGroupInfo ViewGroupInfo
    {
        get
        {
            return this.ViewGroupInfoField;
        }
        set
        {
            this.ViewGroupInfoField = value;
        }
    }
}
