namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Contains factory methods for all ServerAPI classes.
    /// </summary>
    public interface IConfigurationHelper
    {
        /// <summary>
        /// Factory method for <see cref="ServerAPI.ISpeakerGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.ISpeakerGroupInfo CreateSpeakerGroupInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.ISmartClientSecurityInfo"/> objects.
        /// </summary> 
        new ServerAPI.ISmartClientSecurityInfo CreateSmartClientSecurityInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IApplicationSecurityInfo"/> objects.
        /// </summary> 
        new ServerAPI.IApplicationSecurityInfo CreateApplicationSecurityInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IOutputGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IOutputGroupInfo CreateOutputGroupInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IMicrophoneGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IMicrophoneGroupInfo CreateMicrophoneGroupInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.ICameraGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.ICameraGroupInfo CreateCameraGroupInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IInputGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IInputGroupInfo CreateInputGroupInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IEventTypeGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IEventTypeGroupInfo CreateEventTypeGroupInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IMetadataDeviceGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IMetadataDeviceGroupInfo CreateMetadataDeviceGroupInfo();

        /// <summary>
        /// Factory method for <see cref="ServerAPI.ICameraInfo"/> objects.
        /// </summary> 
        new ServerAPI.ICameraInfo[] CreateCameraInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IMicrophoneInfo"/> objects.
        /// </summary> 
        new ServerAPI.IMicrophoneInfo[] CreateMicrophoneInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.ISpeakerInfo"/> objects.
        /// </summary> 
        new ServerAPI.ISpeakerInfo[] CreateSpeakerInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IMetadataDeviceInfo"/> objects.
        /// </summary> 
        new ServerAPI.IMetadataDeviceInfo[] CreateMetadataDeviceInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IOutputGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IOutputGroupInfo[] CreateOutputGroupInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IKeyValue"/> objects.
        /// </summary>
        new ServerAPI.IKeyValue[] CreateKeyValueArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IDeviceMappingInfo"/> objects.
        /// </summary> 
        new ServerAPI.IDeviceMappingInfo[] CreateDeviceMappingInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.ICameraGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.ICameraGroupInfo[] CreateCameraGroupInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IMicrophoneGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IMicrophoneGroupInfo[] CreateMicrophoneGroupInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.ISpeakerGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.ISpeakerGroupInfo[] CreateSpeakerGroupInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IEventTypeGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IEventTypeGroupInfo[] CreateEventTypeGroupInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IInputGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IInputGroupInfo[] CreateInputGroupInfoArray(int length);

        /// <summary>
        /// Factory method for <see cref="ServerAPI.IMetadataDeviceGroupInfo"/> objects.
        /// </summary> 
        new ServerAPI.IMetadataDeviceGroupInfo[] CreateMetadataDeviceGroupInfoArray(int length);
    }
}
