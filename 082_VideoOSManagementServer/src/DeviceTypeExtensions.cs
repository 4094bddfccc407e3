/*
 * Maps a management device type to the definition's DeviceTypeEnum, with one value each for
 * camera, microphone, speaker, input, output and metadata.
 */
using VideoOS.Common.Integration.Definition;
using DeviceType = VideoOS.Management.Common.DeviceType;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A device record's type as the driver definitions name it (the device's hwid in its hardware definition).
    /// </summary>
    internal static class DeviceTypeExtensions
    {
        internal static DeviceTypeEnum ToDeviceTypeEnum(this DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Camera:
                    return DeviceTypeEnum.Camera;
                case DeviceType.Microphone:
                    return DeviceTypeEnum.Microphone;
                case DeviceType.Speaker:
                    return DeviceTypeEnum.Speaker;
                case DeviceType.Input:
                    return DeviceTypeEnum.Input;
                case DeviceType.Output:
                    return DeviceTypeEnum.Output;
                case DeviceType.Metadata:
                    return DeviceTypeEnum.Metadata;
                // Any other value, including one outside the enum's named members, maps to Unknown
                // instead of throwing.
                default:
                    return DeviceTypeEnum.Unknown;
            }
        }
    }
}
