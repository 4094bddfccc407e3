using System.Runtime.Serialization;

namespace VideoOS.WebRTC.ServerCommandService;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[DataContractAttribute(Name="LoginInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
public class LoginInfo : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private System.DateTime RegistrationTimeField;
    
    private TimeDuration TimeToLiveField;
    
    private bool TimeToLiveLimitedField;
    
    private string TokenField;
    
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
    public System.DateTime RegistrationTime
    {
        get
        {
            return this.RegistrationTimeField;
        }
        set
        {
            this.RegistrationTimeField = value;
        }
    }
    
    [DataMemberAttribute()]
    public TimeDuration TimeToLive
    {
        get
        {
            return this.TimeToLiveField;
        }
        set
        {
            this.TimeToLiveField = value;
        }
    }
    
    [DataMemberAttribute()]
    public bool TimeToLiveLimited
    {
        get
        {
            return this.TimeToLiveLimitedField;
        }
        set
        {
            this.TimeToLiveLimitedField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string Token
    {
        get
        {
            return this.TokenField;
        }
        set
        {
            this.TokenField = value;
        }
    }
}
