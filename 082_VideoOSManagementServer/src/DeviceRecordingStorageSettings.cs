using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    // Settings for the recording storage of a device.
    // Example:
    // PrebufferingEnabled = (false / true)
    // PrebufferLengthInMs = Prebuffering length in milliseconds - only relevant if prebufferning enabled.
    // RecordingFramerateInFps = How many frames per second to record (Specify 0 to disable frame rate reduction). Optional
    // RecordingSizeRetentionInMB = How many megabytes of data to keep. Optional
    // RecordingTimeRetentionInMinutes = How many minutes of data to keep. Optional
    [DataContract(Name = "DeviceRecordingStorageSettingsInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class DeviceRecordingStorageSettings
    {
        /// <summary>
        /// Plain data contract fields with no range checks. A frame rate of 0 means no frame rate
        /// reduction. Prebuffer length only matters when prebuffering is enabled.
        /// </summary>
        private bool _prebufferingEnabled;
        private int _prebufferLengthInMs;
        private double _recordingFramerateInFps;
        private int _recordingSizeRetentionInMB;
        private int _recordingTimeRetentionInMinutes;

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        public bool PrebufferingEnabled
        {
            get { return _prebufferingEnabled; }
            set { _prebufferingEnabled = value; }
        }

        [DataMember]
        public int PrebufferLengthInMs
        {
            get { return _prebufferLengthInMs; }
            set { _prebufferLengthInMs = value; }
        }

        [DataMember]
        public double RecordingFramerateInFps
        {
            get { return _recordingFramerateInFps; }
            set { _recordingFramerateInFps = value; }
        }

        [DataMember]
        public int RecordingSizeRetentionInMB
        {
            get { return _recordingSizeRetentionInMB; }
            set { _recordingSizeRetentionInMB = value; }
        }

        [DataMember]
        public int RecordingTimeRetentionInMinutes
        {
            get { return _recordingTimeRetentionInMinutes; }
            set { _recordingTimeRetentionInMinutes = value; }
        }
    }
}
