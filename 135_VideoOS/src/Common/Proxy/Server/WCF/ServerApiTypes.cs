using System;
using System.Runtime.Serialization;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <summary>
    /// The system's product information.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "ProductInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ProductInfo : System.Runtime.Serialization.IExtensibleDataObject, IProductInfo
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string BuildConfigurationField;

        private System.DateTime BuildDateField;

        private string BuildNumberField;

        private string MajorVersionField;

        private string MinorVersionField;

        private int ProductCodeField;

        private Guid ProductLineField;

        private string ProductNameField;

        private string SLCField;

        private string ServiceVersionField;

        private Guid SubProductField;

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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BuildConfiguration {
            get {
                return this.BuildConfigurationField;
            }
            set {
                this.BuildConfigurationField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime BuildDate {
            get {
                return this.BuildDateField;
            }
            set {
                this.BuildDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BuildNumber {
            get {
                return this.BuildNumberField;
            }
            set {
                this.BuildNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MajorVersion {
            get {
                return this.MajorVersionField;
            }
            set {
                this.MajorVersionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MinorVersion {
            get {
                return this.MinorVersionField;
            }
            set {
                this.MinorVersionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductCode {
            get {
                return this.ProductCodeField;
            }
            set {
                this.ProductCodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid ProductLine {
            get {
                return this.ProductLineField;
            }
            set {
                this.ProductLineField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName {
            get {
                return this.ProductNameField;
            }
            set {
                this.ProductNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SLC {
            get {
                return this.SLCField;
            }
            set {
                this.SLCField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceVersion {
            get {
                return this.ServiceVersionField;
            }
            set {
                this.ServiceVersionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid SubProduct {
            get {
                return this.SubProductField;
            }
            set {
                this.SubProductField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid VendorId {
            get {
                return this.VendorIdField;
            }
            set {
                this.VendorIdField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemLicenseInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SystemLicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject, ISystemLicenseInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool ExpiresField;
        
        private System.DateTime ExpiryDateField;
        
        private string[] FeaturesField;
        
        private bool HasLicenseField;
        
        private bool IsTrialLicenseField;
        
        private string ProductSkuField;
        
        private string SLCField;
        
        private string SLCEnvironmentField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Expires {
            get {
                return this.ExpiresField;
            }
            set {
                this.ExpiresField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ExpiryDate {
            get {
                return this.ExpiryDateField;
            }
            set {
                this.ExpiryDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] Features {
            get {
                return this.FeaturesField;
            }
            set {
                this.FeaturesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasLicense {
            get {
                return this.HasLicenseField;
            }
            set {
                this.HasLicenseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsTrialLicense {
            get {
                return this.IsTrialLicenseField;
            }
            set {
                this.IsTrialLicenseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductSku {
            get {
                return this.ProductSkuField;
            }
            set {
                this.ProductSkuField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SLC {
            get {
                return this.SLCField;
            }
            set {
                this.SLCField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SLCEnvironment {
            get {
                return this.SLCEnvironmentField;
            }
            set {
                this.SLCEnvironmentField = value;
            }
        }
        
        private bool HasCarePlusField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasCarePlus {
            get {
                return this.HasCarePlusField;
            }
            set {
                this.HasCarePlusField = value;
            }
        }
    }
    
    /// <summary>
    /// Information about a SmartClient version. Something the video management software's clients may require to understand if upgrades are required.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SmartClientVersion", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SmartClientVersion : object, System.Runtime.Serialization.IExtensibleDataObject, ISmartClientVersion {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int BetaField;
        
        private string DisplayNameField;
        
        private bool ForceUpgradeField;
        
        private int MajorField;
        
        private int MinorField;
        
        private string RevisionField;

        private UpgradeInfo UpgradeInfoField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Beta {
            get {
                return this.BetaField;
            }
            set {
                this.BetaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ForceUpgrade {
            get {
                return this.ForceUpgradeField;
            }
            set {
                this.ForceUpgradeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Major {
            get {
                return this.MajorField;
            }
            set {
                this.MajorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Minor {
            get {
                return this.MinorField;
            }
            set {
                this.MinorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Revision {
            get {
                return this.RevisionField;
            }
            set {
                this.RevisionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public UpgradeInfo UpgradeInfo {
            get {
                return this.UpgradeInfoField;
            }
            set {
                this.UpgradeInfoField = value;
            }
        }

        IUpgradeInfo ISmartClientVersion.UpgradeInfo
        {
            get
            {
                return this.UpgradeInfo;
            }
            
            set
            {
                this.UpgradeInfo = (UpgradeInfo)value;
            }
        }
    }
    
    /// <summary>
    /// Information about where a higher version of the SmartClient can be retrieved.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpgradeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class UpgradeInfo : object, System.Runtime.Serialization.IExtensibleDataObject, IUpgradeInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string HostnameField;
        
        private string MessageField;
        
        private string PathField;
        
        private int PortField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Hostname {
            get {
                return this.HostnameField;
            }
            set {
                this.HostnameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                this.MessageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Port {
            get {
                return this.PortField;
            }
            set {
                this.PortField = value;
            }
        }
    }
    
    /// <summary>
    /// Information about a login toke for granting access to the video management software's service.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoginInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class LoginInfo : object, System.Runtime.Serialization.IExtensibleDataObject, ILoginInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime RegistrationTimeField;
        
        private TimeDuration TimeToLiveField;
        
        private bool TimeToLiveLimitedField;
        
        private string TokenField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RegistrationTime {
            get {
                return this.RegistrationTimeField;
            }
            set {
                this.RegistrationTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TimeDuration TimeToLive {
            get {
                return this.TimeToLiveField;
            }
            set {
                this.TimeToLiveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TimeToLiveLimited {
            get {
                return this.TimeToLiveLimitedField;
            }
            set {
                this.TimeToLiveLimitedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Token {
            get {
                return this.TokenField;
            }
            set {
                this.TokenField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ITimeDuration ILoginInfo.TimeToLive
        {
            get { return this.TimeToLive; }
            set { this.TimeToLive = (TimeDuration)(object)value; }
        }
    }
}
