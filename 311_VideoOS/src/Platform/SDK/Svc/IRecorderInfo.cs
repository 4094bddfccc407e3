/*
 * Describes one recording server as a settable contract. It holds the server's identity and
 * naming, host and web address strings, time zone, a default recording time and an XML encoding
 * name, plus a typed array for each kind of device and for hardware. Removal by Guid is declared
 * only for cameras, microphones and speakers. Through this interface, the input, output, hardware
 * and metadata arrays change only when a whole new array is assigned.
 */
using System;

using VideoOS.Platform.SDK.Config;

#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Interface
{
    /// <remarks/>
    public interface IRecorderInfo
    {
        /// <remarks/>
        IMetadataDeviceInfo[] MetadataDevices { get; set; }


        /// <remarks/>
        System.Guid RecorderId
        {
            // IDeviceInfo and IHardwareInfo also carry a RecorderId of the same Guid type, so a
            // recorder and its devices can be matched on this value.
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        string Description
        {
            get;
            set;
        }

        /// <remarks/>
        string HostName
        {
            get;
            set;
        }

        /// <remarks/>
        string WebServerUri
        {
            // This is a plain string, so nothing in the type checks that it is a well-formed URI.
            get;
            set;
        }
	
        /// <remarks/>
        string TimeZoneName
        {
            get;
            set;
        }
	
        /// <remarks/>
        int DefaultRecordingTimeSeconds
        {
            // This is a plain int with no range enforced by the type. Its name gives the unit as
            // seconds, so 300 would read as five minutes.
            get;
            set;
        }

        /// <remarks/>
        string XmlEncoding
        {
            get;
            set;
        }

        /// <remarks/>
        System.DateTime LastModified
        {
            get;
            set;
        }

        /// <remarks/>
        ICameraInfo[] Cameras
        {
            // The interface does not promise that the device arrays are non-null or non-empty, so
            // callers should handle both cases.
            get;
            set;
        }
	
        /// <remarks/>
        IInputInfo[] Inputs
        {
            get;
            set;
        }

        /// <remarks/>
        IOutputInfo[] Outputs
        {
            get;
            set;
        }
	
        /// <remarks/>
        IMicrophoneInfo[] Microphones
        {
            get;
            set;
        }

        /// <remarks/>
        ISpeakerInfo[] Speakers
        {
            get;
            set;
        }
	
        /// <remarks/>
        IHardwareInfo[] Hardware
        {
            get;
            set;
        }

        /// <summary>
        /// Removes the camera.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        void RemoveCamera(System.Guid deviceId);

        /// <summary>
        /// Removes the microphone.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        void RemoveMicrophone(System.Guid deviceId);

        /// <summary>
        /// Removes the speaker.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        void RemoveSpeaker(System.Guid deviceId);
    }
}
