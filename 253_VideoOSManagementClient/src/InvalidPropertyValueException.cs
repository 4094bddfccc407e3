using System.Runtime.Serialization;
using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// An exception thrown in cases where a method is called with an invalid property value, typically
    /// when working with Custom Properties.
    /// from the Management Server.
    /// </summary>
    public sealed class InvalidPropertyValueException : ConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyValueException"/> class.
        /// </summary>
        public InvalidPropertyValueException(): base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyValueException"/> class.
        /// </summary>
        /// <param name="message">The exception message</param>
        public InvalidPropertyValueException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyValueException"/> class.
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="innerException">The exception causing this exception</param>
        public InvalidPropertyValueException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPropertyValueException"/> class for serialization.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        private InvalidPropertyValueException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
