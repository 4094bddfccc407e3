/*
 * Translates device types between the DeviceType and DeviceTypeSearch enums and the strings stored
 * in the database, in both directions. Microphone is stored as "AudioInput" and Speaker as
 * "AudioOutput", while the other types keep their enum names. Unmatched values fall back to
 * "Unknown" going to the database, and to a -1 cast coming back.
 */
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Local enumeration of device-types to avoid having to update the old services.
    /// </summary>
    static class DatabaseDeviceTypeStrings
    {
        public const string Unknown = "Unknown";
        public const string Camera = "Camera";
        public const string Microphone = "AudioInput";
        public const string Metadata = "Metadata";
        public const string Speaker = "AudioOutput";
        public const string Input = "Input";
        public const string Output = "Output";

        public static string[] GetDeviceTypeStrings(DeviceType[] deviceTypes)
        {
            // Maps each element in order. A null array makes the LINQ Select throw
            // ArgumentNullException.
            return (from d in deviceTypes select DatabaseDeviceTypeStrings.GetDeviceTypeString(d)).ToArray();
        }

        public static string GetDeviceTypeString(DeviceType deviceType)
        {
            switch(deviceType)
            {
                case DeviceType.Camera:
                    return Camera;
                case DeviceType.Microphone:
                    return Microphone;
                case DeviceType.Metadata:
                    return Metadata;
                case DeviceType.Input:
                    return Input;
                case DeviceType.Output:
                    return Output;
                case DeviceType.Speaker:
                    return Speaker;
            }
            // Any enum value not listed above, including unnamed numeric values, maps to
            // "Unknown".
            return Unknown;
        }

        /// <summary>
        /// Same mapping as the DeviceType overload, for the search enum.
        /// </summary>
        public static string GetDeviceTypeString(DeviceTypeSearch deviceType)
        {
            switch (deviceType)
            {
                case DeviceTypeSearch.Camera:
                    return Camera;
                case DeviceTypeSearch.Microphone:
                    return Microphone;
                case DeviceTypeSearch.Metadata:
                    return Metadata;               
                case DeviceTypeSearch.Input:
                    return Input;
                case DeviceTypeSearch.Output:
                    return Output;
                case DeviceTypeSearch.Speaker:
                    return Speaker;
            }
            return Unknown;
        }
        public static DeviceType[] GetDeviceTypeEnums(string[] deviceTypes)
        {
            return (from s in deviceTypes select DatabaseDeviceTypeStrings.GetDeviceTypeEnum(s)).ToArray();
        }

        /// <summary>
        /// The string switch is ordinal and case-sensitive: "camera" or "AudioOutput " does not
        /// match, and a null string falls through.
        /// </summary>
        public static DeviceType GetDeviceTypeEnum(string deviceType)
        {
            switch (deviceType)
            {
                case Camera:
                    return DeviceType.Camera;
                case Microphone:
                    return DeviceType.Microphone;
                case Metadata:
                    return DeviceType.Metadata;
                case Input:
                    return DeviceType.Input;
                case Output:
                    return DeviceType.Output;
                case Speaker:
                    return DeviceType.Speaker;
            }
            // "Unknown" itself also ends up here, so converting an unknown type to a string and
            // back gives -1, not the original value.
            return (DeviceType)(-1); // Unknown device type
        }
    }
}
