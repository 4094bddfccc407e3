using System.Runtime.Serialization;

namespace VideoOS.WebRTC.ServerCommandService;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[DataContractAttribute(Name="SystemLicenseInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
public class SystemLicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private bool ExpiresField;
    
    private System.DateTime ExpiryDateField;
    
    private string[] FeaturesField;
    
    private bool HasLicenseField;
    
    private bool IsTrialLicenseField;
    
    private string ProductSkuField;
    
    private string SLCField;
    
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
    public bool Expires
    {
        get
        {
            return this.ExpiresField;
        }
        set
        {
            this.ExpiresField = value;
        }
    }
    
    [DataMemberAttribute()]
    public System.DateTime ExpiryDate
    {
        get
        {
            return this.ExpiryDateField;
        }
        set
        {
            this.ExpiryDateField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string[] Features
    {
        get
        {
            return this.FeaturesField;
        }
        set
        {
            this.FeaturesField = value;
        }
    }
    
    [DataMemberAttribute()]
    public bool HasLicense
    {
        get
        {
            return this.HasLicenseField;
        }
        set
        {
            this.HasLicenseField = value;
        }
    }
    
    [DataMemberAttribute()]
    public bool IsTrialLicense
    {
        get
        {
            return this.IsTrialLicenseField;
        }
        set
        {
            this.IsTrialLicenseField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string ProductSku
    {
        get
        {
            return this.ProductSkuField;
        }
        set
        {
            this.ProductSkuField = value;
        }
    }

    [DataMemberAttribute()]
    public string SLC
    {
        get
        {
            return this.SLCField;
        }
        set
        {
            this.SLCField = value;
        }
    }
}
