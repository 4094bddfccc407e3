/*
 * Answers questions about DeviceType values and maps each concrete device type to the entity name
 * of its device or its device group, and back again. The device and device-group mappings are
 * separate switch tables that mirror each other, so a new device type needs a case in all four
 * resolvers. Unknown has no name in either direction. The two predicates return false for any
 * value they do not list, unlike DeviceTypeInfo.IsRecordingDevice, which throws for values outside
 * its cases.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains methods used for example to resolve device types.
    /// </summary>
    public static class DeviceTypeUtilities
    {
        /// <summary>
        /// Returns a value indicating whether the device type is a recording device; i.e. camera, microphone, speaker or metadata.
        /// </summary>
        /// <param name="deviceType">The device type.</param>
        /// <returns>True if the device type is a recording device.</returns>
        public static bool IsRecordingDevice(DeviceType deviceType)
        {
            // Input, Output, Unknown and any undefined value all return false here.
            return (deviceType == DeviceType.Camera   || 
                    deviceType == DeviceType.Microphone || 
                    deviceType == DeviceType.Speaker ||
                    deviceType == DeviceType.Metadata);
        }

        /// <summary>
        /// Returns a value indicating whether the device type is an audio device; i.e. microphone or speaker.
        /// </summary>
        /// <param name="deviceType">The device type.</param>
        /// <returns>True if the device type is an audio device.</returns>
        public static bool IsAudioDevice(DeviceType deviceType)
        {
            return (deviceType == DeviceType.Microphone   ||
                    deviceType == DeviceType.Speaker);
        }

        /// <summary>
        /// Gives the device entity name; for example, Microphone becomes "MicrophoneDevice", which
        /// ResolveDeviceTypeFromDeviceEntityName turns back into Microphone.
        /// </summary>
        internal static string ResolveDeviceEntityNameFromDeviceType(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Camera:
                    return "CameraDevice";
                case DeviceType.Microphone:
                    return "MicrophoneDevice";
                case DeviceType.Speaker:
                    return "SpeakerDevice";
                case DeviceType.Input:
                    return "InputDevice";
                case DeviceType.Output:
                    return "OutputDevice";
                case DeviceType.Metadata:
                    return "MetadataDevice";
                // Unknown has no entity name, so it is rejected as a bad argument rather than
                // reported as an unhandled type.
                case DeviceType.Unknown:
                    throw new ArgumentException("The device type 'Unknown' is not a valid argument");
                default:
                    throw new NotImplementedException("The implementation of this function was not updated after defining a new device type.");
            }
        }

        internal static DeviceType ResolveDeviceTypeFromDeviceEntityName(string entityName)
        {
            // The string switch compares exactly and case-sensitively, so "cameradevice" or a null
            // name falls through to the default case.
            switch (entityName)
            {
                case "CameraDevice":
                    return DeviceType.Camera;

                case "MicrophoneDevice":
                    return DeviceType.Microphone;

                case "SpeakerDevice":
                    return DeviceType.Speaker;

                case "InputDevice":
                    return DeviceType.Input;

                case "OutputDevice":
                    return DeviceType.Output;

                case "MetadataDevice":
                    return DeviceType.Metadata;

                // An unmatched name is reported here as an ArgumentException that names the
                // entityName parameter, whereas the device-group resolver throws
                // NotImplementedException.
                default:
                    throw new ArgumentException("The implementation of this function was not updated after defining a new device group entity name.", "entityName");
            }
        }

        /// <summary>
        /// Group names are the device names with "Group" appended; for example, Camera becomes
        /// "CameraDeviceGroup". Passing a device name such as "CameraDevice" to
        /// ResolveDeviceGroupDeviceTypeFromEntityName therefore throws.
        /// </summary>
        internal static string ResolveDeviceGroupEntityNameFromDeviceType(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Camera:
                    return "CameraDeviceGroup";
                case DeviceType.Microphone:
                    return "MicrophoneDeviceGroup";
                case DeviceType.Speaker:
                    return "SpeakerDeviceGroup";
                case DeviceType.Input:
                    return "InputDeviceGroup";
                case DeviceType.Output:
                    return "OutputDeviceGroup";
                case DeviceType.Metadata:
                    return "MetadataDeviceGroup";
                case DeviceType.Unknown:
                    throw new ArgumentException("The device type 'Unknown' is not a valid argument");
                default:
                    throw new NotImplementedException("The implementation of this function was not updated after defining a new device type.");
            }
        }

        /// <summary>
        /// Inverse of ResolveDeviceGroupEntityNameFromDeviceType: every name that method returns
        /// maps back to the same device type. Any other string, including null, throws
        /// NotImplementedException.
        /// </summary>
        internal static DeviceType ResolveDeviceGroupDeviceTypeFromEntityName(string entityName)
        {
            switch (entityName)
            {
                case "CameraDeviceGroup":
                    return DeviceType.Camera;
                case "MicrophoneDeviceGroup":
                    return DeviceType.Microphone;
                case "SpeakerDeviceGroup":
                    return DeviceType.Speaker;
                case "InputDeviceGroup":
                    return DeviceType.Input;
                case "OutputDeviceGroup":
                    return DeviceType.Output;
                case "MetadataDeviceGroup":
                    return DeviceType.Metadata;
                default:
                    throw new NotImplementedException("The implementation of this function was not updated after defining a new device group entity name.");
            }
        }
    }
}
