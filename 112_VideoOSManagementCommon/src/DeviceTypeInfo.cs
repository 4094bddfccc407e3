/*
 * Classifies a device type as recording or not: camera, microphone, speaker and metadata yield
 * true, while input, output and Unknown yield false.
 */
using System;

namespace VideoOS.Management.Common
{
    public static class DeviceTypeInfo
    {
        public static bool IsRecordingDevice(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Camera:
                case DeviceType.Microphone:
                case DeviceType.Speaker:
                case DeviceType.Metadata:
                    return true;
                case DeviceType.Input:
                case DeviceType.Output:
                case DeviceType.Unknown:
                    return false;
                // Any other value, such as an undefined number cast to DeviceType, throws rather
                // than defaulting to false.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
