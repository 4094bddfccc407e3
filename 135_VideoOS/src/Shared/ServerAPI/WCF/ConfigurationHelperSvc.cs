/*
 * Hands shared server-interface code the objects it works with as WCF proxy classes, returned
 * behind the interface types so callers never name the concrete proxies. The single-object methods
 * construct a new proxy on each call. The array methods return arrays whose declared element type
 * is the interface but whose runtime element type is the concrete proxy class. The class has no
 * fields, so its methods can be called in any order and one instance can serve any number of
 * callers.
 */
namespace VideoOS.Shared.ServerAPI.WCF
{
    /// <summary>
    /// Code that holds only an IConfigurationHelper gets WCF proxy objects through this class
    /// without referencing the proxy namespace itself.
    /// </summary>
    public class ConfigurationHelperSvc : VideoOS.Shared.ServerAPI.Interface.IConfigurationHelper
    {
        #region IConfigurationHelperfunctions

        /// <summary>
        /// A new proxy is constructed on every call, so two calls never share an instance; the
        /// proxy class's constructor, not this method, decides the starting values of its
        /// properties.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo CreateSpeakerGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.SpeakerGroupInfo();
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISmartClientSecurityInfo CreateSmartClientSecurityInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.SmartClientSecurityInfo();
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IApplicationSecurityInfo CreateApplicationSecurityInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.ApplicationSecurityInfo();
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo CreateOutputGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.OutputGroupInfo();
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo CreateMicrophoneGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.MicrophoneGroupInfo();
        }

        /// <summary>
        /// The object returned here has the same concrete type as the elements of the array from
        /// CreateCameraGroupInfoArray, so it can be stored in that array's slots.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo CreateCameraGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.CameraGroupInfo();
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo CreateInputGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.InputGroupInfo();
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo CreateEventTypeGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.EventTypeGroupInfo();
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo CreateMetadataDeviceGroupInfo()
        {
            return new VideoOS.Common.Proxy.Server.WCF.MetadataDeviceGroupInfo();
        }

        /// <summary>
        /// Array covariance lets a CameraInfo[] be returned as ICameraInfo[], but the runtime still
        /// checks every store. Assigning an ICameraInfo that is not a CameraInfo or a subclass of
        /// it throws ArrayTypeMismatchException. All slots start as null: a length of 3 gives three
        /// nulls, 0 gives an empty array, and a negative length throws OverflowException. The other
        /// array methods below follow the same rules for their own types.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo[] CreateCameraInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo[] items = new VideoOS.Common.Proxy.Server.WCF.CameraInfo[length];
            return items;
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo[] CreateMicrophoneInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo[] items = new VideoOS.Common.Proxy.Server.WCF.MicrophoneInfo[length];
            return items;
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo[] CreateSpeakerInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo[] items = new VideoOS.Common.Proxy.Server.WCF.SpeakerInfo[length];
            return items;
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo[] CreateMetadataDeviceInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo[] items = new VideoOS.Common.Proxy.Server.WCF.MetadataDeviceInfo[length];
            return items;
        }

        /// <summary>
        /// The slots accept the objects that CreateOutputGroupInfo returns, because both use the
        /// same concrete OutputGroupInfo class.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo[] CreateOutputGroupInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo[] items = new VideoOS.Common.Proxy.Server.WCF.OutputGroupInfo[length];
            return items;
        }

        /// <summary>
        /// The elements stay null until the caller stores KeyValue instances in them; reading a
        /// slot before filling it yields null rather than an empty pair.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IKeyValue[] CreateKeyValueArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IKeyValue[] items = new VideoOS.Common.Proxy.Server.WCF.KeyValue[length];
            return items;
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo[] CreateDeviceMappingInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo[] items = new VideoOS.Common.Proxy.Server.WCF.DeviceMappingInfo[length];
            return items;
        }

        /// <summary>
        /// Objects from CreateCameraGroupInfo fit these slots without failing the runtime type
        /// check.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[] CreateCameraGroupInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[] items = new VideoOS.Common.Proxy.Server.WCF.CameraGroupInfo[length];
            return items;
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[] CreateMicrophoneGroupInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[] items = new VideoOS.Common.Proxy.Server.WCF.MicrophoneGroupInfo[length];
            return items;
        }

        /// <summary>
        /// Pairs with CreateSpeakerGroupInfo, which returns the same concrete SpeakerGroupInfo
        /// class, so objects from that method can be stored here.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[] CreateSpeakerGroupInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[] items = new VideoOS.Common.Proxy.Server.WCF.SpeakerGroupInfo[length];
            return items;
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo[] CreateEventTypeGroupInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo[] items = new VideoOS.Common.Proxy.Server.WCF.EventTypeGroupInfo[length];
            return items;
        }

        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo[] CreateInputGroupInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo[] items = new VideoOS.Common.Proxy.Server.WCF.InputGroupInfo[length];
            return items;
        }

        /// <summary>
        /// As with the other group arrays, objects from the matching single-object method,
        /// CreateMetadataDeviceGroupInfo, can be stored in these slots without a type mismatch.
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[] CreateMetadataDeviceGroupInfoArray(int length)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[] items = new VideoOS.Common.Proxy.Server.WCF.MetadataDeviceGroupInfo[length];
            return items;
        }

        #endregion
    }
}
