using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This exception will be thrown by the Recorder if no driver can be loaded for a given device.
    /// </summary>
    [Serializable()]
    public class DriverNotLoadedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverNotLoadedException"/> class.
        /// </summary>
        public DriverNotLoadedException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverNotLoadedException"/> class.
        /// </summary>
        public DriverNotLoadedException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverNotLoadedException"/> class.
        /// </summary>
        public DriverNotLoadedException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverNotLoadedException"/> class.
        /// </summary>
        protected DriverNotLoadedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// This exception will be thrown by the Recorder if the driver is unavailable for a given device.
    /// </summary>
    [Serializable()]
    public class DriverUnavailableException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverUnavailableException"/> class.
        /// </summary>
        public DriverUnavailableException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverUnavailableException"/> class.
        /// </summary>
        public DriverUnavailableException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverUnavailableException"/> class.
        /// </summary>
        public DriverUnavailableException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverUnavailableException"/> class.
        /// </summary>
        protected DriverUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
