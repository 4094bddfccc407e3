using System;
using System.Xml.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Server
{
    /// <summary>
    /// Provides status information pertaining to an archive task.
    /// </summary>
    [XmlRoot(ElementName = "TaskStatus")]
    public class ArchiveTaskStatusDetails
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveTaskStatusDetails"/> class.
        /// </summary>
        public ArchiveTaskStatusDetails()
        {
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the adjusted datetime a task was started.
        /// </summary>
        [XmlElement(ElementName = "AdjustedStartTime", DataType = "dateTime")]
        public DateTime AdjustedStartTime { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Serializes this ArchiveTaskStatusDetails instance into XML.
        /// </summary>
        /// <returns>XML representation of this ArchiveTaskStatusDetails instance</returns>
        public string ToXml()
        {
            // The root element is named "TaskStatus" by the XmlRoot attribute, so a reader of this
            // XML must expect that name rather than the class name.
            return XmlSerializationHelper.ToXml<ArchiveTaskStatusDetails>(this);
        }

        /// <summary>
        /// Deserializes a string containing XML into an ArchiveTaskStatusDetails object instance.
        /// </summary>
        /// <param name="xml">XML representation of a VideoOS.Server.ArchiveTaskStatusDetails object</param>
        /// <returns>A VideoOS.Server.ArchiveTaskStatusDetails object</returns>
        public static ArchiveTaskStatusDetails FromXml(string xml)
        {
            // Only AdjustedStartTime is mapped; any other element in the input is not carried into
            // the result, and a missing element leaves DateTime's default value.
            return XmlSerializationHelper.FromXml<ArchiveTaskStatusDetails>(xml);
        }
        #endregion
    }
}
