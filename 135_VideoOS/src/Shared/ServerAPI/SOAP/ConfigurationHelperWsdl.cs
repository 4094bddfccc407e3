using VideoOS.Common;
using VideoOS.Common.Proxy.Server;
using VideoOS.Common.Proxy.Server.WS;
using VideoOS.Shared.ServerAPI.Interface;
using VSS = VideoOS.Common.Proxy.Server.WS.VideoServerCommand;

namespace VideoOS.Shared.ServerAPI.SOAP
{
    /// <summary>
    /// Creates instances of interfaces specific for the SOAP based API
    /// </summary>
    public class ConfigurationHelperWsdl : IConfigurationHelper
    {
        #region IConfigurationHelper Members

        /// <summary>
        /// Create CameraGroupInfo
        /// </summary>
        /// <returns></returns>
        public ICameraGroupInfo CreateCameraGroupInfo()
        {
            // These factories return the concrete SOAP proxy types behind the interface. Explicit
            // interface setters that cast back to the concrete type, as MetadataDeviceInfo does,
            // accept these objects.
            return new VideoOS.Common.Proxy.Server.CameraGroupInfo();
        }

        /// <summary>
        /// Create CameraInfo
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public ICameraInfo[] CreateCameraInfoArray(int length)
        {
            // The runtime type of the array is the concrete proxy array, not ICameraInfo[].
            // Storing a different ICameraInfo implementation in it throws
            // ArrayTypeMismatchException. All slots start null, zero gives an empty array, and a
            // negative length throws.
            return new VideoOS.Common.Proxy.Server.CameraInfo[length];
        }

        /// <summary>
        /// Create AlertTypeGroupInfo
        /// </summary>
        /// <returns></returns>
        public IAlertTypeGroupInfo CreateAlertTypeGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.AlertTypeGroupInfo();
        }

        /// <summary>
        /// Create ApplicationSecurityInfo
        /// </summary>
        /// <returns></returns>
        public IApplicationSecurityInfo CreateApplicationSecurityInfo()
        {
            return new VideoOS.Common.Proxy.Server.ApplicationSecurityInfo();
        }

        /// <summary>
        /// Create DeviceMappingInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IDeviceMappingInfo[] CreateDeviceMappingInfoArray(int length)
        {
            // Same rules as the other array factories: elements start null and only
            // DeviceMappingInfo instances can be stored.
            return new VideoOS.Common.Proxy.Server.DeviceMappingInfo[length];
        }

        /// <summary>
        /// Create EventTypeGroupInfo
        /// </summary>
        /// <returns></returns>
        public IEventTypeGroupInfo CreateEventTypeGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.EventTypeGroupInfo();
        }

        /// <summary>
        /// Create InputGroupInfo
        /// </summary>
        /// <returns></returns>
        public IInputGroupInfo CreateInputGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.InputGroupInfo();
        }

        /// <summary>
        /// Create KeyValue array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IKeyValue[] CreateKeyValueArray(int length)
        {
            // Slots must be filled with KeyValue objects. Any other IKeyValue implementation is
            // rejected at store time.
            return new VideoOS.Common.Proxy.Server.KeyValue[length];
        }

        /// <summary>
        /// Create MicrophoneGroupInfo
        /// </summary>
        /// <returns></returns>
        public IMicrophoneGroupInfo CreateMicrophoneGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.MicrophoneGroupInfo();
        }

        /// <summary>
        /// Create MicrophoneInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IMicrophoneInfo[] CreateMicrophoneInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.MicrophoneInfo[length];
        }

        /// <summary>
        /// Create MetadataDeviceGroupInfo
        /// </summary>
        /// <returns></returns>
        public IMetadataDeviceGroupInfo CreateMetadataDeviceGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.MetadataDeviceGroupInfo();
        }

        /// <summary>
        /// Create MetadataDeviceInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IMetadataDeviceInfo[] CreateMetadataDeviceInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.MetadataDeviceInfo[length];
        }

        /// <summary>
        /// Create OutputGroupInfo
        /// </summary>
        /// <returns></returns>
        public IOutputGroupInfo CreateOutputGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.OutputGroupInfo();
        }

        /// <summary>
        /// Create OutputGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IOutputGroupInfo[] CreateOutputGroupInfoArray(int length)
        {
            // An array made here passes a cast to OutputGroupInfo[], which an IOutputGroupInfo[]
            // built elsewhere would not.
            return new VideoOS.Common.Proxy.Server.OutputGroupInfo[length];
        }

        /// <summary>
        /// Create SmartClientSecurityInfo
        /// </summary>
        /// <returns></returns>
        public ISmartClientSecurityInfo CreateSmartClientSecurityInfo()
        {
            return new VideoOS.Common.Proxy.Server.SmartClientSecurityInfo();
        }

        /// <summary>
        /// Create SpeakerGroupInfo
        /// </summary>
        /// <returns></returns>
        public ISpeakerGroupInfo CreateSpeakerGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.SpeakerGroupInfo();
        }

        /// <summary>
        /// Create SpeakerInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public ISpeakerInfo[] CreateSpeakerInfoArray(int length)
        {
            // Elements start null. Callers fill each slot with SpeakerInfo objects before the
            // array is sent.
            return new VideoOS.Common.Proxy.Server.SpeakerInfo[length];
        }

        /// <summary>
        /// Create CameraGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public ICameraGroupInfo[] CreateCameraGroupInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.CameraGroupInfo[length];
        }

        /// <summary>
        /// Create MicrophoneGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IMicrophoneGroupInfo[] CreateMicrophoneGroupInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.MicrophoneGroupInfo[length];
        }

        /// <summary>
        /// Create SpeakerGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public ISpeakerGroupInfo[] CreateSpeakerGroupInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.SpeakerGroupInfo[length];
        }

        /// <summary>
        /// Create AlertTypeGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IAlertTypeGroupInfo[] CreateAlertTypeGroupInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.AlertTypeGroupInfo[length];
        }

        /// <summary>
        /// Create EventTypeGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IEventTypeGroupInfo[] CreateEventTypeGroupInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.EventTypeGroupInfo[length];
        }

        /// <summary>
        /// Create InputGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IInputGroupInfo[] CreateInputGroupInfoArray(int length)
        {
            return new VideoOS.Common.Proxy.Server.InputGroupInfo[length];
        }

        /// <summary>
        /// Create MetadataDeviceGroupInfo array
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public IMetadataDeviceGroupInfo[] CreateMetadataDeviceGroupInfoArray(int length)
        {
            // Same rules as the other array factories: elements start null and only
            // MetadataDeviceGroupInfo instances can be stored.
            return new VideoOS.Common.Proxy.Server.MetadataDeviceGroupInfo[length];
        }

        #endregion
    }
}
