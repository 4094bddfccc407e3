using System;
using System.Runtime.Serialization;

namespace VideoOS.PriteTia.Communication.Clients
{
    /// <summary>
    /// Exception that is thrown when communication with an Axis device fails (e.g. connection timeout, SOAP fault, auth failure).
    /// Callers can catch this type to show user-friendly messages without crashing.
    /// </summary>
    [Serializable]
    public class AxisCommunicationException : Exception
    {
        /// <summary>Additional detail (e.g. endpoint, status code) for logging.</summary>
        public string Detail { get; private set; }

        /// <summary>
        /// Initializes a new instance of <see cref="AxisCommunicationException"/> class.
        /// </summary>
        public AxisCommunicationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AxisCommunicationException"/> class with a specified message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public AxisCommunicationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AxisCommunicationException"/> class with a specified message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public AxisCommunicationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AxisCommunicationException"/> class with a specified message and detail.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="detail">Additional detail for logging (e.g. endpoint URI, SOAP fault).</param>
        public AxisCommunicationException(string message, string detail) : base(message)
        {
            // Detail is set only here and in the three-argument constructor, so every other
            // constructor leaves it null and loggers should check for null before using it. It is
            // kept apart from Message, so the base Exception.ToString output does not include it
            // and it has to be logged on its own.
            Detail = detail;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AxisCommunicationException"/> class with message, detail and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="detail">Additional detail for logging.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public AxisCommunicationException(string message, string detail, Exception innerException) : base(message, innerException)
        {
            // The private setter fixes Detail once the exception is built. A null detail is stored
            // as given, and the underlying cause stays in InnerException, separate from this text.
            Detail = detail;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AxisCommunicationException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data.</param>
        /// <param name="context">The StreamingContext that contains contextual information.</param>
        public AxisCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
