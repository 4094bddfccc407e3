using System;
using System.Globalization;
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    #region Result class

    /// <summary>
    /// Contains the updated information about the hardware that has been upgraded.
    /// This is returned by the management server to the client when the task has finished executing.
    /// </summary>
    /// <remarks>
    /// Some properiteis can be a bit tricky to read (eg. HardwareName). Therefore two different properties are defined - one for XML serialization and one for easy of use.
    /// </remarks>
    [XmlRoot("Result")]
    public class FirmwareUpgradeTaskResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpgradeTaskResult"/> class.
        /// </summary>
        public FirmwareUpgradeTaskResult()
        {
        }

        #region InternalHardwareId

        /// <summary>
        /// Gets or sets the hardware id in a form compatible with XML.
        /// </summary>
        /// <value>The hardware id.</value>
        [XmlElement("HardwareId", DataType = "string")]
        public string InternalHardwareId { get; set; }

        #endregion

        #region HardwareId

        /// <summary>
        /// Gets or sets the id of the hardware.
        /// Be aware that reading this throws if the stored XML value is not a valid Guid.
        /// Please check <see cref="InternalHardwareId"/> for the raw value.
        /// </summary>
        /// <value>The hardware id.</value>
        /// <exception cref="FormatException">If the stored value is not a valid Guid.</exception>
        [XmlIgnore]
        public Guid HardwareId
        {
            get
            {
                // new Guid(string) throws ArgumentNullException when the element was absent from
                // the XML and FormatException when the text is not a Guid, so callers reading a
                // deserialized result should guard this or read InternalHardwareId.
                return new Guid(this.InternalHardwareId);
            }
            set
            {
                // Guid.ToString() uses the hyphenated "D" format, for example
                // "00000000-0000-0000-0000-000000000000", which the getter parses back unchanged.
                this.InternalHardwareId = value.ToString();
            }
        }

        #endregion

        #region Internal InternalHardwareName

        /// <summary>
        /// Gets or sets the hardware name in a form compatible with XML.
        /// </summary>
        /// <value>The hardware name.</value>
        [XmlElement("HardwareName", DataType = "string")]
        public string InternalHardwareName { get; set; }

        #endregion

        #region HardwareName

        /// <summary>
        /// Gets or sets the name of the hardware.
        /// </summary>
        /// <value>The hardware name.</value>
        [XmlIgnore]
        public string HardwareName
        {
            // This is a pass-through, so the raw and friendly names can never disagree; the pair
            // exists only to match the pattern of the Guid-typed properties.
            get { return InternalHardwareName; }
            set { InternalHardwareName = value; }
        }

        #endregion

        #region Internal InternalRecordingServerId

        /// <summary>
        /// Gets or sets the recording server id in a form compatible with XML.
        /// </summary>
        /// <value>The recording server id.</value>
        [XmlElement("RecordingServerId", DataType = "string")]
        public string InternalRecordingServerId { get; set; }

        #endregion

        #region RecordingServerId

        /// <summary>
        /// Gets or sets the id of the recording server to which the hardware is connected.
        /// Be aware that reading this throws if the stored XML value is not a valid Guid.
        /// Please check <see cref="InternalRecordingServerId"/> for the raw value.
        /// </summary>
        /// <value>The recording server id.</value>
        /// <exception cref="FormatException">If the stored value is not a valid Guid.</exception>
        [XmlIgnore]
        public Guid RecordingServerId
        {
            get
            {
                // The same parsing rules as HardwareId apply: a missing element gives
                // ArgumentNullException and malformed text gives FormatException.
                return new Guid(this.InternalRecordingServerId);
            }
            set
            {
                // The stored text round-trips through the getter because new Guid accepts the "D"
                // format written here.
                this.InternalRecordingServerId = value.ToString();
            }
        }

        #endregion

        #region InternalWarningCode

        /// <summary>
        /// Gets or sets the warning code in a form compatible with XML.
        /// </summary>
        /// <value>The warning code.</value>
        [XmlElement("InternalWarningCode", DataType = "string")]
        public string InternalWarningCode { get; set; }

        #endregion

        #region WarningCode

        /// <summary>
        /// Gets or sets the warning code if the firmware upgrade did not fail.
        /// Warning code 66107 indicate that the firmware was not changed.
        /// Be noted that this value will be 0 if the upgrade failed.
        /// Be aware that this will return 0 if the stored XML value
        /// has been deserialized with problems. Please check <see cref="InternalWarningCode"/>
        /// for the raw value.
        /// </summary>
        /// <value>The warning code.</value>
        [XmlIgnore]
        public int WarningCode
        {
            get
            {
                int code = 0;
                // TryParse leaves code at 0 on failure, so a null, empty or non-numeric element
                // and a real zero all read as 0; only InternalWarningCode tells them apart.
                if (!Int32.TryParse(InternalWarningCode, out code)) return 0;

                return code;
            }
            set
            {
                // Invariant culture keeps the written digits independent of the server's locale,
                // for example 66107 is always stored as "66107".
                InternalWarningCode = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion

        #region Internal InternalWarningMessage

        /// <summary>
        /// Gets or sets the warning message in a form compatible with XML.
        /// </summary>
        /// <value>The warning message.</value>
        [XmlElement("WarningMessage", DataType = "string")]
        public string InternalWarningMessage { get; set; }

        #endregion

        #region WarningMessage

        /// <summary>
        /// Gets or sets the firmware upgrade warning message.
        /// </summary>
        /// <value>Warning message string.</value>
        [XmlIgnore]
        public string WarningMessage
        {
            get { return InternalWarningMessage; }
            set { InternalWarningMessage = value; }
        }

        #endregion

        #region Internal NewFirmwareVersion

        /// <summary>
        /// Gets or sets the new firmware version in a form compatible with XML.
        /// </summary>
        /// <value>The new firmware version.</value>
        [XmlElement("NewFirmwareVersion", DataType = "string")]
        public string InternalNewFirmwareVersion { get; set; }

        #endregion

        #region NewFirmwareVersion

        /// <summary>
        /// Gets or sets the new firmware version.
        /// </summary>
        /// <value>Firmware version string.</value>
        [XmlIgnore]
        public string NewFirmwareVersion
        {
            get { return InternalNewFirmwareVersion; }
            set { InternalNewFirmwareVersion = value; }
        }

        #endregion

        /// <summary>
        /// Converts the FirmwareUpgradeTaskResult to XML.
        /// </summary>
        /// <returns>The XML data.</returns>
        public string ToXml()
        {
            // The XmlRoot "Result" and the XmlElement names, not the property names, define the
            // wire format, so renaming InternalWarningCode's element would break clients that read
            // older results.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates a new instance of FirmwareUpgradeTaskResult based on XML data.
        /// </summary>
        /// <param name="xml">The XML data to use.</param>
        /// <returns>A FirmwareUpgradeTaskResult instance.</returns>
        public static FirmwareUpgradeTaskResult FromXml(string xml)
        {
            // Elements missing from the XML leave their string properties null, which makes the
            // Guid getters throw rather than return Guid.Empty.
            return XmlSerializationHelper.FromXml<FirmwareUpgradeTaskResult>(xml);
        }
    }

    #endregion
}
