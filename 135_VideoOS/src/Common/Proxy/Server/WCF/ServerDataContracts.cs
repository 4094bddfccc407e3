namespace VideoOS.Common.Proxy.Server.WCF {

    // Data contracts of the server command service (WCF) that the client (ServerCommandServiceClient)
    // sends and receives and that the rest of this part reads through the interfaces of the same name.

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ApplicationSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ApplicationSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IApplicationSecurityInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SmartClientSecurityInfo SmartClientSecurity { get; set; }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISmartClientSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IApplicationSecurityInfo.SmartClientSecurity {
            get { return this.SmartClientSecurity; }
            set { this.SmartClientSecurity = (SmartClientSecurityInfo)value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AudioMessageInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class AudioMessageInfo : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BookmarkReference", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class BookmarkReference : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmarkReference {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BookmarkSettingInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class BookmarkSettingInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmarkSettingInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultPreTimeSec { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultPostTimeSec { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ChangeType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ChangeType : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IChangeType {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Recorder { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Hardware { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceMappingInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class DeviceMappingInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceA { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceB { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventTypeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class EventTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid EventTypeId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultDevice", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class FaultDevice : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IFaultDevice {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="InputSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class InputSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputSecurityInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReadInput { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegrationType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum IntegrationType : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Client,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServer,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DRARIVEL,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExternalIntegration,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="KeyValue", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class KeyValue : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IKeyValue {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class LicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ILicenseInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LicenseId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MarkedDataReference", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MarkedDataReference : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataReference {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MatrixMonitorInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MatrixMonitorInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMatrixMonitorInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid MatrixMonitorId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MediaDeviceType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum MediaDeviceType : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Camera,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Microphone,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Speaker,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OutputSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class OutputSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputSecurityInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Activate { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PositionInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class PositionInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPositionInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Pan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Tilt { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Zoom { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PtzSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class PtzSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzSecurityInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManualControl { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PresetControl { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReserveControl { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RestrictedMedia", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class RestrictedMedia : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMedia {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] DeviceIds { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RestrictedMediaLive", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class RestrictedMediaLive : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLive {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RestrictedMediaLiveResult", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class RestrictedMediaLiveResult : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaLive[] RestrictedMedia { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaResultStatus Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices { get; set; }

        System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLive> VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult.RestrictedMedia {
            get { return System.Array.AsReadOnly<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLive>(this.RestrictedMedia ?? new RestrictedMediaLive[0]); }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IFaultDevice> VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult.FaultDevices {
            get { return System.Array.AsReadOnly<VideoOS.Shared.ServerAPI.WCF.Interface.IFaultDevice>(this.FaultDevices ?? new FaultDevice[0]); }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IWarningDevice> VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult.WarningDevices {
            get { return System.Array.AsReadOnly<VideoOS.Shared.ServerAPI.WCF.Interface.IWarningDevice>(this.WarningDevices ?? new WarningDevice[0]); }
        }

        // The service's status and the platform's have the same members in the same order.
        VideoOS.Platform.Data.RestrictedMediaResultStatus VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult.Status {
            get { return (VideoOS.Platform.Data.RestrictedMediaResultStatus)(int)this.Status; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RestrictedMediaResult", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class RestrictedMediaResult : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMedia RestrictedMedia { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaResultStatus Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices { get; set; }

        VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMedia VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult.RestrictedMedia {
            get { return this.RestrictedMedia; }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IFaultDevice> VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult.FaultDevices {
            get { return System.Array.AsReadOnly<VideoOS.Shared.ServerAPI.WCF.Interface.IFaultDevice>(this.FaultDevices ?? new FaultDevice[0]); }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IWarningDevice> VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult.WarningDevices {
            get { return System.Array.AsReadOnly<VideoOS.Shared.ServerAPI.WCF.Interface.IWarningDevice>(this.WarningDevices ?? new WarningDevice[0]); }
        }

        // The service's status and the platform's have the same members in the same order.
        VideoOS.Platform.Data.RestrictedMediaResultStatus VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult.Status {
            get { return (VideoOS.Platform.Data.RestrictedMediaResultStatus)(int)this.Status; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RestrictedMediaResultStatus", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum RestrictedMediaResultStatus : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartlySuccess,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestrictedMediaNotFound,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FeatureNotLicensed,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecorderNotFound,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServerUnavailable,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RetentionSettingInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class RetentionSettingInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionSettingInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOption[] RetentionOptions { get; set; }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionSettingInfo.RetentionOptions {
            get { return this.RetentionOptions; }
            set { this.RetentionOptions = value == null ? null : System.Array.ConvertAll(value, v => (RetentionOption)v); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SetCustomSettingResultType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SetCustomSettingResultType : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnspecifiedError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ModifiedError,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SetViewGroupDataResultType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SetViewGroupDataResultType : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnspecifiedError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReadOnlyError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ModifiedError,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SortOrderOption", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SortOrderOption : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Header,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Description,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StartTime,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TagTime,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndTime,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreateTime,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetentionExpireTime,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserName,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Size,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StreamInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class StreamInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IStreamInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid StreamId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Default { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeDuration", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class TimeDuration : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ITimeDuration {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long MicroSeconds { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TrackInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class TrackInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TrackId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Edge { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class UserInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IUserInfo {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string sid { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewGroupInternal", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ViewGroupInternal : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupInfo ViewGroupInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupInternalData ViewGroupData { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewGroupInternalData", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ViewGroupInternalData : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int XmlVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ViewGroupDataXml { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WarningDevice", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class WarningDevice : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IWarningDevice {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
    }
}
