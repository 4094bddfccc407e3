using System;
using System.Runtime.Serialization;
using System.Security;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The connection string could not be found in the registry.
    /// </summary>
    [Serializable]
    public class ConnectionStringNotFoundException : InvalidOperationException
    {
        /// <summary>
        /// Constructor 1.
        /// </summary>
        public ConnectionStringNotFoundException() : base("Connection string was not found in registry.")
        {
        }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public ConnectionStringNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="exception">Underlying exception</param>
        public ConnectionStringNotFoundException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected ConnectionStringNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
