using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that is thrown when a device is unknown in the database
    /// </summary>
    [Serializable]
    public class UnknownDeviceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownDeviceException"/> class.
        /// </summary>
        public UnknownDeviceException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownDeviceException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public UnknownDeviceException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownDeviceException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public UnknownDeviceException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownDeviceException"/> class.
        /// </summary>
        /// <param name="info">Serialized data.</param>
        /// <param name="context">Streaming context.</param>
        protected UnknownDeviceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
