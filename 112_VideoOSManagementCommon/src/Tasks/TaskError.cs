/*
 * Describes a task's error result (code, sub code, text, details and arguments) and round-trips it
 * through XML. ToXml and FromXml both hand this type to XmlSerializationHelper, so the attribute
 * names below define the XML format.
 */
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// Error results.
    /// </summary>
    [XmlRoot("TaskError")]
    public class TaskError
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskError"/> class. 
        /// </summary>
        public TaskError()
        {
            // Starting with an empty collection lets callers add arguments without a null check;
            // XmlSerializer also needs this parameterless constructor to create instances.
            Arguments = new ArgumentCollection();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets an error text representing the ErrorCode.
        /// </summary>
        [XmlElement("ErrorText", DataType = "string")]
        public string ErrorText { get; set; }
        /// <summary>
        /// Gets or sets an error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        [XmlElement("ErrorCode", DataType = "int")]
        public int ErrorCode { get; set; }
        /// <summary>
        /// Gets or sets a sub error code.
        /// </summary>
        /// <value>
        /// The sub error code.
        /// </value>
        [XmlElement("SubErrorCode", DataType = "int")]
        public int SubErrorCode { get; set; }
        /// <summary>
        /// Gets or sets the error details.
        /// </summary>
        /// <value>
        /// The error details.
        /// </value>
        [XmlElement("Details", DataType = "string")]
        public string Details { get; set; }
        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        /// <value>
        /// The arguments.
        /// </value>
        [XmlArray("Arguments")]
        [XmlArrayItem("Argument")]
        public ArgumentCollection Arguments { get; set; }
        #endregion
        #region Serialization/deserialization
        /// <summary>
        /// Converts an instance to an XML string.
        /// </summary>
        public string ToXml()
        {
            // Serializes under the TaskError root with the element and array names declared on the
            // properties, so renaming any of them changes the XML that FromXml expects.
            return XmlSerializationHelper.ToXml(this);
        }
        /// <summary>
        /// Converts an XML string to an instance of <see cref="TaskError"/>.
        /// </summary>
        /// <param name="xml">The XML to convert.</param>
        public static TaskError FromXml(string xml)
        {
            // Reads XML written by ToXml back into a new instance; its element names must match
            // the attributes above.
            return XmlSerializationHelper.FromXml<TaskError>(xml);
        }
        #endregion
    }
}
