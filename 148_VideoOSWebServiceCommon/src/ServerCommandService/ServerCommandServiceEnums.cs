namespace VideoOS.WebService.Common.ServerCommandService {
    
    /// <summary>
    /// Device kinds a bookmark search can be limited to.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum MediaDeviceType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Camera,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Microphone,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Speaker,
    }
    
    /// <summary>
    /// Fields by which marked data searches sort their results.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SortOrderOption {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Header,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Description,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StartTime,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TagTime,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndTime,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreateTime,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetentionExpireTime,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserName,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Size,
    }
    
    /// <summary>
    /// Outcome of a marked data operation.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum ResultStatus {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartlySuccess,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedDataNotFound,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FeatureNotLicensed,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecorderNotFound,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServerUnavailable,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized,
    }
    
    /// <summary>
    /// Outcome of a restricted media operation.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum RestrictedMediaResultStatus {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartlySuccess,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestrictedMediaNotFound,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FeatureNotLicensed,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecorderNotFound,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServerUnavailable,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AllRestrictedMediaDevicesOk,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestrictedMediaCouldNotBeFound,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AllOtherDevicesAreRestricted,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeviceWithHigherPriorityFound,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Fault,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestrictedMediaLiveDoesNotExistForAllDevices,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestrictedMediaLiveExistsForAllDevices,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestrictedMediaLiveAlreadyExistsForDevice,
    }
    
    /// <summary>
    /// Unit of a retention period.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum RetentionOptionType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unused,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Days,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weeks,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Months,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Years,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserDefined,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Indefinite,
    }
    
    /// <summary>
    /// Outcome of storing custom setting data.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SetCustomSettingResultType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnspecifiedError,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ModifiedError,
        
        /// <remarks>The name the event server's server status session (264) gives ModifiedError.</remarks>
        DataModified = ModifiedError,
    }
    
    /// <summary>
    /// Outcome of storing view group data.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SetViewGroupDataResultType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnspecifiedError,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReadOnlyError,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ModifiedError,
        
        // A value the management server (082) answers with; appended, as the client sees it by name.
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VersionNotSupported,
    }
    
    /// <summary>
    /// Kind of view group.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum ViewGroupType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Normal,
    }
    
    /// <summary>
    /// Kind of integration that registers its plug-ins with the management server.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum IntegrationType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Client,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServer,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DRARIVEL,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExternalIntegration,
    }
}
