/*
 * Describes task warnings as a code and message with optional arguments that round-trip through
 * XML, plus a plain collection type for groups of them. In the debugger each warning shows as its
 * code in parentheses followed by its message.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// A collection of <see cref="TaskWarning"/> instances.
    /// </summary>
    public class TaskWarningCollection : Collection<TaskWarning>
    {

    }


    /// <summary>
    /// A single warning.
    /// </summary>
    [XmlRoot("TaskWarning")]
    [DebuggerDisplay("({Code}) {Message}")]
    public class TaskWarning
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskWarning"/> class. 
        /// </summary>
        public TaskWarning()
        {
            // XmlSerializer creates instances through this parameterless constructor, so Arguments
            // is set up here as well as in the other constructor.
            Arguments = new ArgumentCollection();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskWarning"/> class. 
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="message">The message.</param>
        public TaskWarning(int code, string message)
        {
            // A null message is rejected only here; the Message setter and the parameterless
            // constructor both accept null.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            this.Code = code;
            this.Message = message;
            // Arguments start empty so callers can add to them directly.
            Arguments = new ArgumentCollection();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        [XmlElement("Message", DataType = "string")]
        public string Message { get; set; }
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [XmlElement("Code", DataType = "int")]
        public int Code { get; set; }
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
            // Serializes under the TaskWarning root using the element and array names declared on
            // the properties.
            return XmlSerializationHelper.ToXml(this);
        }
        /// <summary>
        /// Converts an XML string to an instance of <see cref="TaskWarning"/>.
        /// </summary>
        /// <param name="xml">The XML to convert.</param>
        public static TaskWarning FromXml(string xml)
        {
            // Restores a warning from XML written by ToXml through the parameterless constructor,
            // so the null check in the two-argument constructor does not apply to deserialized
            // warnings.
            return XmlSerializationHelper.FromXml<TaskWarning>(xml);
        }
        #endregion
    }
}
