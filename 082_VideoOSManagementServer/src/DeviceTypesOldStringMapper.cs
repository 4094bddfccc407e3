/*
 * Translates device kinds between the DeviceTypesOld enum and a fixed set of five strings, and
 * from those strings into either DeviceTypesOld or DeviceType. Both string readers accept the same
 * five spellings, so a string written by MapToDbString reads back to the same DeviceTypesOld
 * member. The array methods apply the single-value mapping to each element in turn.
 */
namespace VideoOS.Management.Server
{
    using System.Linq;

    internal static class DeviceTypesOldStringMapper
    {
        public static string MapToDbString(Management.Common.DeviceTypesOld value)
        {
            switch (value)
            {
                case Management.Common.DeviceTypesOld.Camera:
                    return "Camera";
                case Management.Common.DeviceTypesOld.Input:
                    return "Input";
                case Management.Common.DeviceTypesOld.Output:
                    return "Output";
                case Management.Common.DeviceTypesOld.Microphone:
                    // Microphone and Speaker are written as "AudioInput" and "AudioOutput", not by
                    // their member names, and the readers below expect these spellings.
                    return "AudioInput";
                case Management.Common.DeviceTypesOld.Speaker:
                    return "AudioOutput";
                // Any other member, such as Unknown, gives an empty string, which MapToDeviceTypes
                // turns back into Unknown.
                default:
                    return string.Empty;
            }
        }

        internal static Management.Common.DeviceTypesOld[] MapToDeviceTypesArray(string[] value)
        {
            // Unrecognised strings become Unknown in place rather than being dropped, so the
            // result keeps the input's length and order. A null array makes Select throw
            // ArgumentNullException.
            return value.Select(s => MapToDeviceTypes(s)).ToArray();
        }

        internal static Management.Common.DeviceTypesOld MapToDeviceTypes(string value)
        {
            // Matching is exact and case-sensitive, so "camera" or null falls to the default.
            switch (value)
            {
                case "Camera":
                    return Management.Common.DeviceTypesOld.Camera;
                case "Input":
                    return Management.Common.DeviceTypesOld.Input;
                case "Output":
                    return Management.Common.DeviceTypesOld.Output;
                case "AudioInput":
                    return Management.Common.DeviceTypesOld.Microphone;
                case "AudioOutput":
                    return Management.Common.DeviceTypesOld.Speaker;
                default:
                    return Management.Common.DeviceTypesOld.Unknown;
            }
        }

        internal static Management.Common.DeviceType[] MapToDeviceTypeArray(string[] value)
        {
            return value.Select(s => MapToDeviceType(s)).ToArray();
        }

        internal static Management.Common.DeviceType MapToDeviceType(string value)
        {
            switch (value)
            {
                case "Camera":
                    return Management.Common.DeviceType.Camera;
                case "Input":
                    return Management.Common.DeviceType.Input;
                case "Output":
                    return Management.Common.DeviceType.Output;
                case "AudioInput":
                    return Management.Common.DeviceType.Microphone;
                case "AudioOutput":
                    return Management.Common.DeviceType.Speaker;
                default:
                    // Unmatched strings give None here, where MapToDeviceTypes gives Unknown.
                    return Management.Common.DeviceType.None;
            }
        }
    }
}
