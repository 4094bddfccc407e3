using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Contains a single, serializable log entry field.  <see cref="LogEntry"/> objects consist of multiple log entry fields.
	/// </summary>
    [Serializable, DataContract]
    public class LogEntryField
    {
        /// <summary>
        /// The name of the log entry field.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The value of the log entry field.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Instantiates a log entry field with the specified name and value.
        /// </summary>
        /// <param name="name">The name of the log entry field.</param>
        /// <param name="value">The value of the specified log entry field.</param>
        public LogEntryField(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
