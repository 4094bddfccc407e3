using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.Common
{
    /// <summary>
    /// Contain the KeyManagementPasswordException.
    /// </summary>
    [Serializable]
    public class KeyManagementPasswordException : Exception
    {
        /// <summary>
        /// Default constructor of KeyManagementPasswordException
        /// </summary>
        public KeyManagementPasswordException()
        { }

        /// <summary>
        /// Constructor that takes a message as input
        /// </summary>
        /// <param name="message">the message</param>
        public KeyManagementPasswordException(string message)
            : base(message)
        { }

        /// <summary>
        /// Constructor that takes a message and innerException as input
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="innerException">the inner exception</param>
        public KeyManagementPasswordException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary> Special constructor to enable to receive this exception re-mapped across the remote service connection. </summary>
        /// <param name="info"> The data for serializing or deserializing the object. </param>
        /// <param name="context"> Source and destination of the serialized stream associated with the object. </param>
        protected KeyManagementPasswordException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
