/*
 * Maps each configuration-info interface to its API Gateway implementation, so code that builds a
 * configuration tree can ask for objects through IConfigurationHelper instead of naming concrete
 * types. Object factories return a new, empty APIGateway group or security object on every call,
 * with its properties at their defaults: null arrays, empty Guid, false flags. Array factories
 * allocate interface-typed arrays whose slots all start null for the caller to fill. The class
 * holds no state, so its methods can be called in any order.
 */
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <summary>
    /// Helper class to enable creating the different classes used in Configuration Info from the API Gateway configuration
    /// </summary>
    public class APIGatewayConfigurationHelper : IConfigurationHelper
    {
        /// <inheritdoc />
        public IApplicationSecurityInfo CreateApplicationSecurityInfo()
        {
            // A fresh instance per call; its SmartClientSecurity stays null until the caller
            // assigns one, for example from CreateSmartClientSecurityInfo.
            return new APIGatewayApplicationSecurityInfo();
        }

        /// <inheritdoc />
        public ICameraGroupInfo CreateCameraGroupInfo()
        {
            // The returned object's CameraGroups and Cameras are null, not empty, so code that
            // walks the group tree needs a null check until they are set.
            return new APIGatewayCameraGroupInfo();
        }

        /// <inheritdoc />
        public ICameraGroupInfo[] CreateCameraGroupInfoArray(int length)
        {
            // A length of 3 yields three null slots, zero yields an empty array, and a negative
            // length makes the runtime throw OverflowException.
            return new ICameraGroupInfo[length];
        }

        /// <inheritdoc />
        public ICameraInfo[] CreateCameraInfoArray(int length)
        {
            // Elements are typed as the interface, so any ICameraInfo implementation, such as
            // APIGatewayCameraInfo, can be stored; every slot starts null.
            return new ICameraInfo[length];
        }

        /// <inheritdoc />
        public IDeviceMappingInfo[] CreateDeviceMappingInfoArray(int length)
        {
            return new IDeviceMappingInfo[length];
        }

        /// <inheritdoc />
        public IEventTypeGroupInfo CreateEventTypeGroupInfo()
        {
            return new APIGatewayEventTypeGroupInfo();
        }

        /// <inheritdoc />
        public IEventTypeGroupInfo[] CreateEventTypeGroupInfoArray(int length)
        {
            return new IEventTypeGroupInfo[length];
        }

        /// <inheritdoc />
        public IInputGroupInfo CreateInputGroupInfo()
        {
            return new APIGatewayInputGroupInfo();
        }

        /// <inheritdoc />
        public IInputGroupInfo[] CreateInputGroupInfoArray(int length)
        {
            return new IInputGroupInfo[length];
        }

        /// <inheritdoc />
        public IKeyValue[] CreateKeyValueArray(int length)
        {
            return new IKeyValue[length];
        }

        /// <inheritdoc />
        public IMetadataDeviceGroupInfo CreateMetadataDeviceGroupInfo()
        {
            return new APIGatewayMetadataDeviceGroupInfo();
        }

        /// <inheritdoc />
        public IMetadataDeviceGroupInfo[] CreateMetadataDeviceGroupInfoArray(int length)
        {
            return new IMetadataDeviceGroupInfo[length];
        }

        /// <inheritdoc />
        public IMetadataDeviceInfo[] CreateMetadataDeviceInfoArray(int length)
        {
            return new IMetadataDeviceInfo[length];
        }

        /// <inheritdoc />
        public IMicrophoneGroupInfo CreateMicrophoneGroupInfo()
        {
            return new APIGatewayMicrophoneGroupInfo();
        }

        /// <inheritdoc />
        public IMicrophoneGroupInfo[] CreateMicrophoneGroupInfoArray(int length)
        {
            return new IMicrophoneGroupInfo[length];
        }

        /// <inheritdoc />
        public IMicrophoneInfo[] CreateMicrophoneInfoArray(int length)
        {
            return new IMicrophoneInfo[length];
        }

        /// <inheritdoc />
        public IOutputGroupInfo CreateOutputGroupInfo()
        {
            // As with the other group factories, OutputGroups and Outputs start null on the new
            // object.
            return new APIGatewayOutputGroupInfo();
        }

        /// <inheritdoc />
        public IOutputGroupInfo[] CreateOutputGroupInfoArray(int length)
        {
            return new IOutputGroupInfo[length];
        }

        /// <inheritdoc />
        public ISmartClientSecurityInfo CreateSmartClientSecurityInfo()
        {
            return new APIGatewaySmartClientSecurityInfo();
        }

        /// <inheritdoc />
        public ISpeakerGroupInfo CreateSpeakerGroupInfo()
        {
            return new APIGatewaySpeakerGroupInfo();
        }

        /// <inheritdoc />
        public ISpeakerGroupInfo[] CreateSpeakerGroupInfoArray(int length)
        {
            return new ISpeakerGroupInfo[length];
        }

        /// <inheritdoc />
        public ISpeakerInfo[] CreateSpeakerInfoArray(int length)
        {
            // Same allocation rule as the other array factories: null slots, and an exception for
            // a negative length.
            return new ISpeakerInfo[length];
        }
    }
}
