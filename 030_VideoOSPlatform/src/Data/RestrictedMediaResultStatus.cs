using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Result status of a restricted media operation.
    /// </summary>
    [DataContract(Name = "RestrictedMediaResultStatus", Namespace = "urn:calbevia-systems")]
    public enum RestrictedMediaResultStatus
    {
        /// <summary>Not defined.</summary>
        [EnumMember]
        Undefined,
        /// <summary>The operation succeeded.</summary>
        [EnumMember]
        Success,
        /// <summary>The operation failed.</summary>
        [EnumMember]
        Failed,
        /// <summary>The operation partly succeeded.</summary>
        [EnumMember]
        PartlySuccess,
        /// <summary>The restricted media was not found.</summary>
        [EnumMember]
        RestrictedMediaNotFound,
        /// <summary>The feature is not licensed.</summary>
        [EnumMember]
        FeatureNotLicensed,
        /// <summary>The recorder was not found.</summary>
        [EnumMember]
        RecorderNotFound,
        /// <summary>The management server is unavailable.</summary>
        [EnumMember]
        ManagementServerUnavailable,
        /// <summary>The user is not authorized.</summary>
        [EnumMember]
        Unauthorized,
        // The outcomes of a restricted media action as the management server reports them.
        [EnumMember]
        ActionCompleted,
        [EnumMember]
        RestrictedMediaCouldNotBeFound,
        [EnumMember]
        AllOtherDevicesAreRestricted,
        [EnumMember]
        DeviceWithHigherPriorityFound,
        [EnumMember]
        Fault,
        [EnumMember]
        Warning,
        [EnumMember]
        RestrictedMediaLiveDoesNotExistForAllDevices,
        [EnumMember]
        RestrictedMediaLiveExistsForAllDevices,
        [EnumMember]
        RestrictedMediaLiveAlreadyExistsForDevice,
    }
}
