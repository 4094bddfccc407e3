using System.Runtime.Serialization;

using VideoOS.WebRTC.ServerCommandService;

using ProxyServer = VideoOS.Common.Proxy.Server;

namespace VideoOS.Common.Proxy.Server;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="CustomSettingInternal", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]
public class CustomSettingInternal : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private ProxyServer.CustomSettingInternalData CustomSettingDataField;

    private VideoOS.WebRTC.ServerCommandService.CustomSettingInfo CustomSettingInfoField;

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
    public ProxyServer.CustomSettingInternalData CustomSettingData
    {
        get
        {
            return this.CustomSettingDataField;
        }
        set
        {
            this.CustomSettingDataField = value;
        }
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public VideoOS.WebRTC.ServerCommandService.CustomSettingInfo CustomSettingInfo
    {
        get
        {
            return this.CustomSettingInfoField;
        }
        set
        {
            this.CustomSettingInfoField = value;
        }
    }
}
