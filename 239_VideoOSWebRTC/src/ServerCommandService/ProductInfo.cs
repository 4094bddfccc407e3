using System.Runtime.Serialization;

namespace VideoOS.WebRTC.ServerCommandService;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[DataContractAttribute(Name="ProductInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
public class ProductInfo : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private string BuildConfigurationField;
    
    private System.DateTime BuildDateField;
    
    private string BuildNumberField;
    
    private string MajorVersionField;
    
    private string MinorVersionField;
    
    private int ProductCodeField;
    
    private System.Guid ProductLineField;
    
    private string ProductNameField;
    
    private string SLCField;
    
    private string ServiceVersionField;
    
    private System.Guid SubProductField;
    
    private System.Guid VendorIdField;
    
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
    public string BuildConfiguration
    {
        get
        {
            return this.BuildConfigurationField;
        }
        set
        {
            this.BuildConfigurationField = value;
        }
    }
    
    [DataMemberAttribute()]
    public System.DateTime BuildDate
    {
        get
        {
            return this.BuildDateField;
        }
        set
        {
            this.BuildDateField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string BuildNumber
    {
        get
        {
            return this.BuildNumberField;
        }
        set
        {
            this.BuildNumberField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string MajorVersion
    {
        get
        {
            return this.MajorVersionField;
        }
        set
        {
            this.MajorVersionField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string MinorVersion
    {
        get
        {
            return this.MinorVersionField;
        }
        set
        {
            this.MinorVersionField = value;
        }
    }
    
    [DataMemberAttribute()]
    public int ProductCode
    {
        get
        {
            return this.ProductCodeField;
        }
        set
        {
            this.ProductCodeField = value;
        }
    }
    
    [DataMemberAttribute()]
    public System.Guid ProductLine
    {
        get
        {
            return this.ProductLineField;
        }
        set
        {
            this.ProductLineField = value;
        }
    }
    
    [DataMemberAttribute()]
    public string ProductName
    {
        get
        {
            return this.ProductNameField;
        }
        set
        {
            this.ProductNameField = value;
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
    
    [DataMemberAttribute()]
    public string ServiceVersion
    {
        get
        {
            return this.ServiceVersionField;
        }
        set
        {
            this.ServiceVersionField = value;
        }
    }
    
    [DataMemberAttribute()]
    public System.Guid SubProduct
    {
        get
        {
            return this.SubProductField;
        }
        set
        {
            this.SubProductField = value;
        }
    }
    
    [DataMemberAttribute()]
    public System.Guid VendorId
    {
        get
        {
            return this.VendorIdField;
        }
        set
        {
            this.VendorIdField = value;
        }
    }
}
