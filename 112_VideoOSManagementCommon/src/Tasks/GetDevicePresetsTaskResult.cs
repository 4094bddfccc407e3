using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    #region Result class

    /// <summary>
    /// Contains the information about the device and its presets.
    /// This is returned by the management server to the client when the task has finished executing.
    /// </summary>
    [XmlRoot("Result")]
    public class GetDevicePresetsTaskResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetDevicePresetsTaskResult"/> class.
        /// </summary>
        public GetDevicePresetsTaskResult() { }

        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device id.</value>
        [XmlElement("DeviceId", DataType = "string")]
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the presets from device in XML format
        /// </summary>
        /// <value>The device presets xml.</value>
        [XmlElement("PresetXml", DataType = "string")]
        public string PresetXml { get; set; }

        /// <summary>
        /// Gets or sets the affected profile ids. (Value is "{device id};{profile id 1},{profile id 2},...").
        /// </summary>
        /// <value>The affected profile ids.</value>
        [XmlElement("AffectedProfileIds", DataType = "string")]
        public string AffectedProfileIds { get; set; }

        /// <summary>
        /// Gets or sets the db id for the placeholder stored on the management server
        /// </summary>
        /// <value>The db session data id for the task placeholder.</value>
        [XmlElement("SessionDataId", DataType = "long")]
        public long SessionDataId { get; set; }

        /// <summary>
        /// Converts the GetDevicePresetsTaskResult to XML.
        /// </summary>
        /// <returns>The XML data.</returns>
        public string ToXml()
        {
            // SessionDataId is written as a long element even when it is 0, so the XML always
            // contains it, whereas string elements left null are left out entirely.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates a new instance of GetDevicePresetsTaskResult based on XML data.
        /// </summary>
        /// <param name="xml">The XML data to use.</param>
        /// <returns>A GetDevicePresetsTaskResult instance.</returns>
        public static GetDevicePresetsTaskResult FromXml(string xml)
        {
            // If the SessionDataId element is absent, the property stays at its default of 0
            // rather than failing, so 0 cannot be told apart from a missing placeholder id.
            return XmlSerializationHelper.FromXml<GetDevicePresetsTaskResult>(xml);
        }
    }

    #endregion
}
