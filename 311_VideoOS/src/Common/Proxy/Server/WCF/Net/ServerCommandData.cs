// The server command service data types that the WCF client (ServerCommandServiceClient) exchanges and this folder did
// not hold: internal copies of the SDK's WCF data contracts (src/Common/Proxy/Server/WCF), and the bookmark, fault, warning and
// change type contracts in their shape.
namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    internal class RestrictedMedia : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IRestrictedMedia {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DescriptionField;
        
        private System.Guid[] DeviceIdsField;
        
        private System.DateTime EndTimeField;
        
        private string HeaderField;
        
        private System.Guid IdField;
        
        private System.DateTime LastModifiedField;
        
        private System.DateTime StartTimeField;
        
        private string UserNameField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] DeviceIds
        {
            get {
                return this.DeviceIdsField;
            }
            set {
                this.DeviceIdsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime
        {
            get {
                return this.EndTimeField;
            }
            set {
                this.EndTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header
        {
            get {
                return this.HeaderField;
            }
            set {
                this.HeaderField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id
        {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime
        {
            get {
                return this.StartTimeField;
            }
            set {
                this.StartTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName
        {
            get {
                return this.UserNameField;
            }
            set {
                this.UserNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    internal class RestrictedMediaLive : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IRestrictedMediaLive {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid DeviceIdField;
        
        private System.DateTime LastModifiedField;
        
        private System.DateTime StartTimeField;
        
        private string UserNameField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId
        {
            get {
                return this.DeviceIdField;
            }
            set {
                this.DeviceIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime
        {
            get {
                return this.StartTimeField;
            }
            set {
                this.StartTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName
        {
            get {
                return this.UserNameField;
            }
            set {
                this.UserNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    internal class RestrictedMediaLiveResult : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private FaultDevice[] FaultDevicesField;
        
        private RestrictedMediaLive[] RestrictedMediaField;
        
        private RestrictedMediaResultStatus StatusField;
        
        private WarningDevice[] WarningDevicesField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices
        {
            get {
                return this.FaultDevicesField;
            }
            set {
                this.FaultDevicesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaLive[] RestrictedMedia
        {
            get {
                return this.RestrictedMediaField;
            }
            set {
                this.RestrictedMediaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus Status
        {
            get {
                return (VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus)(this.StatusField);
            }
            set {
                this.StatusField = (RestrictedMediaResultStatus)(value);
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices
        {
            get {
                return this.WarningDevicesField;
            }
            set {
                this.WarningDevicesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMediaLive[] VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult.RestrictedMedia
        {
            get { return this.RestrictedMedia; }
            set { RestrictedMedia = (RestrictedMediaLive[])value; }
        }

        VideoOS.Platform.SDK.Interface.IFaultDevice[] VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult.FaultDevices
        {
            get { return FaultDevices; }
            set { FaultDevices = (FaultDevice[])value; }
        }

        VideoOS.Platform.SDK.Interface.IWarningDevice[] VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult.WarningDevices
        {
            get { return WarningDevices; }
            set { WarningDevices = (WarningDevice[])value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    internal class RestrictedMediaResult : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IRestrictedMediaResult {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private FaultDevice[] FaultDevicesField;
        
        private RestrictedMedia RestrictedMediaField;
        
        private RestrictedMediaResultStatus StatusField;
        
        private WarningDevice[] WarningDevicesField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices
        {
            get {
                return this.FaultDevicesField;
            }
            set {
                this.FaultDevicesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMedia RestrictedMedia
        {
            get {
                return this.RestrictedMediaField;
            }
            set {
                this.RestrictedMediaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus Status
        {
            get {
                return (VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus)(this.StatusField);
            }
            set {
                this.StatusField = (RestrictedMediaResultStatus)(value);
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices
        {
            get {
                return this.WarningDevicesField;
            }
            set {
                this.WarningDevicesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMedia VideoOS.Platform.SDK.Interface.IRestrictedMediaResult.RestrictedMedia
        {
            get { return RestrictedMedia; }
            set { RestrictedMedia = (RestrictedMedia) value; }
        }

         VideoOS.Platform.SDK.Interface.IFaultDevice[] VideoOS.Platform.SDK.Interface.IRestrictedMediaResult.FaultDevices
         {
             get { return FaultDevices; }
             set { FaultDevices = (FaultDevice[])value; }
         }

         VideoOS.Platform.SDK.Interface.IWarningDevice[] VideoOS.Platform.SDK.Interface.IRestrictedMediaResult.WarningDevices
         {
             get { return WarningDevices; }
             set { WarningDevices = (WarningDevice[])value; }
         }
    }

    internal class Change : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IChange
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private ChangeType ChangeTypeField;

        private string IdField;

        private System.DateTime TimeField;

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
        public ChangeType ChangeType
        {
            get
            {
                return this.ChangeTypeField;
            }
            set
            {
                this.ChangeTypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time
        {
            get
            {
                return this.TimeField;
            }
            set
            {
                this.TimeField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IChangeType VideoOS.Platform.SDK.Interface.IChange.ChangeType
        {
            get
            {
                return this.ChangeType;
            }
            set
            {
                this.ChangeType = (ChangeType)value ;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ProductInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class ProductInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IProductInfo
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string BuildConfigurationField;

        private System.DateTime BuildDateField;

        private string BuildNumberField;

        private string MajorVersionField;

        private string MinorVersionField;

        private System.Guid ProductLineField;

        private string ProductNameField;

        private string ServiceVersionField;

        private System.Guid SubProductField;

        private System.Guid VendorIdField;
        
        private int ProductCodeField;

        private string SLCField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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


        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

    [System.Runtime.Serialization.DataContractAttribute(Name="Bookmark", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class Bookmark : VideoOS.Platform.SDK.Interface.IBookmark
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeBegin { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeTrigged { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeEnd { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="BookmarkReference", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class BookmarkReference : VideoOS.Platform.SDK.Interface.IBookmarkReference
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="FaultDevice", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class FaultDevice : VideoOS.Platform.SDK.Interface.IFaultDevice
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }

        public object Source { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="WarningDevice", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class WarningDevice : VideoOS.Platform.SDK.Interface.IWarningDevice
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="ChangeType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class ChangeType : VideoOS.Platform.SDK.Interface.IChangeType
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Recorder { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="RestrictedMediaResultStatus", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal enum RestrictedMediaResultStatus : int
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartlySuccess = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestrictedMediaNotFound = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FeatureNotLicensed = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecorderNotFound = 6,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServerUnavailable = 7,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized = 8,
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "SystemLicenseInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class SystemLicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.ISystemLicenseInfo
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool ExpiresField;

        private System.DateTime ExpiryDateField;

        private string[] FeaturesField;

        private bool HasLicenseField;

        private bool IsTrialLicenseField;

        private string ProductSkuField;

        private string SLCField;

        private bool hasCarePlus;

        private bool isEssential;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        /// <summary>
        /// If true the license has 'care plus', false if the license has 'Care basic'
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasCarePlus
        {
            get
            {
                return this.hasCarePlus;
            }
            set
            {
                this.hasCarePlus = value;
            }
        }

        /// <summary>
        /// True if the license is essential version
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEssential
        {
            get
            {
                return this.isEssential;
            }
            set
            {
                this.isEssential = value;
            }
        }
    }
}
