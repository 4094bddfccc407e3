namespace VideoOS.Common.Utilities.Network
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// NetworkException.
    /// </summary>
    [Serializable] // Although not needed, this requirement comes from Microsoft.Design, CA1032
    public class NetworkException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkException"/> class.
        /// </summary>
        public NetworkException()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public NetworkException(string message) : base(message)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        public NetworkException(string message, Exception inner) : base(message, inner)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected NetworkException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
