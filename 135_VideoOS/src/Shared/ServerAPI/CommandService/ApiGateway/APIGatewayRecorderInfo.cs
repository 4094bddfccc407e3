using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Information about recording server
    /// </summary>
    public class APIGatewayRecorderInfo : IRecorderInfo
    {
        /// <summary>Get/set the Id of the recorder</summary>
        public Guid RecorderId { get; set; }

        /// <summary>Get/set the name</summary>
        public string Name { get; set; }

        /// <summary>Get/set the description</summary>
        public string Description { get; set; }

        /// <summary>Get/set hostname used by the Management Server</summary>
        public string HostName { get; set; }

        /// <summary>Get/set the Uri to the recorder</summary>
        public string WebServerUri { get; set; }

        /// <summary>Get/set the TimeZone name</summary>
        public string TimeZoneName { get; set; }

        /// <summary>Get/set the default recording seconds for a single camera</summary>
        public int DefaultRecordingTimeSeconds { get; set; }

        /// <summary>Get/set used XML encoding</summary>
        public string XmlEncoding { get; set; }

        /// <summary>Get/set the last modified</summary>
        public DateTime LastModified { get; set; }

        /// <summary>Get/set the cameras</summary>
        public ICameraInfo[] Cameras { get; set; }

        /// <summary>Get/set the inputs</summary>
        public IInputInfo[] Inputs { get; set; }

        /// <summary>Get/set the outputs</summary>
        public IOutputInfo[] Outputs { get; set; }

        /// <summary>Get/set the microphones</summary>
        public IMicrophoneInfo[] Microphones { get; set; }

        /// <summary>Get/set the speakers</summary>
        public ISpeakerInfo[] Speakers { get; set; }

        /// <summary>Get/set the metadata devices</summary>
        public IMetadataDeviceInfo[] MetadataDevices { get; set; }

        /// <summary>Get/set the hardware list</summary>
        public IHardwareInfo[] Hardware { get; set; }

        /// <summary>
        /// Remove a camera from the list of cameras
        /// </summary>
        /// <param name="deviceId">The id of the camera to remove</param>
        public void RemoveCamera(Guid deviceId)
        {
            // The field is read once so the copy loop walks the old array while Cameras is
            // replaced; a null Cameras makes Array.Exists throw ArgumentNullException.
            var modifiedList = Cameras;
            // When the id is absent the array is left as it is, so callers can remove without
            // checking first.
            if (!Array.Exists(modifiedList, c => c.DeviceId.Equals(deviceId)))
                return;
            // Room for exactly one fewer entry: with three cameras and one match the new array
            // holds two.
            Cameras = new ICameraInfo[modifiedList.Length - 1];

            // The md bound stops copying once the new array is full; if the id occurs twice, later
            // entries past that point are dropped along with the matches.
            for (int sd = 0, md = 0; sd < modifiedList.Length && md < modifiedList.Length - 1; ++sd)
            {
                // Every entry with the id is skipped, so duplicates of it are all left out of the
                // copy.
                if (!modifiedList[sd].DeviceId.Equals(deviceId))
                {
                    Cameras[md] = modifiedList[sd];
                    ++md;
                }
            }
        }

        /// <summary>
        /// Remove a microphone from the list of microphones
        /// </summary>
        /// <param name="deviceId">The id of the microphone to remove</param>
        public void RemoveMicrophone(Guid deviceId)
        {
            // Same scheme as RemoveCamera: the old array is kept for copying and a null
            // Microphones throws from Array.Exists.
            var modifiedList = Microphones;
            // An unknown id leaves Microphones untouched.
            if (!Array.Exists(modifiedList, m => m.DeviceId.Equals(deviceId)))
                return;
            Microphones = new IMicrophoneInfo[modifiedList.Length - 1];

            // Copying ends when the shorter array is full, so order of the remaining microphones
            // is kept.
            for (int sd = 0, md = 0; sd < modifiedList.Length && md < modifiedList.Length - 1; ++sd)
            {
                if (!modifiedList[sd].DeviceId.Equals(deviceId))
                {
                    Microphones[md] = modifiedList[sd];
                    ++md;
                }
            }
        }

        /// <summary>
        /// Remove a speaker from the list of speakers
        /// </summary>
        /// <param name="deviceId">The id of the speaker to remove</param>
        public void RemoveSpeaker(Guid deviceId)
        {
            // Same scheme as RemoveCamera; a null Speakers throws from Array.Exists.
            var modifiedList = Speakers;
            // An unknown id leaves Speakers untouched.
            if (!Array.Exists(modifiedList, s => s.DeviceId.Equals(deviceId)))
                return;
            Speakers = new ISpeakerInfo[modifiedList.Length - 1];

            // Stops once the new array is full; remaining speakers keep their order.
            for (int sd = 0, md = 0; sd < modifiedList.Length && md < modifiedList.Length - 1; ++sd)
            {
                if (!modifiedList[sd].DeviceId.Equals(deviceId))
                {
                    Speakers[md] = modifiedList[sd];
                    ++md;
                }
            }
        }
    }
}
