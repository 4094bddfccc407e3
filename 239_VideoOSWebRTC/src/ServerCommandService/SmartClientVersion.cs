using System.Runtime.Serialization;

namespace VideoOS.WebRTC.ServerCommandService;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[DataContractAttribute(Name="SmartClientVersion", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
public class SmartClientVersion : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private int BetaField;
    
    private string DisplayNameField;
    
    private bool ForceUpgradeField;
    
    private int MajorField;
    
    private int MinorField;
    
    private string RevisionField;
    
    private UpgradeInfo UpgradeInfoField;
    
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
    public int Beta
    {
        get
        {
            return this.BetaField;
        }
        set
        {
            this.BetaField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string DisplayName
    {
        get
        {
            return this.DisplayNameField;
        }
        set
        {
            this.DisplayNameField = value;
        }
    }
    
    [DataMemberAttribute()]
    public bool ForceUpgrade
    {
        get
        {
            return this.ForceUpgradeField;
        }
        set
        {
            this.ForceUpgradeField = value;
        }
    }
    
    [DataMemberAttribute()]
    public int Major
    {
        get
        {
            return this.MajorField;
        }
        set
        {
            this.MajorField = value;
        }
    }
    
    [DataMemberAttribute()]
    public int Minor
    {
        get
        {
            return this.MinorField;
        }
        set
        {
            this.MinorField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string Revision
    {
        get
        {
            return this.RevisionField;
        }
        set
        {
            this.RevisionField = value;
        }
    }
    
    [DataMemberAttribute()]
    public UpgradeInfo UpgradeInfo
    {
        get
        {
            return this.UpgradeInfoField;
        }
        set
        {
            this.UpgradeInfoField = value;
        }
    }
}
