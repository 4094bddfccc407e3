#region Using directives

using System;
using System.Runtime.Serialization;

#endregion

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// This is thrown by all Communication API's if it is not possible
    /// to use it for error or internal reasons.
    /// </summary>
    [Serializable]
    public class CommunicationException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CommunicationException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommunicationException() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        public CommunicationException(string message) : base(message) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="inner">Source exception.</param>
        public CommunicationException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// This is thrown if the communication failed to initialize.
    /// </summary>
    [Serializable]
    public class CommunicationInitializationException : CommunicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CommunicationInitializationException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommunicationInitializationException()
            : this("", null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        public CommunicationInitializationException(string message)
            : this(message, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="inner">Source exception.</param>
        public CommunicationInitializationException(string message, Exception inner)
            : base("Initialization error: " + message, inner) {}
    }

    /// <summary>
    /// This is thrown if the communication failed to connect.
    /// </summary>
    [Serializable]
    public class CommunicationConnectException : CommunicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CommunicationConnectException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommunicationConnectException()
            : this("", null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        public CommunicationConnectException(string message)
            : this(message, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="inner">Source exception.</param>
        public CommunicationConnectException(string message, Exception inner)
            : base("Connect error: " + message, inner) {}
    }

    /// <summary>
    /// This is thrown if the communication failed to disconnect.
    /// </summary>
    [Serializable]
    public class CommunicationDisconnectException : CommunicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CommunicationDisconnectException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommunicationDisconnectException()
            : this("", null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        public CommunicationDisconnectException(string message)
            : this(message, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="inner">Source exception.</param>
        public CommunicationDisconnectException(string message, Exception inner)
            : base("Connect error: " + message, inner) { }
    }

    /// <summary>
    /// This is thrown to prevent sending using the transmitter when it has not been connected.
    /// </summary>
    [Serializable]
    public class CommunicationNotConnectedException : CommunicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CommunicationNotConnectedException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommunicationNotConnectedException()
            : this("", null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        public CommunicationNotConnectedException(string message)
            : this(message, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="inner">Source exception.</param>
        public CommunicationNotConnectedException(string message, Exception inner)
            : base("Not connected: " + message, inner) { }
    }

    /// <summary>
    /// This is thrown if the transmission failed.
    /// </summary>
    [Serializable]
    public class CommunicationTransmissionException : CommunicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CommunicationTransmissionException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommunicationTransmissionException()
            : this("", null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        public CommunicationTransmissionException(string message)
            : this(message, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="inner">Source exception.</param>
        public CommunicationTransmissionException(string message, Exception inner)
            : base("Transmission error: " + message, inner) { }
    }
}
