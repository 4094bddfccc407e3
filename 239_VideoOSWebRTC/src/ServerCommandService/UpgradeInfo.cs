using System.Runtime.Serialization;

namespace VideoOS.WebRTC.ServerCommandService;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[DataContractAttribute(Name="UpgradeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
public class UpgradeInfo : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private string HostnameField;
    
    private string MessageField;
    
    private string PathField;
    
    private int PortField;
    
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
    
    [DataMemberAttribute()]
    public string Hostname
    {
        get
        {
            return this.HostnameField;
        }
        set
        {
            this.HostnameField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string Message
    {
        get
        {
            return this.MessageField;
        }
        set
        {
            this.MessageField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string Path
    {
        get
        {
            return this.PathField;
        }
        set
        {
            this.PathField = value;
        }
    }
    
    [DataMemberAttribute()]
    public int Port
    {
        get
        {
            return this.PortField;
        }
        set
        {
            this.PortField = value;
        }
    }
}
