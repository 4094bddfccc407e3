using System;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Recorder - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Recorder : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Every property reads straight through to this service object, so values reflect whatever
        /// it held at construction.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.RecorderInfo _recorderInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of the recorder
        /// </summary>
        public Guid RecorderId
        {
            get { return _recorderInfo.RecorderId; }
        }

        /// <summary>
        /// Name of the recorder
        /// </summary>
        public string Name
        {
            get { return _recorderInfo.Name; }
        }

        /// <summary>
        /// Description of the recorder
        /// </summary>
        public string Description
        {
            get { return _recorderInfo.Description; }
        }

        /// <summary>
        /// Hostname
        /// </summary>
        public string HostName
        {
            get { return _recorderInfo.HostName; }
        }

        /// <summary>
        /// Uri to the recorder's webserver
        /// </summary>
        public Uri WebServerUri
        {
            // A new Uri is parsed on each read; a null or malformed WebServerUri throws here
            // rather than at construction.
            get { return new Uri(_recorderInfo.WebServerUri); }
        }

        /// <summary>
        /// Time zone of the recorder
        /// </summary>
        public string TimeZoneName
        {
            // Returned as the raw time zone name string; no conversion to a TimeZoneInfo happens
            // here.
            get { return _recorderInfo.TimeZoneName; }
        }

        /// <summary>
        /// Last time the object was modified
        /// </summary>
        public DateTime LastModified
        {
            get { return _recorderInfo.LastModified; }
        }

        /// <summary>
        /// All cameras attached to this recorder
        /// </summary>
        public ReadOnlyCollection<Camera> Cameras
        {
            // Delegates to the shared configuration, filtered by this recorder's id, on every read
            // rather than caching the list.
            get { return ServerConfig.GetCameras(RecorderId); }
        }

        /// <summary>
        /// All inputs attached to this recorder
        /// </summary>
        public ReadOnlyCollection<Input> Inputs
        {
            get { return ServerConfig.GetInputs(RecorderId); }
        }

        /// <summary>
        /// All outputs attached to this recorder
        /// </summary>
        public ReadOnlyCollection<Output> Outputs
        {
            get { return ServerConfig.GetOutputs(RecorderId); }
        }

        /// <summary>
        /// All microphones attached to this recorder
        /// </summary>
        public ReadOnlyCollection<Microphone> Microphones
        {
            get { return ServerConfig.GetMicrophones(RecorderId); }
        }

        /// <summary>
        /// All speakers attached to this recorder
        /// </summary>
        public ReadOnlyCollection<Speaker> Speakers
        {
            get { return ServerConfig.GetSpeakers(RecorderId); }
        }

        /// <summary>
        /// All metadata devices attached to this recorder
        /// </summary>
        public ReadOnlyCollection<MetadataDevice> MetadataDevices
        {
            get { return ServerConfig.GetMetadataDevices(RecorderId); }
        }

        /// <summary>
        /// All hardwares attached to this recorder
        /// </summary>
        public ReadOnlyCollection<Hardware> Hardwares
        {
            // Like the other device lists, this is looked up again on each read.
            get { return ServerConfig.GetHardwares(RecorderId); }
        }
        #endregion

        #region Public behavior

        /// <summary>
        /// Returns Device object for a specified Id.  Searches cameras, inputs, outputs, microphones and speakers.
        /// Null can be returned for not found devices or devices with access rights too low for current login.
        /// </summary>
        /// <param name="deviceId">Unique Id of device</param>
        /// <returns>Device object (or null)</returns>
        public Device GetDevice(Guid deviceId)
        {
            // The lists are checked in a fixed order and the first match wins, so an id present in
            // two lists resolves to the earlier kind. Metadata devices and hardware are not
            // searched, so their ids return null.
            if (ServerConfig.CameraList.Contains(deviceId))
                return ServerConfig.CameraList[deviceId];
            if (ServerConfig.InputList.Contains(deviceId))
                return ServerConfig.InputList[deviceId];
            if (ServerConfig.OutputList.Contains(deviceId))
                return ServerConfig.OutputList[deviceId];
            if (ServerConfig.MicrophoneList.Contains(deviceId))
                return ServerConfig.MicrophoneList[deviceId];
            if (ServerConfig.SpeakerList.Contains(deviceId))
                return ServerConfig.SpeakerList[deviceId];
            // Null also covers ids hidden from the current login, so callers cannot tell "absent"
            // from "not permitted".
            return null;
        }
        #endregion

        #region Overriden methods from object

        /// <summary>
        /// Check if object represents same recorder
        /// </summary>
        /// <param name="obj">object to test</param>
        /// <returns>True if same recorder</returns>
        public override bool Equals(object obj)
        {
            // Exact runtime type match is required; Recorder is sealed, so this only rejects other
            // types.
            if (obj == null || GetType() != obj.GetType()) return false;
            Recorder obj2 = (Recorder)obj;

            // Equality rests on RecorderId alone, so wrappers built from different snapshots of
            // one recorder are equal.
            return RecorderId == obj2.RecorderId;
        }

        /// <summary>
        /// Check if an argument Recorder represents same recorder
        /// </summary>
        /// <param name="recorder">recorder to test</param>
        /// <returns>True if same recorder</returns>
        public bool Equals(Recorder recorder)
        {
            // This overload is used when the static type is Recorder; it must agree with
            // Equals(object) and the == operator.
            if (recorder == null) return false;

            return RecorderId == recorder.RecorderId;
        }

        /// <summary>
        /// Get hash code for object
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashing the same id that Equals compares keeps Recorder usable as a dictionary key
            // or in a HashSet.
            return RecorderId.GetHashCode();
        }
        #endregion

        #region Overriden Private operators

        /// <summary>
        /// Perform == operator on objects
        /// </summary>
        /// <param name="objA">object A</param>
        /// <param name="objB">object B</param>
        /// <returns>True if same recorder</returns>
        public static bool operator ==(Recorder objA, Recorder objB)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(objA, objB))
            {
                // Reference check first also covers both sides being null.
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)objA == null) || ((object)objB == null))
            {
                // The object casts avoid calling this operator recursively on the null test.
                return false;
            }

            // Comparing the Guid strings ignoring case gives the same result as comparing the
            // Guids, since Guid.ToString always formats digits the same way.
            return string.Equals(objA.RecorderId.ToString(), objB.RecorderId.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Perform != operator on objects
        /// </summary>
        /// <param name="objA">object A</param>
        /// <param name="objB">object B</param>
        /// <returns>True if not same recorder</returns>
        public static bool operator !=(Recorder objA, Recorder objB)
        {
            // Defined through == so the two operators can never disagree.
            return !(objA == objB);
        }

        #endregion

        #region Internal constructor

        internal Recorder(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.RecorderInfo recorderInfo)
            :base(serverConfiguration)
        {
            // The info object is stored as given; the recorder's data is whatever it held when
            // passed in.
            _recorderInfo = recorderInfo;
        }
        #endregion
    }
}
