using System;
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// Only the hardware id is carried. Reading HardwareId throws if the element is absent.
    /// </summary>
    [XmlRoot("Result")]
    public class AddHardwareTaskResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddHardwareTaskResult"/> class.
        /// </summary>
        public AddHardwareTaskResult() { }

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
        /// Serializes this <see cref="AddHardwareTaskResult"/> object to an XML string
        /// </summary>
        /// <returns>An XML string containing the result</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserializes an <see cref="AddHardwareTaskResult"/> object from an XML string
        /// </summary>
        /// <param name="xml">The XML containing the result</param>
        /// <returns>An <see cref="AddHardwareTaskResult"/> object</returns>
        public static AddHardwareTaskResult FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<AddHardwareTaskResult>(xml);
        }
    }
}
