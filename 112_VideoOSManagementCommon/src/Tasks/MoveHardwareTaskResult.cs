using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// The warnings are written as Warning items inside a Warnings element.
    /// </summary>
    [XmlRoot("Result")]
    public class MoveHardwareTaskResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveHardwareTaskResult"/> class.
        /// </summary>
        public MoveHardwareTaskResult()
        {
            // The collection is created here so that Warnings is not null for a new result. The
            // serializer can still replace it while deserializing.
            Warnings = new TaskWarningCollection();
        }

        /// <summary>
        /// Gets or sets the warnings.
        /// </summary>
        /// <value>The warnings.</value>
        [XmlArray("Warnings"), XmlArrayItem("Warning")]
        public TaskWarningCollection Warnings { get; set; }

        /// <summary>
        /// Serializes this <see cref="MoveHardwareTaskResult"/> object to an XML string
        /// </summary>
        /// <returns>An XML string containing the result</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserializes an <see cref="MoveHardwareTaskResult"/> object from an XML string
        /// </summary>
        /// <param name="xml">The XML containing the result</param>
        /// <returns>An <see cref="MoveHardwareTaskResult"/> object</returns>
        public static MoveHardwareTaskResult FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<MoveHardwareTaskResult>(xml);
        }
    }
}
