using System;
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// Every task result uses the root name "Result", so the caller has to know the expected type
    /// before deserializing.
    /// </summary>
    [XmlRoot("Result")]
    public class UpdateHardwareTaskResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHardwareTaskResult"/> class.
        /// </summary>
        public UpdateHardwareTaskResult() { }

        /// <summary>
        /// Gets or sets the hardware id.
        /// </summary>
        /// <value>The hardware id.</value>
        [XmlElement("HardwareId", DataType = "string")]
        public string InternalHardwareId { get; set; }

        /// <summary>
        /// Gets or sets the hardware id.
        /// </summary>
        /// <value>The hardware id.</value>
        [XmlIgnore]
        public Guid HardwareId { get => new Guid(InternalHardwareId); set => InternalHardwareId = value.ToString(); }

        /// <summary>
        /// Gets or sets the name of the hardware.
        /// </summary>
        /// <value>The name of the hardware.</value>
        [XmlElement("HardwareName", DataType = "string")]
        public string InternalHardwareName { get; set; }

        /// <summary>
        /// Gets or sets the hardware name.
        /// </summary>
        /// <value>The hardware name.</value>
        [XmlIgnore]
        public string HardwareName { get => InternalHardwareName; set => InternalHardwareName = value; }

        /// <summary>
        /// Gets or sets the recording server id.
        /// </summary>
        /// <value>The recording server Id.</value>
        [XmlElement("RecordingServerId", DataType = "string")]
        public string InternalRecordingServerId { get; set; }

        /// <summary>
        /// Gets or sets the recording server id.
        /// </summary>
        /// <value>The recording server Id.</value>
        [XmlIgnore]
        public Guid RecordingServerId { get => new Guid(InternalRecordingServerId); set => InternalRecordingServerId = value.ToString(); }

        /// <summary>
        /// Gets or sets a value indicating whether [hardware events changed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [hardware events changed]; otherwise, <c>false</c>.
        /// </value>
        [XmlElement("HardwareEventsChanged", DataType = "boolean")]
        public bool HardwareEventsChanged { get; set; }

        /// <summary>
        /// Gets or sets the details of what happened with the devices.
        /// </summary>
        /// <value>The device details.</value>
        [XmlArray("TaskDetails")]
        public UpdateHardwareTaskDetailResult[] TaskDetails { get; set; }

        /// <summary>
        /// Gets or sets the session data id
        /// </summary>
        [XmlElement("SessionDataId", DataType = "long")]
        public long SessionDataId { get; set; }

        /// <summary>
        /// Serializes this <see cref="UpdateHardwareTaskResult"/> object to an XML string
        /// </summary>
        /// <returns>An XML string containing the result</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserializes an <see cref="UpdateHardwareTaskResult"/> object from an XML string
        /// </summary>
        /// <param name="xml">The XML containing the result</param>
        /// <returns>An <see cref="UpdateHardwareTaskResult"/> object</returns>
        public static UpdateHardwareTaskResult FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<UpdateHardwareTaskResult>(xml);
        }
    }

    /// <summary>
    /// The constructor with arguments sets InternalDeviceId through the DeviceId setter. The
    /// parameterless constructor is needed by XmlSerializer.
    /// </summary>
    public class UpdateHardwareTaskDetailResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHardwareTaskDetailResult"/> class.
        /// </summary>
        public UpdateHardwareTaskDetailResult() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHardwareTaskDetailResult"/> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="change">The change.</param>
        /// <param name="deviceType">Type of the device.</param>
        public UpdateHardwareTaskDetailResult(Guid deviceId, string deviceName, string change, string deviceType)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
            Change = change;
            DeviceType = deviceType;
        }

        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device id.</value>
        [XmlElement("DeviceId", DataType = "string")]
        public string InternalDeviceId { get; set; }

        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device id.</value>
        [XmlIgnore]
        public Guid DeviceId { get => new Guid(InternalDeviceId); set => InternalDeviceId = value.ToString(); }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        [XmlElement("DeviceName", DataType = "string")]
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the change.
        /// </summary>
        /// <value>The change.</value>
        [XmlElement("Change", DataType = "string")]
        public string Change { get; set; }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        [XmlElement("DeviceType", DataType = "string")]
        public string DeviceType { get; set; }
    }
}
