using System;
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// Reading HardwareId or RecordingServerId throws when the matching string element is absent,
    /// because the getter creates a new Guid from null.
    /// </summary>
    [XmlRoot("Result")]
    public class DeleteHardwareTaskResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteHardwareTaskResult"/> class.
        /// </summary>
        public DeleteHardwareTaskResult() { }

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
        /// Serializes this <see cref="DeleteHardwareTaskResult"/> object to an XML string
        /// </summary>
        /// <returns>An XML string containing the result</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserializes an <see cref="DeleteHardwareTaskResult"/> object from an XML string
        /// </summary>
        /// <param name="xml">The XML containing the result</param>
        /// <returns>An <see cref="DeleteHardwareTaskResult"/> object</returns>
        public static DeleteHardwareTaskResult FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<DeleteHardwareTaskResult>(xml);
        }
    }
}
