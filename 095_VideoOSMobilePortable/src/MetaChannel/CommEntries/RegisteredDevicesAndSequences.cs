/*
 * Defines serializable list envelopes and records for registered devices and recorded sequences,
 * marked for both Newtonsoft JSON and XmlSerializer. RegisteredDevices and Sequences each wrap a
 * list whose items are written inline under the element name held in their constant.
 * RegisteredDevice serializes DeviceState and exposes DeviceEnabled as a flag derived from it.
 * Sequence stores three times as DateTime fields and exposes each as a string property and as
 * Get/Set methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class RegisteredDevices
    {
        public const string RegisteredDevicesName = "RegisteredDevices";

        [JsonProperty(RegisteredDevicesName)]
        [XmlElement(ElementName = RegisteredDevicesName)]
        public List<RegisteredDevice> RegisteredDevicesList { get; set; }

        public RegisteredDevices()
        {
            InternalInit();
        }
        /// <summary>
        /// Stores the caller's list itself without copying, so later changes by the caller show up
        /// here. InternalInit is not called, so a null argument leaves the list null.
        /// </summary>
        public RegisteredDevices(List<RegisteredDevice> devices)
        {
            RegisteredDevicesList = devices;
        }

        void InternalInit()
        {
            RegisteredDevicesList = new List<RegisteredDevice>();
        }
    }

    public class RegisteredDevice
    {
        [JsonProperty("DeviceId")]
        [XmlAttribute(AttributeName = "DeviceId")]
        public Guid DeviceId { get; set; }

        [JsonProperty("DeviceName")]
        [XmlAttribute(AttributeName = "DeviceName")]
        public string DeviceName { get; set; }

        /// <summary>
        /// Excluded from both serializers, so the state travels only once, as DeviceState. The
        /// getter is true only for Enabled and false for any other state. Setting false writes
        /// Disabled, whatever the state was before.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public bool DeviceEnabled
        {
            get { return DeviceState == DeviceState.Enabled; }
            set { DeviceState = value ? DeviceState.Enabled : DeviceState.Disabled; }
        }

        [JsonProperty("Username")]
        [XmlAttribute(AttributeName = "Username")]
        public string Username { get; set; }

        [JsonProperty("DeviceState")]
        [XmlAttribute(AttributeName = "DeviceState")]
        public DeviceState DeviceState { get; set; }

        public RegisteredDevice()
        {
            InternalInit();
        }

        /// <summary>
        /// Defaults to an empty id, empty strings rather than null, and a Disabled state, so a new
        /// device reads as not enabled.
        /// </summary>
        void InternalInit()
        {
            DeviceId = Guid.Empty;
            DeviceName = "";
            Username = "";
            DeviceState = DeviceState.Disabled;
        }
    }

    public class Sequences
    {
        public const string SequencesName = "Sequence";

        [JsonProperty(SequencesName)]
        [XmlElement(ElementName = SequencesName)]
        public List<Sequence> SequenceList { get; set; }

        public Sequences()
        {
            InternalInit();
        }

        void InternalInit()
        {
            SequenceList = new List<Sequence>();
        }
    }

    /// <summary>
    /// Unlike Export, no sentinel is checked here. The string properties always format their field
    /// through TimeConverter.ToMilisecString, so an unset time is written as the formatted
    /// DateTime.MinValue.
    /// </summary>
    public class Sequence
    {
        public const string StartTimeName = "StartTime";
        public const string EndTimeName = "EndTime";
        public const string TimeStampName = "TimeStamp";

        DateTime _startTime;
        DateTime _endTime;
        DateTime _timeStamp;

        [JsonProperty("StartTime")]
        [XmlAttribute(AttributeName = "StartTime")]
        public string StartTime
        {
            get { return TimeConverter.ToMilisecString(_startTime); }
            set { _startTime = TimeConverter.FromString(value); }
        }
        public DateTime GetStartTime()
        {
            return _startTime;
        }
        public void SetStartTime(DateTime startTime)
        {
            _startTime = startTime;
        }

        [JsonProperty("EndTime")]
        [XmlAttribute(AttributeName = "EndTime")]
        public string EndTime
        {
            get { return TimeConverter.ToMilisecString(_endTime); }
            set { _endTime = TimeConverter.FromString(value); }
        }
        public DateTime GetEndTime()
        {
            return _endTime;
        }
        public void SetEndTime(DateTime endTime)
        {
            _endTime = endTime;
        }

        [JsonProperty("TimeStamp")]
        [XmlAttribute(AttributeName = "TimeStamp")]
        public string TimeStamp
        {
            get { return TimeConverter.ToMilisecString(_timeStamp); }
            set { _timeStamp = TimeConverter.FromString(value); }
        }
        public DateTime GetTimeStamp()
        {
            return _timeStamp;
        }
        public void SetTimeStamp(DateTime timeStamp)
        {
            _timeStamp = timeStamp;
        }

        public Sequence()
        {
            InternalInit();
        }
        /// <summary>
        /// Skips InternalInit because InitFrom assigns all three fields anyway.
        /// </summary>
        public Sequence(DateTime startTime, DateTime endTime, DateTime timeStamp)
        {
            InitFrom(startTime, endTime, timeStamp);
        }
        void InternalInit()
        {
            _startTime = _endTime = _timeStamp = DateTime.MinValue;
        }
        public void InitFrom(DateTime startTime, DateTime endTime, DateTime timeStamp)
        {
            _startTime = startTime;
            _endTime = endTime;
            _timeStamp = timeStamp;
        }
    }
}
