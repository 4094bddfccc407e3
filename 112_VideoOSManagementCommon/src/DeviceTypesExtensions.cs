using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Live stream Image flip type 
    /// </summary>
    public enum LiveStreamFlipType
    {
        /// <summary>
        /// Set live Stream Image flip type as Normal
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Set live Stream Image flip type as HorizontalFlip
        /// </summary>
        HorizontalFlip = 1,

        /// <summary>
        /// Set live Stream Image flip type as VerticalFlip
        /// </summary>       
        VerticalFlip = 2,

        /// <summary>
        /// Set live Stream Image flip type as DualFlip
        /// </summary>        
        DualFlip = 3,
    }

    /// <summary>
    /// Handler class for <see cref="DeviceTypesOld"/> methods.
    /// </summary>
    public static class DeviceTypesExtensions
    {
        /// <summary>
        /// Converts <see cref="DeviceTypesOld"/> to <see cref="DeviceType"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>     
        /// <returns><see cref="DeviceType"/></returns>
        public static DeviceType ToDeviceType(this DeviceTypesOld value)
        {
            // Mapping from the old enum to the new one. All and AllAudio have no single DeviceType
            // and throw.
            switch (value)
            {
                case DeviceTypesOld.Unknown:
                    return DeviceType.Unknown;
                case DeviceTypesOld.Camera:
                    return DeviceType.Camera;
                    case DeviceTypesOld.Input:
                    return DeviceType.Input;
                case DeviceTypesOld.Output:
                    return DeviceType.Output;
                case DeviceTypesOld.Microphone:
                    return DeviceType.Microphone;
                case DeviceTypesOld.Speaker:
                    return DeviceType.Speaker;
                case DeviceTypesOld.All:
                case DeviceTypesOld.AllAudio:
                default:
                    throw new ArgumentException("The value is not supported", "value");
            }
        }

        /// <summary>
        /// Converts <see cref="DeviceType"/> to <see cref="DeviceTypesOld"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>     
        /// <returns><see cref="DeviceTypesOld"/></returns>
        public static DeviceTypesOld ToDeviceType(this DeviceType value)
        {
            // This is a lossy reverse mapping. Metadata and any unlisted value collapse to
            // DeviceTypesOld.Unknown rather than throwing.
            switch (value)
            {
                case DeviceType.Camera:
                    return DeviceTypesOld.Camera;
                case DeviceType.Input:
                    return DeviceTypesOld.Input;
                case DeviceType.Output:
                    return DeviceTypesOld.Output;
                case DeviceType.Microphone:
                    return DeviceTypesOld.Microphone;
                case DeviceType.Speaker:
                    return DeviceTypesOld.Speaker;
                case DeviceType.Unknown:
                case DeviceType.Metadata:
                default:
                    return DeviceTypesOld.Unknown;
            }
        }

        #region Conversion methods

        /// <summary>
        /// These names are the strings exchanged as built-in device types. The numbers must stay
        /// equal to the matching DeviceType values, because conversion casts by number.
        /// </summary>
        private enum BuiltInDeviceType
        {
            Unknown = -1,
            Camera = 0,
            AudioInput = 1,
            Input = 2,
            Output = 3,
            AudioOutput = 4,
            Metadata = 8
        }

        internal static string ToBuiltInDeviceType(this DeviceType value)
        {
            // The cast is by number. A DeviceType with no matching number here gives "Unknown".
            var builtInDeviceType = (BuiltInDeviceType) value;
            if (!Enum.IsDefined(typeof(BuiltInDeviceType), builtInDeviceType))
            {
                builtInDeviceType = BuiltInDeviceType.Unknown;
            }
            return builtInDeviceType.ToString();
        }

        internal static DeviceType FromBuiltInDeviceType(this string value)
        {
            BuiltInDeviceType builtInDeviceType;
            // Enum.TryParse is case-sensitive and also accepts numeric strings. An unparsable
            // value becomes Unknown.
            if (!Enum.TryParse(value, out builtInDeviceType))
            {
                builtInDeviceType = BuiltInDeviceType.Unknown;
            }
            var deviceType = (DeviceType) builtInDeviceType;
            // Guards against a built-in value whose number has no DeviceType counterpart.
            if(!Enum.IsDefined(typeof(DeviceType), deviceType))
            {
                deviceType = DeviceType.Unknown;
            }
            return deviceType;
        }
        #endregion
    }
}
